/*
 * Builds the running track ahead of the player and fills it with obstacles and coins, as a
 * component on the same object as Player. Each Update reads Player's right and left flags and,
 * once nextSpawn has passed, instantiates a random turn piece 280 units from currentTurn. It then
 * sets the axis (obX, obZ) and rotations for that stretch and starts ObstacleSpawner, which moves
 * a fixed set of scene barriers, pickups and coins along that axis instead of creating new ones.
 * OnTriggerEnter keeps currentTurn on the last turn trigger entered, and canSpawn lets one
 * obstacle layout run at a time.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class pathSpawner : MonoBehaviour 
{
	/// <summary>
	/// Copy of Player.dir taken at the end of each Update, after pathRandomizer has run, so the
	/// branches use the value read on the previous frame (0 on the first). Values 0, 1 and 2 pick
	/// fixed branches, and any other value falls to the last one.
	/// </summary>
	private int dir;

	/// <summary>
	/// pathFirst is destroyed 5 seconds after a DestroyFirst call finds gameStarted active, and
	/// gameStarted's active state also gates hiding the bale.
	/// </summary>
	public GameObject pathFirst;
	public GameObject turnBoth;
	public GameObject turnRight;
	public GameObject turnLeft;
	public GameObject gameStarted;
	/// <summary>
	/// Scene objects reused by ObstacleSpawner: each layout moves and reactivates them rather than
	/// instantiating copies.
	/// </summary>
	public Transform invin;
	public Transform stack;
	public Transform barriers;
	public Transform bale;
	public Transform bale01;
	public Transform barrierA;
	public Transform barrierB;
	public Transform barrierC;
	public Transform barrierA1;
	public Transform barrierB1;
	public Transform money;
	public GameObject money1;
	public GameObject money2;
	public GameObject money3;
	public GameObject money4;
	public GameObject money5;
	public GameObject money6;
	/// <summary>
	/// Anchor for every spawn position, later replaced by OnTriggerEnter. Every layout reads
	/// currentTurn.position, so it needs a value before Load first runs ObstacleSpawner.
	/// </summary>
	public Transform currentTurn;
	/// <summary>
	/// Set by OnTriggerEnter on the matching tags and cleared at the start of each pathRandomizer
	/// call, so each flag stays true only until the next Update.
	/// </summary>
	public bool turnT;
	public bool turnR;
	public bool turnL;
	public bool spawn;
	/// <summary>
	/// Unit axis of the current stretch: one of the two is ±1 and the other 0, so a distance d
	/// lands at currentTurn + (d*obX, 0, d*obZ). Both start at 0.
	/// </summary>
	public float obX;
	public float obZ;
	public Quaternion barrierRotation = Quaternion.Euler(0, 0, 0);
	public Quaternion moneyRotation = Quaternion.Euler(0, 0, 0);
	/// <summary>
	/// Distances along the axis for the first and second barrier, each one of 80, 120, 160 or 200.
	/// </summary>
	public float barrierPos;
	public float barrierPos2;
	public bool barriers1;
	public bool barriers2;
	public bool barriers3;
	public bool spawned;
	/// <summary>
	/// Cleared when a layout starts and set again by every branch that ends one, so a request made
	/// while it is false is dropped rather than queued.
	/// </summary>
	public bool canSpawn=true;
	/// <summary>
	/// Lets baled hide the bale only once after gameStarted becomes active.
	/// </summary>
	public bool baleSpawn=true;

	private float duration;
	public float nextSpawn = 0.0f;
	/// <summary>
	/// Boxed int from 0 to turns.Length - 1, redrawn every frame. 0 picks turnBoth, 1 picks
	/// turnRight, and anything else picks turnLeft.
	/// </summary>
	public object turnType;
	public string[] turns = new string[] {"0","1","2"};

	public virtual void Start () 
	{
		// Only the array's length matters. Random.Range with int arguments excludes the upper
		// bound, so randomIndex is 0 or 1, placing a right or left turn 220 units along +z.
		var turn = new string[] { "0","1" };
		int randomIndex = Random.Range(0,turn.Length);
		if(randomIndex==0)Instantiate(turnRight,new Vector3(0,0,220),Quaternion.Euler(0,-90,0));
		if(randomIndex==1)Instantiate(turnLeft,new Vector3(0,0,220),Quaternion.Euler(0,90,0));
		// Load runs synchronously up to its first yield, so the initial obstacle layout is placed
		// during Start.
		StartCoroutine(Load());
	}
	public virtual void Update () 
	{
		// baled clears baleSpawn, so this starts it only once after the game begins.
		if(gameStarted.gameObject.active && baleSpawn)StartCoroutine(baled());
		// Spins bale01 at 200 degrees per second and moves bale 50 units per second toward its
		// local -z, since Translate works in local space by default. The rotation the bale is
		// given in ObstacleSpawner therefore decides which way it travels.
		bale01.transform.Rotate(Vector3.back * 200 * Time.deltaTime);
		bale.transform.Translate(Vector3.back * 50 * Time.deltaTime);
		turnType = UnityEngine.Random.Range(0,turns.Length);
		pathRandomizer();
		// Started every frame. Each instance started while gameStarted is active waits 5 seconds
		// and then destroys pathFirst.
		StartCoroutine(DestroyFirst());
		dir = GetComponent<Player>().dir;
	}
	public virtual IEnumerator baled () 
	{
		if(gameStarted.gameObject.active)
		{
			// Cleared before the wait so later Updates stop starting this coroutine.
			baleSpawn = false;
			bale.gameObject.SetActiveRecursively(false);
			yield return new WaitForSeconds(5);
		}
	}
	public virtual void pathRandomizer () 
	{
		// Turn pieces go 280 units from this point along world x or z, with y fixed at 0.
		float turnX = currentTurn.position.x;
		float turnZ = currentTurn.position.z;
		turnT = false;
		turnR = false;
		turnL = false;
		//============================================================================Spawn Right
		if(gameObject.GetComponent<Player>().right && !(Time.time <= nextSpawn))     
		{
			// Clearing Player.right here means one set flag yields one turn piece.
			gameObject.GetComponent<Player>().right = false;
			// Right and left share nextSpawn, and the test needs Time.time strictly greater.
			// Because duration stays at 0, a right spawn blocks a left one at the same Time.time.
			nextSpawn = Time.time + duration;
						
			// Right-turn offsets per dir are: 0 gives +x, 1 gives -z, 2 gives -x and any other
			// value gives +z. For example, currentTurn at (500, 0, 1000) with dir 1 places the
			// piece at (500, 0, 720).
			if(dir==0)
			{
				if(Equals(turnType, 0))Instantiate(turnBoth,new Vector3(turnX + 280, 0, turnZ),Quaternion.Euler(0,90,0));
				else if(Equals(turnType, 1))Instantiate(turnRight,new Vector3(turnX + 280, 0, turnZ),Quaternion.Euler(0,0,0));
				else Instantiate(turnLeft,new Vector3(turnX + 280, 0, turnZ),Quaternion.Euler(0,180,0));
				// obX and obZ follow the piece's offset, so obstacles land on the new stretch.
				// Both rotations turn the objects' local +z onto that axis (yaw 90 for +x, 0 for
				// +z).
				obX = 1;
				obZ = 0;
				barrierRotation = Quaternion.Euler (0, 90, 0);
				moneyRotation = Quaternion.Euler (0, 90, 0);
				StartCoroutine(ObstacleSpawner());
			}
			else if(dir==1)
			{
				if(Equals(turnType, 0))Instantiate(turnBoth,new Vector3(turnX, 0, turnZ - 280),Quaternion.Euler(0,180,0));
				else if(Equals(turnType, 1))Instantiate(turnRight,new Vector3(turnX, 0, turnZ - 280),Quaternion.Euler(0,90,0));
				else Instantiate(turnLeft,new Vector3(turnX, 0, turnZ - 280),Quaternion.Euler(0,270,0));
				obX = 0;
				obZ = -1;
				barrierRotation = Quaternion.Euler (0, 180, 0);
				moneyRotation = Quaternion.Euler (0, 180, 0);
				StartCoroutine(ObstacleSpawner());
			}
			else if(dir==2)
			{
				if(Equals(turnType, 0))Instantiate(turnBoth,new Vector3(turnX - 280, 0, turnZ),Quaternion.Euler(0,270,0));
				else if(Equals(turnType, 1))Instantiate(turnRight,new Vector3(turnX - 280, 0, turnZ),Quaternion.Euler(0,180,0));
				else Instantiate(turnLeft,new Vector3(turnX - 280, 0, turnZ),Quaternion.Euler(0,0,0));
				obX = -1;
				obZ = 0;
				barrierRotation = Quaternion.Euler (0, -90, 0);
				moneyRotation = Quaternion.Euler (0, -90, 0);
				StartCoroutine(ObstacleSpawner());
			}
			else 
			{
				if(Equals(turnType, 0))Instantiate(turnBoth,new Vector3(turnX, 0, turnZ + 280),Quaternion.Euler(0,0,0));
				else if(Equals(turnType, 1))Instantiate(turnRight,new Vector3(turnX, 0, turnZ + 280),Quaternion.Euler(0,270,0));
				else Instantiate(turnLeft,new Vector3(turnX, 0, turnZ + 280),Quaternion.Euler(0,90,0));
				obX = 0;
				obZ = 1;
				barrierRotation = Quaternion.Euler (0, 0, 0);
				moneyRotation = Quaternion.Euler (0, 0, 0);
				StartCoroutine(ObstacleSpawner());
			}
		}

		//============================================================================Spawn Left
		if(gameObject.GetComponent<Player>().left && !(Time.time <= nextSpawn))
		{
			gameObject.GetComponent<Player>().left = false;
			nextSpawn = Time.time + duration;
						
			// Mirror of the right block: for the same dir, each offset and each obX/obZ has the
			// opposite sign. For example, dir 0 goes toward -x here and toward +x there.
			if(dir==0)
			{
				if(Equals(turnType, 0))Instantiate(turnBoth,new Vector3(turnX - 280, 0, turnZ),Quaternion.Euler(0,270,0));
				else if(Equals(turnType, 1))Instantiate(turnRight,new Vector3(turnX - 280, 0, turnZ),Quaternion.Euler(0,-180,0));
				else Instantiate(turnLeft,new Vector3(turnX - 280, 0, turnZ),Quaternion.Euler(0,0,0));
				obX = -1;
				obZ = 0;
				barrierRotation = Quaternion.Euler (0, -90, 0);
				moneyRotation = Quaternion.Euler (0, -90, 0);
				StartCoroutine(ObstacleSpawner());
			}
			else if(dir==1)
			{
				if(Equals(turnType, 0))Instantiate(turnBoth,new Vector3(turnX, 0, turnZ + 280),Quaternion.Euler(0,0,0));
				else if(Equals(turnType, 1))Instantiate(turnRight,new Vector3(turnX, 0, turnZ + 280),Quaternion.Euler(0,-90,0));
				else Instantiate(turnLeft,new Vector3(turnX, 0, turnZ + 280),Quaternion.Euler(0,90,0));
				obX = 0;
				obZ = 1;
				barrierRotation = Quaternion.Euler (0, 0, 0);
				moneyRotation = Quaternion.Euler (0, 0, 0);
				StartCoroutine(ObstacleSpawner());
			}
			else if(dir==2)
			{
				if(Equals(turnType, 0))Instantiate(turnBoth,new Vector3(turnX + 280, 0, turnZ),Quaternion.Euler(0,90,0));
				else if(Equals(turnType, 1))Instantiate(turnRight,new Vector3(turnX + 280, 0, turnZ),Quaternion.Euler(0,0,0));
				else Instantiate(turnLeft,new Vector3(turnX + 280, 0, turnZ),Quaternion.Euler(0,180,0));
				obX = 1;
				obZ = 0;
				barrierRotation = Quaternion.Euler (0, 90, 0);
				moneyRotation = Quaternion.Euler (0, 90, 0);
				StartCoroutine(ObstacleSpawner());
			}
			else 
			{
				if(Equals(turnType, 0))Instantiate(turnBoth,new Vector3(turnX, 0, turnZ - 280),Quaternion.Euler(0,180,0));
				else if(Equals(turnType, 1))Instantiate(turnRight,new Vector3(turnX, 0, turnZ - 280),Quaternion.Euler(0,90,0));
				else Instantiate(turnLeft,new Vector3(turnX, 0, turnZ - 280),Quaternion.Euler(0,-90,0));
				obX = 0;
				obZ = -1;
				barrierRotation = Quaternion.Euler (0, 180, 0);
				moneyRotation = Quaternion.Euler (0, 180, 0);
				StartCoroutine(ObstacleSpawner());
			}
		}
	}
	public virtual IEnumerator ObstacleSpawner () 
	{
			// When canSpawn is false, everything is skipped down to the final yield.
			if(canSpawn)
			{
				canSpawn=false;
				// spawnedType is 1 to 5 and bonus is 1 to 20, so invin appears with a chance of 1
				// in 5 and stack with 1 in 20. Both are placed 6 units up, at 210*obX along x or
				// 140*obZ along z.
				var spawnedType = Random.Range(1,6);
				var bonus = Random.Range(1,21);
				if(spawnedType == 5)
				{
					invin.gameObject.active = true;
					invin.transform.position = new Vector3(currentTurn.position.x + (210*obX), 6, currentTurn.position.z + (140*obZ));
				}
				if(bonus == 20)
				{
					stack.gameObject.active = true;
					stack.transform.position = new Vector3(currentTurn.position.x + (210*obX), 6, currentTurn.position.z + (140*obZ));
				}
				//SPAWN MONEY
				money1.gameObject.SetActiveRecursively(true);
				money2.gameObject.SetActiveRecursively(true);
				money3.gameObject.SetActiveRecursively(true);
				money4.gameObject.SetActiveRecursively(true);
				money5.gameObject.SetActiveRecursively(true);
				money6.gameObject.SetActiveRecursively(true);
			
				// All six coins were just reactivated. The draws below use only array lengths:
				// barrierDir, barrierLevel, barrier1Level and barrier2Level are 0 or 1, barrierCh
				// is 0 to 4, barrierWdth is 0 to 3 and barrierCln is 0 to 7.
				var barrierDirection = new string[] { "0","1" };
				var barrierDir = Random.Range (0, barrierDirection.Length);
			
				var barrierChance = new string[] { "0","1","2","3","4" };
				var barrierCh = Random.Range (0, barrierChance.Length);
			
				var barrierLevels = new string[] { "0","1" };
				var barrierLevel = Random.Range (0, barrierLevels.Length);
			
				var barrier1 = new string[] { "0","1" };
				var barrier1Level = Random.Range (0, barrier1.Length);
			
				var barrier2 = new string[] { "0","1" };
				var barrier2Level = Random.Range (0, barrier2.Length);
			
				var barrierWidth = new string[] { "0","1","2","3" };
				var barrierWdth = Random.Range (0, barrierWidth.Length);
			
				var barrierClean = new string[] { "0","1","2","3","4","5","6","7" };
				var barrierCln = Random.Range (0, barrierClean.Length);
						
				// Each barrierCln value hides three distinct coins, so three of the six remain
				// before barriers hide more. Values 3 and 7 hide the same set.
				if(barrierCln==0)
				{
					money1.gameObject.active = false;
					money2.gameObject.active = false;
					money3.gameObject.active = false;
				}
				if(barrierCln==1)
				{
					money3.gameObject.active = false;
					money4.gameObject.active = false;
					money5.gameObject.active = false;
				}
				if(barrierCln==2)
				{
					money4.gameObject.active = false;
					money5.gameObject.active = false;
					money6.gameObject.active = false;
				}
				if(barrierCln==3)
				{
					money1.gameObject.active = false;
					money3.gameObject.active = false;
					money6.gameObject.active = false;
				}
				if(barrierCln==4)
				{
					money2.gameObject.active = false;
					money4.gameObject.active = false;
					money6.gameObject.active = false;
				}
				if(barrierCln==5)
				{
					money3.gameObject.active = false;
					money5.gameObject.active = false;
					money1.gameObject.active = false;
				}
				if(barrierCln==6)
				{
					money1.gameObject.active = false;
					money4.gameObject.active = false;
					money6.gameObject.active = false;
				}
				if(barrierCln==7)
				{
					money1.gameObject.active = false;
					money6.gameObject.active = false;
					money3.gameObject.active = false;
				}
						
				// Three of the five values choose barriers1, and the bale and barrierC get one
				// value each. Each branch clears its flag before placing anything.
				if(barrierCh==0)barriers1 = true;//spawn multiple barriers
				if(barrierCh==1)barriers1 = true;
				if(barrierCh==2)barriers1 = true;
				if(barrierCh==3)barriers3 = true;//spawn bale
				if(barrierCh==4)barriers2 = true;
				
				if(barriers1==true)
				{
					barriers1 = false;
					// For a single barrier, barrierWdth sets its distance (0 to 80, 1 to 120, 2 to
					// 160, 3 to 200) and hides the paired coin, money2 through money5. For
					// example, barrierWdth 2 with obZ = -1 puts it 160 units toward -z and hides
					// money4.
					if(barrierLevel==0)
					{
						if(barrierWdth==0)
						{
							barrierPos = 80;
							money2.gameObject.active = false;
						}
						if(barrierWdth==1)
						{
							barrierPos = 120;
							money3.gameObject.active = false;
						}
						if(barrierWdth==2)
						{
							barrierPos = 160;
							money4.gameObject.active = false;
						}
						if(barrierWdth==3)
						{
							barrierPos = 200;
							money5.gameObject.active = false;
						}
						// barrier1Level picks barrierA or barrierB, and the coin parent money is
						// moved 140 units along the axis at height 1.1. This path alone waits one
						// second before reopening canSpawn.
						if(barrier1Level == 0)//a
						{
							barrierA.transform.position = new Vector3(currentTurn.position.x + (barrierPos*obX), 0, currentTurn.position.z + (barrierPos*obZ));
							barrierA.transform.rotation = barrierRotation;
							barrierA.gameObject.SetActiveRecursively(true);
							money.transform.position = new Vector3(currentTurn.position.x + (140*obX), 1.1f, currentTurn.position.z + (140*obZ));
							money.transform.rotation = moneyRotation;
							yield return new WaitForSeconds(1);
							canSpawn = true;
							yield break;
						}
						if(barrier1Level == 1)//b
						{
							barrierB.transform.position = new Vector3(currentTurn.position.x + (barrierPos*obX), 0, currentTurn.position.z + (barrierPos*obZ));
							barrierB.transform.rotation = barrierRotation;
							barrierB.gameObject.SetActiveRecursively(true);
							money.transform.position = new Vector3(currentTurn.position.x + (140*obX), 1.1f, currentTurn.position.z + (140*obZ));
							money.transform.rotation = moneyRotation;
							yield return new WaitForSeconds(1);
							canSpawn = true;
							yield break;
						}
					}
					// barrier3Dir picks the distance pair 80/160, 80/200 or 120/200 and hides the
					// two matching coins. barrierDir only swaps which barrier gets the nearer
					// distance.
					if(barrierLevel==1)
					{
						var barrier3 = new string[] { "0","1","2" };
						var barrier3Dir = Random.Range(0,barrier3.Length);
						if(barrier3Dir == 0)
						{
							if(barrierDir == 0)
							{
								barrierPos = 80;
								barrierPos2 = 160;
								money2.gameObject.active = false;
								money4.gameObject.active = false;
							}
							if(barrierDir == 1)
							{
								barrierPos = 160;
								barrierPos2 = 80;
								money2.gameObject.active = false;
								money4.gameObject.active = false;
							}
						}
						if(barrier3Dir == 1)
						{
							if(barrierDir == 0)
							{
								barrierPos = 80;
								barrierPos2 = 200;
								money2.gameObject.active = false;
								money5.gameObject.active = false;
							}
							if(barrierDir == 1)
							{
								barrierPos = 200;
								barrierPos2 = 80;
								money2.gameObject.active = false;
								money5.gameObject.active = false;
							}
						}
						if(barrier3Dir == 2)
						{
							if(barrierDir == 0)
							{
								barrierPos = 120;
								barrierPos2 = 200;
								money3.gameObject.active = false;
								money5.gameObject.active = false;
							}
							if(barrierDir == 1)
							{
								barrierPos = 200;
								barrierPos2 = 120;
								money3.gameObject.active = false;
								money5.gameObject.active = false;
							}
						}
						//SPAWN1
						if(barrier1Level == 0)
						{
							// This is the first barrier, at barrierPos. Exactly one of these two
							// blocks runs, and canSpawn reopens without waiting.
							barrierA.position = new Vector3(currentTurn.position.x + (barrierPos*obX), 0, currentTurn.position.z + (barrierPos*obZ));
							barrierA.rotation = barrierRotation;
							barrierA.gameObject.SetActiveRecursively(true);
							money.position = new Vector3(currentTurn.position.x + (140*obX), 1.1f, currentTurn.position.z + (140*obZ));
							money.rotation = moneyRotation;
							canSpawn = true;
						}
						if(barrier1Level == 1)
						{
							barrierB.position = new Vector3(currentTurn.position.x + (barrierPos*obX), 0, currentTurn.position.z + (barrierPos*obZ));
							barrierB.rotation = barrierRotation;
							barrierB.gameObject.SetActiveRecursively(true);
							money.position = new Vector3(currentTurn.position.x + (140*obX), 1.1f, currentTurn.position.z + (140*obZ));
							money.rotation = moneyRotation;
							canSpawn = true;
						}
						//SPAWN2
						if(barrier2Level == 0 && barrier1Level == 0)
						{
							// The second barrier, at barrierPos2, always uses an object the first
							// did not: A1 after A, A after B, B1 after B, and B after A.
							barrierA1.position = new Vector3(currentTurn.position.x + (barrierPos2*obX), 0, currentTurn.position.z + (barrierPos2*obZ));
							barrierA1.rotation = barrierRotation;
							barrierA1.gameObject.SetActiveRecursively(true);
							money.position = new Vector3(currentTurn.position.x + (140*obX), 1.1f, currentTurn.position.z + (140*obZ));
							money.rotation = moneyRotation;
							canSpawn = true;
							yield break;
						}
						else if(barrier2Level == 0)
						{
							barrierA.position = new Vector3(currentTurn.position.x + (barrierPos2*obX), 0, currentTurn.position.z + (barrierPos2*obZ));
							barrierA.rotation = barrierRotation;
							barrierA.gameObject.SetActiveRecursively(true);
							money.position = new Vector3(currentTurn.position.x + (140*obX), 1.1f, currentTurn.position.z + (140*obZ));
							money.rotation = moneyRotation;
							canSpawn = true;
							yield break;
						}
						else if(barrier2Level == 1 && barrier1Level == 1)
						{
							barrierB1.position = new Vector3(currentTurn.position.x + (barrierPos2*obX), 0, currentTurn.position.z + (barrierPos2*obZ));
							barrierB1.rotation = barrierRotation;
							barrierB1.gameObject.SetActiveRecursively(true);
							money.position = new Vector3(currentTurn.position.x + (140*obX), 1.1f, currentTurn.position.z + (140*obZ));
							money.rotation = moneyRotation;
							canSpawn = true;
							yield break;
						}
						else if(barrier2Level == 1)
						{
							barrierB.position = new Vector3(currentTurn.position.x + (barrierPos2*obX), 0, currentTurn.position.z + (barrierPos2*obZ));
							barrierB.rotation = barrierRotation;
							barrierB.gameObject.SetActiveRecursively(true);
							money.position = new Vector3(currentTurn.position.x + (140*obX), 1.1f, currentTurn.position.z + (140*obZ));
							money.rotation = moneyRotation;
							canSpawn = true;
							yield break;
						}
					}
				}
				// barrierC alone, placed at 120 or 160 units depending on barrierDir. The coin
				// parent is not moved in this path.
				if(barriers2==true)
				{
					barriers2 = false;
					if(barrierDir == 0)barrierPos = 120;
					if(barrierDir == 1)barrierPos = 160;
					barrierC.position = new Vector3(currentTurn.position.x + (barrierPos*obX), 0, currentTurn.position.z + (barrierPos*obZ));
					barrierC.rotation = barrierRotation;
					barrierC.gameObject.SetActiveRecursively(true);
					canSpawn = true;
					yield break;
				}
				// Puts the bale 200 units along the axis, facing barrierRotation, and reactivates
				// it. From the next Update it rolls toward its local -z.
				if(barriers3 == true)
				{
					barriers3 = false;
					bale.transform.position = new Vector3(currentTurn.position.x + (200*obX), 0, currentTurn.position.z + (200*obZ));
					bale.rotation = barrierRotation;
					bale.gameObject.SetActiveRecursively(true);
					canSpawn = true;
					yield break;
				}
			}
			// Reached only when canSpawn was false, since every layout branch ends with yield
			// break.
			yield return null;
	}
	public virtual IEnumerator OnTriggerEnter (Collider other) 
	{
		// Entering a trigger tagged currentTurn makes that trigger the anchor for later spawns.
		if(other.tag == "currentTurn")currentTurn = other.transform;
		if(other.tag == "turnT")turnT = true;//if turn trigger is entered, turn=true	
		if(other.tag == "turnR")turnR = true;
		if(other.tag == "turnL")turnL = true;
		// The parent of a pass trigger is destroyed two seconds after entry, while a pass2 parent
		// is deactivated at once.
		if(other.tag == "pass") 
		{
			yield return new WaitForSeconds(2);
			Destroy(other.transform.parent.gameObject);
		}
		if(other.tag == "pass2")other.transform.parent.gameObject.active=false;
	}
	public virtual IEnumerator DestroyFirst () 
	{
		// gameStarted is checked only once. After that, the wait and Destroy run regardless of
		// later changes.
		if(gameStarted.gameObject.active)
		{
		yield return new WaitForSeconds(5);
		Destroy(pathFirst);
		}
	}
	public virtual IEnumerator Load () 
	{
		// The toggles end with both right and left false, so no turn spawns until Player sets one
		// again.
		gameObject.GetComponent<Player>().right = true;
		gameObject.GetComponent<Player>().left = true;
		gameObject.GetComponent<Player>().right = false;
		gameObject.GetComponent<Player>().left = false;
		gameObject.GetComponent<Player>().right = true;
		gameObject.GetComponent<Player>().left = true;
		gameObject.GetComponent<Player>().right = false;
		gameObject.GetComponent<Player>().left = false;
		gameObject.GetComponent<Player>().right = true;
		gameObject.GetComponent<Player>().left = true;
		gameObject.GetComponent<Player>().right = false;
		gameObject.GetComponent<Player>().left = false;
		// obX and obZ are still 0, so this first layout puts its objects at currentTurn itself.
		// canSpawn is reopened because the layout may still be waiting out its one-second delay.
		StartCoroutine(ObstacleSpawner());
		canSpawn=true;
		yield return new WaitForSeconds(.5f);
		// Half a second later, the five barriers are moved to (0, 0, -100), away from that first
		// placement.
		barrierA.transform.position = new Vector3(0, 0, -100);
		barrierB.transform.position = new Vector3(0, 0, -100);
		barrierC.transform.position = new Vector3(0, 0, -100);
		barrierA1.transform.position = new Vector3(0, 0, -100);
		barrierB1.transform.position = new Vector3(0, 0, -100);
	}
}
