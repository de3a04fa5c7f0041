// The game played through the example's scene on the stand-in engine: what it does, then the rules that it rests on.
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test builds its own Game, either through Play or with new Game(seed). It drives the game
/// with text commands, then reads the player, spawner, camera or Engine.scene to check the outcome.
/// </summary>
public class GameTests
{
    // Seed 8 puts a left turn at the first corner, then barrier B at 200 and the invin pickup at 210 along the way out.
    static Game Play(params string[] commands)
    {
        Game game = new Game(8);
        // Commands run in the order given, all on the same game, and the text each one returns is
        // dropped here; Output keeps that text.
        foreach (string command in commands) game.Command(command);
        return game;
    }

    /// <summary>
    /// Joins the text each command returns, in order, so a test can look for a line such as a
    /// created or destroyed piece anywhere in the run.
    /// </summary>
    static string Output(Game game, params string[] commands) => string.Concat(commands.Select(game.Command));

    static Vector3 Position(Game game) => game.player.transform.position;

    /// <summary>
    /// Compares by distance with a 0.01 tolerance because positions reached through rotations carry
    /// float error; for example (0, 0, 220.004) passes for (0, 0, 220).
    /// </summary>
    static void Near(Vector3 expected, Vector3 actual) => Assert.True((expected - actual).magnitude < 0.01f, $"{expected} is not {actual}");

    /// <summary>
    /// First throws when no scene object has the tag, so a missing trigger fails the test there
    /// rather than passing on a null collider.
    /// </summary>
    static Collider Trigger(string tag) => Engine.scene.First(g => g.tag == tag).GetComponent<Collider>();

    [Fact]
    public void LoadingShowsTheLoadScreenThenMovesThePlayerToTheStart()
    {
        // The first command leaves the player at z 200 with load on. The next command moves it to
        // the start at z -30 and clears load, but the load screen stays up until the later 25.
        Game game = Play("1");
        Assert.Equal(new Vector3(0, 0, 200), Position(game));
        Assert.True(game.player.load && game.player.loadScreen.active);
        game.Command("1");
        Assert.Equal(new Vector3(0, 0, -30), Position(game));
        Assert.False(game.player.load);
        Assert.True(game.player.loadScreen.active);
        game.Command("25");
        Assert.False(game.player.loadScreen.active);
    }

    [Fact]
    public void RunningStartsWithTheGameAndSpeedsUp()
    {
        // The 50 played before start leave z at -30, so the player does not run on its own. The 50
        // after start take it to about z 20, some 50 units on.
        Game game = Play("30", "50");
        Assert.Equal(-30, Position(game).z);
        Output(game, "start", "50");
        Assert.InRange(Position(game).z, 19, 21);
        Assert.Equal(50.5f, game.player.moveSpeed, 3);
        Assert.True(game.player.animator.GetBool("Run") && !game.player.animator.GetBool("Idle"));
        Assert.True(game.player.GetComponent<CharacterController>().isGrounded);
        game.player.moveSpeed = 110;
        game.Command("1");
        Assert.Equal(120, game.player.moveSpeed);
    }

    [Fact]
    public void WJumpsAndSSlidesForASecond()
    {
        Game game = Play("30", "start", "10", "W", "11");
        Assert.True(Position(game).y > 3 && game.player.animator.GetBool("Jump") && !game.player.animator.GetBool("Run"));
        Output(game, "50", "S");
        Assert.Contains("animator trigger Slide", game.Command("2"));
        Assert.True(game.player.sliding);
        game.Command("50");
        Assert.False(game.player.sliding);
        // A press is kept for the next physics step, though its frame is too short for one, and is handled once in a long frame.
        Input.keysDown.Add(KeyCode.W);
        Engine.Frame(0.01f);
        Engine.Frame(0.01f);
        Assert.True(Position(game).y > 0);
        game.Command("50");
        Input.keysDown.Add(KeyCode.S);
        // A 0.04 frame can hold two 0.02 physics steps. Assert.Single with a value counts the
        // entries equal to it, so a second Slide from this one press would fail the check.
        Engine.Frame(0.04f);
        Engine.Frame(0.02f);
        Assert.Single(game.player.animator.triggers, "Slide");
    }

    [Fact]
    public void TheAxisAndOnAndroidTheTiltMoveThePlayerSideways()
    {
        Game game = Play("30", "start", "axis 1", "25");
        // This Assert.Equal overload rounds both values to the given number of decimal places
        // before comparing, so 4.96 passes for 5.
        Assert.Equal(5, Position(game).x, 1);
        // The tilt is set before start in a fresh game. After 40, x is still 0, so the tilt has
        // not moved the player sideways yet; only after 35 more does it pull left.
        game = Play("30", "tilt -1", "start", "40");
        Assert.Equal(0, Position(game).x);
        game.Command("35");
        Assert.Equal(-4.8f, Position(game).x, 1);
    }

    [Fact]
    public void AtTheCornerQTurnsLeftAndHandsTheTurnToTheSpawner()
    {
        Game game = Play("30", "start", "261");
        Assert.True(game.player.turnPosL);
        string output = Output(game, "Q", "2");
        // Turning left from dir 0 wraps dir to 3, with yaw 270. The new turnRight lands at x -280:
        // that is 280 along -x from the corner at (0, 0, 220), which is the player's new heading.
        Assert.Equal(3, game.player.dir);
        Assert.Equal(270, game.player.transform.eulerAngles.y, 1);
        Assert.Contains("created turnRight(Clone) at (-280.0, 0.0, 220.0) yaw 180", output);
    }

    [Fact]
    public void UGivesTenSecondsOfInvincibilityThatTakesTheCornersByItself()
    {
        Game game = Play("30", "U", "1");
        Assert.Equal("invincible", game.player.girl.renderer.material.mainTexture.name);
        Assert.True(game.player.Invis && game.player.moveSpeed == 120 && Physics.GetIgnoreLayerCollision(0, 9));
        // After 500, speed is back to 50 while Invis still holds. Texture and layer collision are
        // only put back after 100 more.
        game.Command("500");
        Assert.Equal(50, game.player.moveSpeed);
        Assert.True(game.player.Invis);
        game.Command("100");
        Assert.Equal("girl", game.player.girl.renderer.material.mainTexture.name);
        Assert.False(game.player.Invis || Physics.GetIgnoreLayerCollision(0, 9));
        // Start without any Q still ends with dir 3 after 150, so an invincible player turns the
        // corner without a key.
        game = Play("30", "start", "U", "150");
        Assert.Equal(3, game.player.dir);
        // A second U while invincible, before or during the blinking, runs its own full time and then puts back the first texture and speed.
        game = Play("30", "U", "550", "U", "450");
        Assert.True(game.player.Invis && game.player.moveSpeed == 120);
        game = Play("30", "U", "250", "U", "450");
        Assert.True(game.player.Invis && game.player.moveSpeed == 120);
        // 200 more end the second U's time. What comes back is the girl texture and speed 50, not
        // the invincible texture and speed 120 that were on when the second U began.
        game.Command("200");
        Assert.Equal("girl", game.player.girl.renderer.material.mainTexture.name);
        Assert.True(!game.player.Invis && game.player.moveSpeed == 50);
    }

    [Fact]
    public void RunningIntoTheInvinPickupHidesItAndGivesInvincibility()
    {
        Game game = Play("30", "start", "261", "Q", "2", "169", "S", "31");
        // The pickup at x -210 lies on the straight after the left turn, 210 along -x from the
        // corner at x 0. Running into it leaves it there but inactive, grants Invis and does not
        // kill.
        Near(new Vector3(-210, 6, 220), game.spawner.invin.position);
        Assert.False(game.spawner.invin.gameObject.active);
        Assert.True(game.player.Invis && !game.player.death.active);
    }

    [Fact]
    public void ABarrierKillsThePlayerAndStopsTheRun()
    {
        Game game = Play("30");
        // Barrier A is moved to the origin, on the player's way from z -30. turnPosR and dir are
        // set beforehand so the test can check that death clears them.
        game.spawner.barrierA.position = Vector3.zero;
        game.player.turnPosR = true;
        game.player.dir = 2;
        Output(game, "start", "50");
        Assert.True(game.player.death.active);
        Assert.False(game.player.player.gameObject.active || game.player.turnPosR);
        Assert.Equal(0, game.player.dir);
        // z is read after death and again after 10 more commands; equal values show the run has
        // stopped.
        float z = Position(game).z;
        game.Command("10");
        Assert.Equal(z, Position(game).z);
    }

    [Fact]
    public void NHidesTheCensorsAndPutsOnTheBikini()
    {
        Game game = Play("1", "N", "1");
        Assert.False(game.player.censor.active || game.player.censor2.active);
        Assert.Equal("bikini", game.player.girl.renderer.material.mainTexture.name);
        // N is pressed here during invincibility. After 700, past the 600 that the U test shows
        // invincibility lasting, the texture put back is the bikini, not the girl texture that was
        // on when U was pressed.
        game = Play("30", "U", "1", "N", "700");
        Assert.Equal("bikini", game.player.girl.renderer.material.mainTexture.name);
    }

    [Fact]
    public void TheTrackStartsWithATurnAtTheFirstCornerAndParksTheBarriers()
    {
        // The way in is taken from each first piece's name, so the check holds for whichever turn
        // type a seed draws. Turned by the piece's rotation, the way in must point along +z, the
        // heading the player starts with.
        foreach (int seed in new[] { 7, 8 })
        {
            Game game = new Game(seed);
            game.Command("1");
            GameObject first = Engine.scene.First(g => g.name.EndsWith("(Clone)"));
            Vector3 wayIn = first.name == "turnRight(Clone)" ? new Vector3(1, 0, 0) : new Vector3(-1, 0, 0);
            Near(new Vector3(0, 0, 220), first.transform.position);
            Near(Vector3.forward, first.transform.rotation * wayIn);
        }
        Game played = Play("1");
        Transform[] barriers = { played.spawner.barrierA, played.spawner.barrierB, played.spawner.barrierC, played.spawner.barrierA1, played.spawner.barrierB1 };
        // Barriers moved to z 50 are all found at (0, 0, -100) after 25, the spot where the track
        // parks them.
        foreach (Transform barrier in barriers) barrier.position = new Vector3(0, 0, 50);
        played.Command("25");
        Assert.All(barriers, b => Assert.Equal(new Vector3(0, 0, -100), b.position));
    }

    [Fact]
    public void EachTurnPlacesTheNextPiece280AheadWithItsWayInAlongTheNewHeading()
    {
        Game game = Play("30");
        string[] types = { "turnBoth(Clone)", "turnRight(Clone)", "turnLeft(Clone)" };
        Vector3[] waysIn = { Vector3.forward, new Vector3(1, 0, 0), new Vector3(-1, 0, 0) };
        // pathRandomizer is called by hand for every dir 0 to 3, right or left side and turn type.
        // The heading is 90 × (dir + side) degrees; for example, dir 3 with side 1 gives 360,
        // which is heading +z again.
        for (int dir = 0; dir < 4; dir++)
        {
            foreach (int side in new[] { 1, -1 })
            {
                for (int type = 0; type < 3; type++)
                {
                    game.player.dir = dir;
                    game.Command("1");
                    game.player.right = side == 1;
                    game.player.left = side == -1;
                    game.spawner.turnType = type;
                    game.spawner.pathRandomizer();
                    GameObject piece = Engine.scene.Last(g => g.transform.parent == null && g.name.EndsWith("(Clone)"));
                    Vector3 heading = Quaternion.Euler(0, 90 * (dir + side), 0) * Vector3.forward;
                    Assert.Equal(types[type], piece.name);
                    Near(game.spawner.currentTurn.position + heading * 280, piece.transform.position);
                    Near(heading, piece.transform.rotation * waysIn[type]);
                }
            }
        }
    }

    [Fact]
    public void AfterATurnMoneyAndBarriersAreSetAlongTheNewStraight()
    {
        Game game = Play("30", "start", "261", "Q", "2");
        // After the left turn at (0, 0, 220), money sits 140 along -x at height 1.1 and barrier B
        // 200 along, both yawed 270 like the player. The coin groups must be a mix of on and off.
        Near(new Vector3(-140, 1.1f, 220), game.spawner.money.position);
        Assert.Equal(270, game.spawner.money.eulerAngles.y, 1);
        GameObject[] coins = { game.spawner.money1, game.spawner.money2, game.spawner.money3, game.spawner.money4, game.spawner.money5, game.spawner.money6 };
        Assert.Contains(coins, c => c.active);
        Assert.Contains(coins, c => !c.active);
        Assert.True(game.spawner.barrierB.gameObject.active);
        Near(new Vector3(-200, 0, 220), game.spawner.barrierB.position);
        Assert.Equal(270, game.spawner.barrierB.eulerAngles.y, 1);
    }

    [Fact]
    public void ThePickupAndTheStackBonusAreDrawnNowAndThenAlongTheWay()
    {
        Game game = Play("30");
        game.spawner.obX = -1;
        bool invin = false, stack = false;
        // Each of the 200 runs sets canSpawn and starts ObstacleSpawner afresh. The test passes
        // only if the invin pickup and the stack each come out active at least once.
        for (int i = 0; i < 200; i++)
        {
            game.spawner.canSpawn = true;
            game.spawner.StartCoroutine(game.spawner.ObstacleSpawner());
            invin |= game.spawner.invin.gameObject.active;
            stack |= game.spawner.stack.gameObject.active;
        }
        Assert.True(invin && stack);
        Near(new Vector3(-210, 6, 220), game.spawner.stack.position);
    }

    [Fact]
    public void TrackTriggersSetTheTurnDestroyPassedPiecesAndHideBarriers()
    {
        Game game = Play("30", "start", "1");
        Assert.False(game.spawner.bale.gameObject.active);
        // Just after start the bale is hidden at z 100 - 50 × 0.62 = 69.
        Assert.Equal(100 - 50 * 0.62f, game.spawner.bale.position.z, 1);
        game.Command("260");
        Assert.False(game.spawner.pathFirst);
        Assert.Equal("currentTurn", game.spawner.currentTurn.tag);
        Assert.NotNull(game.spawner.currentTurn.parent);
        string output = Output(game, "Q", "2", "169", "S", "31");
        Assert.Contains("destroyed turnLeft(Clone) at (0.0, 0.0, 220.0)", output);
        Assert.Contains("hidden barrierB", output);
        foreach (string flag in new[] { "turnT", "turnR", "turnL" })
        {
            // OnTriggerEnter here returns an IEnumerator, so nothing in it runs until MoveNext.
            // One call runs it up to its first yield or its end, which is enough to set each flag
            // from its tagged collider.
            game.spawner.OnTriggerEnter(new GameObject(flag) { tag = flag }.AddComponent<Collider>()).MoveNext();
        }
        Assert.True(game.spawner.turnT && game.spawner.turnR && game.spawner.turnL);
    }

    [Fact]
    public void TheCameraFollowsFromBehindAndTurnsWithThePlayer()
    {
        Game game = Play("30", "start", "50");
        Vector3 player = Position(game);
        // The camera sits 5 up and 10 behind the player along z. After the left turn it ends 10 to
        // the +x side, which is behind a player now heading -x.
        Near(new Vector3(player.x, 5, player.z - 10), game.follow.transform.position);
        Output(game, "212", "Q", "100");
        Assert.Equal(270, game.follow.transform.eulerAngles.y, 0);
        Assert.Equal(Position(game).x + 10, game.follow.transform.position.x, 1);
    }

    [Fact]
    public void DirWrapsBothWays()
    {
        Game game = Play("30");
        // From dir 0, Left gives 3, and Right from 3 gives 0, so dir stays within 0 to 3.
        game.player.Rotate("Left");
        Assert.Equal(3, game.player.dir);
        game.player.Rotate("Right");
        Assert.Equal(0, game.player.dir);
    }

    [Fact]
    public void ACornerRefusesTheTurnItDoesNotHave()
    {
        Game game = Play("30");
        // turnPosR is on while Q is pressed, then only turnPosL while E is pressed. Dir 0 and yaw
        // 0 afterwards show that neither turn was taken.
        game.player.turnPosR = true;
        Output(game, "Q", "2");
        game.player.turnPosR = false;
        game.player.turnPosL = true;
        Output(game, "E", "2");
        Assert.Equal(0, game.player.dir);
        Assert.Equal(0, game.player.transform.eulerAngles.y, 1);
    }

    [Fact]
    public void DeathTriggersSpareTheSlidingTheLoadingAndTheInvincible()
    {
        // A death hit on the load screen, a deathS hit while sliding, and both hits while
        // invincible all leave death off. Only deathS with none of these turns it on.
        Game game = Play("1");
        game.player.OnTriggerEnter(Trigger("death"));
        game.Command("1");
        game.player.sliding = true;
        game.player.OnTriggerEnter(Trigger("deathS"));
        game.player.sliding = false;
        game.player.Invis = true;
        game.player.OnTriggerEnter(Trigger("death"));
        game.player.OnTriggerEnter(Trigger("deathS"));
        Assert.False(game.player.death.active);
        game.player.Invis = false;
        game.player.OnTriggerEnter(Trigger("deathS"));
        Assert.True(game.player.death.active);
    }

    [Fact]
    public void SwipesJumpSlideAndTurn()
    {
        Game game = Play("30", "start", "10", "swipe up", "5");
        Assert.True(Position(game).y > 1);
        Output(game, "50", "swipe down");
        game.Command("2");
        Assert.True(game.player.sliding);
        // turnPosR is set by hand so the right swipe has a corner to take; dir 1 shows the turn
        // was made.
        game.player.turnPosR = true;
        Output(game, "swipe right", "3");
        Assert.Equal(1, game.player.dir);
    }

    [Fact]
    public void WithNoTargetTheCameraStaysPut()
    {
        Game game = Play("30", "start");
        game.follow.target = null;
        Vector3 before = game.follow.transform.position;
        game.Command("50");
        // Exact equality is used because, with no target, nothing may move the camera at all.
        Assert.Equal(before, game.follow.transform.position);
    }
}
