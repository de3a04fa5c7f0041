// The host's part, as the Unity editor's scene, prefabs and player would do it: builds the scene in code,
// plays it on the stand-in engine from typed commands and prints what happened.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

/// <summary>
/// Builds the whole scene in the constructor, then turns each text line given to Command into input
/// or frames and answers with a state line followed by the scene changes since the previous answer.
/// </summary>
public class Game
{
    public readonly Player player;
    public readonly pathSpawner spawner;
    public readonly CameraFollow follow;
    /// <summary>
    /// Touch arrays waiting to be fed one per frame; a swipe queues two, and once the queue is
    /// empty each frame gets an empty array.
    /// </summary>
    readonly Queue<Touch[]> touches = new Queue<Touch[]>();
    /// <summary>
    /// The last seen active flag, local position and local rotation of each scene object, which
    /// Changes compares against to report differences.
    /// </summary>
    readonly Dictionary<GameObject, (bool, Vector3, Quaternion)> seen = new Dictionary<GameObject, (bool, Vector3, Quaternion)>();

    /// <summary>
    /// End points of a swipe that always starts at (100, 100); "up" ends at (100, 200), 100 pixels
    /// higher, and "left" ends at (0, 100), 100 pixels to the left.
    /// </summary>
    static readonly Dictionary<string, Vector2> swipes = new Dictionary<string, Vector2>
    {
        ["up"] = new Vector2(100, 200), ["down"] = new Vector2(100, 0), ["left"] = new Vector2(0, 100), ["right"] = new Vector2(200, 100),
    };

    public Game(int? seed)
    {
        Engine.Reset();
        // The random state is only seeded when a seed is given; otherwise it is left as it is.
        if (seed.HasValue) UnityEngine.Random.InitState(seed.Value);
        // Prefabs: a corner at its own origin, the way in along `way`.
        GameObject turnBoth = Corner("turnBoth", "turnPosT", new Vector3(0, 0, 1), new Vector3(1, 0, 0), new Vector3(-1, 0, 0));
        GameObject turnRight = Corner("turnRight", "turnPosR", new Vector3(1, 0, 0), new Vector3(0, 0, -1));
        GameObject turnLeft = Corner("turnLeft", "turnPosL", new Vector3(-1, 0, 0), new Vector3(0, 0, -1));
        // Clearing the scene after building the three corners keeps them as templates only:
        // Collider.live and Changes both walk Engine.scene, so their boxes are neither hit nor
        // reported.
        Engine.scene.Clear();

        GameObject runner = new GameObject("player");
        runner.AddComponent<CharacterController>();
        player = runner.AddComponent<Player>();
        spawner = runner.AddComponent<pathSpawner>();
        player.animator = runner.AddComponent<Animator>();
        player.animator.SetBool("Idle", true);
        // Both fields point at the one body transform.
        player.player = player.playerBody = Make("body", runner, Vector3.zero).transform;
        player.girl = Make("girl", player.player.gameObject, Vector3.zero);
        player.girl.AddComponent<Renderer>().material.mainTexture = new Texture { name = "girl" };
        player.censor = Make("censor", player.girl, Vector3.zero);
        player.censor2 = Make("censor2", player.girl, Vector3.zero);
        player.bikiniTexture = new Texture { name = "bikini" };
        player.invinTexture = new Texture { name = "invincible" };
        player.loadScreen = Make("loadScreen", null, Vector3.zero);
        // Player and spawner share this one object; the "start" command activates it.
        player.gameStarted = spawner.gameStarted = Make("gameStarted", null, Vector3.zero, active: false);
        player.death = Make("deathScreen", null, Vector3.zero, active: false);
        player.moveSpeed = 50;
        player.strafeSpeed = 10;
        player.jump = 20;
        player.gravity = 40;

        spawner.pathFirst = Make("pathFirst", null, new Vector3(0, 0, 95));
        spawner.currentTurn = Make("firstTurn", null, new Vector3(0, 0, 220)).transform;
        spawner.turnBoth = turnBoth;
        spawner.turnRight = turnRight;
        spawner.turnLeft = turnLeft;
        spawner.barrierA = Barrier("barrierA", "death");
        spawner.barrierB = Barrier("barrierB", "deathS");
        spawner.barrierC = Barrier("barrierC", "death");
        spawner.barrierA1 = Barrier("barrierA1", "death");
        spawner.barrierB1 = Barrier("barrierB1", "deathS");
        // Box defaults to a trigger, so the bale is a trigger box 20 wide, 4 high and 4 deep
        // tagged "death", not a solid.
        GameObject bale = Box(Make("bale", null, new Vector3(0, 0, 100), "death"), 20, 4, 4);
        spawner.bale = bale.transform;
        spawner.bale01 = Make("bale01", bale, Vector3.zero).transform;
        GameObject money = Make("money", null, new Vector3(0, 1.1f, -100));
        spawner.money = money.transform;
        // Coin k sits at local z = 40k - 140: k = 1 gives -100 and k = 6 gives 100, 40 apart.
        GameObject[] coins = Enumerable.Range(1, 6).Select(k => Make("money" + k, money, new Vector3(0, 0, 40 * k - 140))).ToArray();
        (spawner.money1, spawner.money2, spawner.money3, spawner.money4, spawner.money5, spawner.money6) = (coins[0], coins[1], coins[2], coins[3], coins[4], coins[5]);
        // The invincibility pickup starts inactive and is a 20 x 14 x 4 trigger tagged "invin".
        spawner.invin = Box(Make("invin", null, new Vector3(0, 6, -100), "invin", false), 20, 14, 4).transform;
        spawner.stack = Make("stack", null, new Vector3(0, 6, -100), active: false).transform;

        follow = Make("camera", null, new Vector3(0, 5, -40)).AddComponent<CameraFollow>();
        follow.target = follow.player = runner.transform;
        follow.height1 = 2;
        // Primes the seen table and empties the animator triggers, discarding the text, so the
        // first command reports only what changed after construction.
        Changes();
    }

    /// <summary>
    /// The parent is set before the position, so `at` is local to the parent, or world when the
    /// parent is null.
    /// </summary>
    static GameObject Make(string name, GameObject parent, Vector3 at, string tag = "Untagged", bool active = true)
    {
        GameObject made = new GameObject(name) { tag = tag, active = active };
        made.transform.parent = parent?.transform;
        made.transform.localPosition = at;
        return made;
    }

    /// <summary>
    /// Returns the owner so calls can nest around Make.
    /// </summary>
    static GameObject Box(GameObject owner, float x, float y, float z, bool trigger = true)
    {
        Collider box = owner.AddComponent<Collider>();
        box.size = new Vector3(x, y, z);
        box.isTrigger = trigger;
        return owner;
    }

    // A trigger at the corner, a wall beyond it that the player's ray meets, a pass trigger on each way out.
    static GameObject Corner(string name, string wall, Vector3 way, params Vector3[] exits)
    {
        GameObject corner = Make(name, null, Vector3.zero);
        Box(Make("currentTurn", corner, Vector3.zero, "currentTurn"), 20, 20, 20);
        // The wall is solid, three units along the way in, and thin along it. For way (1, 0, 0) it
        // sits at (3, 0, 0) with size 2 x 20 x 40; for (0, 0, 1) it sits at (0, 0, 3) with size 40
        // x 20 x 2.
        Box(Make(wall, corner, way * 3, wall), way.x == 0 ? 40 : 2, 20, way.z == 0 ? 40 : 2, false);
        // Each exit gets a 10 x 20 x 10 trigger 20 units out; turnRight's exit (0, 0, -1) puts it
        // at (0, 0, -20).
        foreach (Vector3 exit in exits) Box(Make("pass", corner, exit * 20, "pass"), 10, 20, 10);
        return corner;
    }

    // Faces along its own z: a box that kills across the way, and a pass2 trigger behind it.
    static Transform Barrier(string name, string tag)
    {
        // Starts at z = -100, where the spare money, invin and stack objects also start.
        GameObject barrier = Make(name, null, new Vector3(0, 0, -100));
        Box(Make(tag, barrier, new Vector3(0, 1, 0), tag), 20, 4, 2);
        // The pass2 trigger lies 6 units further along the barrier's local z than the kill box.
        Box(Make("pass2", barrier, new Vector3(0, 1, 6), "pass2"), 20, 20, 2);
        return barrier.transform;
    }

    public string Command(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        float value = 0;
        // A value counts only with exactly two words and an invariant-culture float. "axis -1"
        // gives -1, while "axis 1,5" fails and falls through to "unknown".
        bool number = words.Length == 2 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out value);
        // An empty or blank line gives no state at all.
        if (words.Length == 0) return "";
        // A bare integer runs that many frames, tested before any other single-word command; "0"
        // or a negative count runs none but still prints the state.
        if (words.Length == 1 && int.TryParse(words[0], out int frames))
        {
            for (int i = 0; i < frames; i++)
            {
                Input.touches = touches.Count > 0 ? touches.Dequeue() : new Touch[0];
                Engine.Frame();
            }
        }
        else if (line.Trim() == "start") player.gameStarted.active = true;
        else if (words.Length == 1 && words[0].Length == 1 && "WSEQUN".Contains(words[0])) Input.keysDown.Add(Enum.Parse<KeyCode>(words[0]));
        else if (words[0] == "axis" && number) Input.horizontal = value;
        else if (words[0] == "tilt" && number)
        {
            // Android stays set for the rest of the run once any tilt is given; only the x of
            // acceleration is set.
            Application.platform = RuntimePlatform.Android;
            Input.acceleration = new Vector3(value, 0, 0);
        }
        else if (words[0] == "swipe" && words.Length == 2 && swipes.TryGetValue(words[1], out Vector2 to))
        {
            // The Began touch is dequeued on one frame and the Moved touch on the next.
            touches.Enqueue(new[] { new Touch { position = new Vector2(100, 100), phase = TouchPhase.Began } });
            touches.Enqueue(new[] { new Touch { position = to, phase = TouchPhase.Moved } });
        }
        else return $"unknown: {line}\n";
        // The state line comes first, then the change lines.
        return State() + Changes();
    }

    string State()
    {
        Transform runner = player.transform;
        Animator animator = player.animator;
        // Letters are joined in R, L, T order, so right and straight give "RT"; none shows as "-".
        string turnPos = (player.turnPosR ? "R" : "") + (player.turnPosL ? "L" : "") + (player.turnPosT ? "T" : "");
        // Only this first segment is formatted invariantly; the Vector3 parts format themselves
        // invariantly anyway.
        return FormattableString.Invariant($"t={Time.time:F2} player={runner.position} yaw={Yaw(runner)} dir={player.dir} moveSpeed={player.moveSpeed:F1} ")
            + $"grounded={runner.GetComponent<CharacterController>().isGrounded} sliding={player.sliding} Invis={player.Invis} ignore0/9={Physics.GetIgnoreLayerCollision(0, 9)} "
            + $"load={player.load} loadScreen={On(player.loadScreen)} deathScreen={On(player.death)} Run={animator.GetBool("Run")} Jump={animator.GetBool("Jump")} Idle={animator.GetBool("Idle")} "
            + $"turnPos={(turnPos == "" ? "-" : turnPos)} texture={player.girl.renderer.material.mainTexture.name} censor={On(player.censor)} "
            + $"camera={follow.transform.position} cameraYaw={Yaw(follow.transform)} currentTurn={spawner.currentTurn.position}\n";
    }

    static string On(GameObject shown) => shown.active ? "on" : "off";

    /// <summary>
    /// Rounding comes before the modulo, so 359.6 rounds to 360 and shows as 0.
    /// </summary>
    static int Yaw(Transform turned) => (int)Math.Round(turned.eulerAngles.y) % 360;

    // A line for each object created, destroyed, shown, hidden or moved since the last call.
    string Changes()
    {
        string text = "";
        foreach (GameObject shown in Engine.scene)
        {
            (bool, Vector3, Quaternion) now = (shown.active, shown.transform.localPosition, shown.transform.localRotation);
            // An object new to the table is announced only if it is a root; new children are
            // recorded silently.
            if (!seen.TryGetValue(shown, out var was))
            {
                if (shown.transform.parent == null) text += Line("created", shown);
            }
            else if (was.Item1 != now.Item1) text += Line(shown.active ? "shown" : "hidden", shown);
            else if (!was.Equals(now) && shown.activeInHierarchy) text += Line("moved", shown);
            // Updated on every pass, so each change is reported once.
            seen[shown] = now;
        }
        // Keys that test false, as destroyed objects do, are reported (roots only) and dropped.
        // ToList copies them first so that removing from seen does not disturb the enumeration.
        foreach (GameObject gone in seen.Keys.Where(g => !g).ToList())
        {
            if (gone.transform.parent == null) text += Line("destroyed", gone);
            seen.Remove(gone);
        }
        foreach (string trigger in player.animator.triggers) text += $"  animator trigger {trigger}\n";
        // Cleared after listing, so each trigger appears in only one answer.
        player.animator.triggers.Clear();
        return text;
    }

    /// <summary>
    /// Reports world position and yaw, unlike the local values kept in seen.
    /// </summary>
    static string Line(string what, GameObject shown) => $"  {what} {shown.name} at {shown.transform.position} yaw {Yaw(shown.transform)}\n";

    static void Main(string[] args)
    {
        // An optional first argument is the seed; int.Parse throws if it is not an integer.
        Game game = new Game(args.Length > 0 ? int.Parse(args[0]) : null);
        // Runs until the input ends, printing each command's answer.
        for (string line; (line = Console.ReadLine()) != null;) Console.Write(game.Command(line));
    }
}
