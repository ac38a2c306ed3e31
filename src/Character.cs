/*
 * Runs the player character in a three-lane forward runner. Each frame Update moves it forward at
 * the shared static speed, finishes any lane change, and steps the jetpack descent or the jump,
 * then times the magnet and shield bonuses and reports distance. Input reaches it through
 * MoveSide, and trigger contacts go through OnTriggerEnter, which dispatches on tag and asks
 * TouchObstacle whether a hit is a crash. StartRun must run before any movement, because Update
 * and MoveSide do nothing until runStarted is set, and MoveSide also waits for canMove, which is
 * toggled on one second later.
 */
using UnityEngine;
using System.Collections.Generic;

public class Character : MonoBehaviour {

	/// <summary>
	/// Animal prefabs for the selected planet, indexed by Settings.animalToCollect in
	/// PlaceCharacter and refreshed by ChangeAnimals.
	/// </summary>
	GameObject[] animals;
	public AudioClip[] sounds;
	/// <summary>
	/// Lane spacing: lanes 0, 1 and 2 sit at x = -3, 0 and +3, so every lane change targets
	/// startSideX ± wroad.
	/// </summary>
	private float wroad = 3f;
	/// <summary>
	/// Speed change per second, added each frame as curAcc * deltaTime; it is static, so all
	/// instances share it.
	/// </summary>
	private static float curAcc = 0f;
	private GameLogic MainLink;
	private bool canMove;
	/// <summary>
	/// Static and written through CharSpeed, which clamps it into [minSpeed, maxSpeed] or sets it
	/// to exactly 0 after a crash.
	/// </summary>
	private static float speed;
	private float acceleration = 0.1f;
	/// <summary>
	/// Z adds Settings.headstartDist to the raw position and drives the distance quests; realZ is
	/// the raw z used for the jetpack range.
	/// </summary>
	public static float Z;
	public static float realZ;
	internal static float maxSpeed = 50;
	internal static float minSpeed = 10;
	/// <summary>
	/// Speed saved just before a crash zeroes it; NewLife resumes at 80% of it, so 40 becomes 32.
	/// </summary>
	private float beforeDieSpeed;
	/// <summary>
	/// Set to speed/6 on each obstacle hit and subtracted from an obstacle's half depth; at speed
	/// 30 the window shrinks by 5 units on each side.
	/// </summary>
	private float mov;
	private int curRoad = 1;
	private bool moveLeft;
	private bool moveRight;
	/// <summary>
	/// Snapshot taken when a lane change starts: x gives the target lane, z is checked against
	/// obstacle depth, and startRoad is the lane being left.
	/// </summary>
	private float startSideX;
	private float startSideZ;
	private int startRoad;
	/// <summary>
	/// Lateral speed in units per second, also used for the jetpack descent; a 3-unit lane change
	/// takes 0.15 s.
	/// </summary>
	private float speedSide = 20f;
	private Transform currentAnimal;
	private Transform shadow;
	private Transform flash;
	private Transform boneForJetpack;
	private Transform boneForMagnetAnim;
	private Transform boneForMagnet;
	internal bool crashed;
	private bool bounced;
	public bool ufo;

	private AudioSource aud;
	private AudioSource audBonus;
	private AudioSource audCoin;
	private AudioSource audJetpack;
	private AudioSource audJump;
	private AudioSource audSlide;
	private AudioSource audRing;
	private AudioSource audStartFinish;
	/// <summary>
	/// Time of the last coin sound; PlaySound resets the pitch to coinPitchMin when coins come more
	/// than coinDuration seconds apart.
	/// </summary>
	private float coinTime;
	private float coinPitchCurrent;
	private float coinPitchMin = 1f;
	public float coinPitchMax = 2f;
	public float coinDuration;
	public float coinPitchStep;

	/// <summary>
	/// One queued lane change, taken as soon as the current change snaps into its lane.
	/// </summary>
	private bool nextMoveLeft;
	private bool nextMoveRight;
	private CameraS camScript;
	private bool slide;
	private bool jump;
	/// <summary>
	/// Jump state: 0 start, 1 rising, 2 holding at height, 3 falling, 4 landing. Log and Barrier3
	/// obstacles only hit in phase 0.
	/// </summary>
	private int jumpPhase;
	private float startVertJump;
	private float begJumpTime;
	private float startJumpY;
	private int n;
	private bool swipe;
	private bool touch;
	private Vector2 startTouchCoord;
	/// <summary>
	/// Starts at -10 so that Time.time &gt; timeTouch + 10 holds from the first frame, and the
	/// first side graze is forgiven.
	/// </summary>
	private float timeTouch = -10f;
	private Transform nextAnimal;
	private bool shielded;
	private bool jetpacked;
	private bool jetpackDown;
	private float begMagnetTime;
	private float begShieldTime;
	private float begJetpackTime;
	private bool headstart;
	private float begJetpackDistance;
	private float jetpackDistance;
	private Transform jetpack;
	private Transform magnet;
	private BundleWork bundleWork;
	private NewMenu hudScript;
	private bool runStarted = false;
	/// <summary>
	/// Last 50-unit mark of Z already reported to quests and achievements.
	/// </summary>
	private float posZ;
	private Transform animal;

	private Transform particles;
	private GameObject particlesMagnet;
	private GameObject particlesJetpack;
	private GameObject particlesShield;
	public GameObject[] particlesShieldNew;
	/// <summary>
	/// Shield particles spawn every 2 s; the negative start value makes the first burst spawn on
	/// the first shielded frame.
	/// </summary>
	private float shieldParticlesDuration = 2;
	private float shieldParticlesTime = -0.1f;

	/// <summary>
	/// Drives a one-second slerp from the pre-run rotation back to identity after StartRun.
	/// </summary>
	private bool startRotation;
	private float startRotationTime;
	private Quaternion startRotationQuaternion;

	void Start () {

		animal = transform;

		speed = Settings.startSpeed;
		
		MainLink = GameObject.Find ("GameLogic").GetComponent<GameLogic> ();

		// bundleWork has to be assigned before PlaceStartCharacter runs below, because that method
		// instantiates the animal from it.
		bundleWork = GameObject.Find ("Planets").GetComponent<BundleWork> ();
		animals = bundleWork.GetAnimals (Settings.planetSelected);

		flash = animal.FindChild ("flash");
		flash.renderer.enabled = false;

		shadow = animal.FindChild ("Shadow");

		aud = animal.audio;

		camScript = Camera.mainCamera.GetComponent<CameraS> ();

		jetpack = animal.FindChild ("Jetpack");
		jetpack.renderer.enabled = false;
		magnet = animal.FindChild("Magnet");
		magnet.renderer.enabled = false;

		PlaceStartCharacter ();
		hudScript = GameObject.Find ("UIRoot").GetComponent<NewMenu> ();

		// This local Transform hides the AudioClip[] field of the same name for the rest of Start.
		Transform sounds = transform.FindChild("Sounds");
		audBonus = sounds.FindChild ("Bonus").GetComponent<AudioSource> ();
		audCoin = sounds.FindChild ("Coin").GetComponent<AudioSource> ();
		audSlide = sounds.FindChild ("Slide").GetComponent<AudioSource> ();
		audJetpack = sounds.FindChild ("Jetpack").GetComponent<AudioSource> ();
		audJump = sounds.FindChild ("Jump").GetComponent<AudioSource> ();
		audRing = sounds.FindChild ("Ring").GetComponent<AudioSource> ();
		audStartFinish = sounds.FindChild ("StartFinish").GetComponent<AudioSource> ();

		// particles must be set before GetParticlesForAll, which looks up its children.
		particles = transform.FindChild ("Particles");

		GetParticlesForAll ();

	}
	
	void Update () {

		// Z and realZ are updated every frame, even before the run starts, so other readers always
		// see the current position.
		Vector3 pos = animal.position;
		Z = pos.z + Settings.headstartDist;
		realZ = pos.z;

		if(runStarted){

			if (!crashed) {	
				
				animal.Translate (new Vector3 (0, 0, speed * Time.deltaTime), Space.Self);
				// Passing the sum through CharSpeed clamps it. With curAcc = 0.1 at 60 fps, speed
				// grows by about 0.0017 per frame until it reaches 50.
				CharSpeed = speed + curAcc * Time.deltaTime;

				if (moveLeft) {
					// If the remaining distance to the target lane is more than one step, the
					// character steps; otherwise it snaps. Example: target -3, x = -2.8, step 0.32
					// → snap to -3 and curRoad = startRoad - 1.
					if (animal.position.x - (startSideX - wroad) > speedSide * Time.deltaTime) {
						animal.Translate (new Vector3 (-speedSide * Time.deltaTime, 0, 0));
					} else {
						animal.position = new Vector3 (startSideX - wroad, animal.position.y, animal.position.z);
						curRoad = --startRoad;
						moveLeft = false;
						// moveLeft is already cleared, so MoveSide accepts the queued change as a
						// fresh one, starting from the snapped position.
						if (nextMoveLeft)
							MoveSide (false);
						else if (nextMoveRight)
							MoveSide (true);
					}
				} else if (moveRight) {
					if (startSideX + wroad - animal.position.x > speedSide * Time.deltaTime) {
						animal.Translate (new Vector3 (speedSide * Time.deltaTime, 0, 0));
					} else {
						animal.position = new Vector3 (startSideX + wroad, animal.position.y, animal.position.z);
						curRoad = ++startRoad;
						moveRight = false;
						if (nextMoveLeft)
							MoveSide (false);
						else if (nextMoveRight)
							MoveSide (true);
					}
				}

				// The descent after JetpackOff has priority over jumping, and it keeps the shadow
				// on the ground until y reaches 0.
				if (jetpackDown) {
					if (animal.position.y > 0) {
						animal.Translate (0, -speedSide * Time.deltaTime, 0);
						shadow.position = new Vector3 (animal.position.x, 0, animal.position.z);
					} else {
						jetpackDown = false;
						animal.position = new Vector3 (animal.position.x, 0, animal.position.z);
						currentAnimal.animation.CrossFade ("run", 0.1f);
					}
					
				} else if (jump) {
					switch (jumpPhase) {
					case 0:
						currentAnimal.animation.Stop ("jump");
						currentAnimal.animation.CrossFade ("jump", 0.5f);
						// Animation speed scales with run speed; at 25 units/s the jump clip plays
						// at its normal rate.
						currentAnimal.animation ["jump"].speed = speed / 25f;
						startJumpY = animal.position.y;
						jumpPhase = 1;
						PlaySound ("jump");
						break;
					case 1:
						// The Lerp factor is 2.5*speed*elapsed/15 and Lerp clamps it at 1, so y
						// lands exactly on 2. At speed 30 the rise takes 0.2 s.
						animal.position = new Vector3 (animal.position.x, Mathf.Lerp (startJumpY, 2f, 2.5f * speed * (Time.time - begJumpTime) / 15), animal.position.z);
						shadow.position = new Vector3 (animal.position.x, 0, animal.position.z);
						if (animal.position.y >= 2f) {
							jumpPhase = 2;
							startVertJump = animal.position.z;
						}
						break;
					case 2:
						// The character stays at height for 2 units of forward travel, then the
						// timer restarts so the descent Lerp begins at t = 0.
						if (animal.position.z >= startVertJump + 2f) {
							jumpPhase = 3;
							begJumpTime = Time.time;
						}
						break;
					case 3:
						animal.position = new Vector3 (animal.position.x, Mathf.Lerp (2f, 0f, 2.5f * speed * (Time.time - begJumpTime) / 15), animal.position.z);
						shadow.position = new Vector3 (animal.position.x, 0, animal.position.z);
						if (animal.position.y <= 0) {
							jumpPhase = 4;
						}
						break;
					case 4:
						// Snaps y to exactly 0 and resets the phase, which is needed before the
						// next jump can start its animation.
						animal.position = new Vector3 (animal.position.x, 0, animal.position.z);
						shadow.position = animal.position;
						jumpPhase = 0;
						jump = false;
						currentAnimal.animation.CrossFade ("run", 0.2f);
						break;
					}
				}


				// slide is cleared once the slide clip ends; upBarrier obstacles only hit while
				// slide is false.
				if (slide && !currentAnimal.animation.IsPlaying ("slide")) {
					slide = false;
				}

			}

			if (Settings.magneted) {	
				// The magnet runs for Settings.GetBonusValue("Magnet") seconds from pickup; a
				// second pickup restarts the timer.
				if (Time.time - begMagnetTime > Settings.GetBonusValue ("Magnet")) {
					MagnetOff ();
					magnet.renderer.enabled = false;
				} else {
					hudScript.ShowBonusTime ("Magnet", begMagnetTime);
				}
			}
			if (shielded) {
				if (Time.time - begShieldTime > Settings.GetBonusValue ("Shield")) {
					Quests.QEvent ("diff shieldnothit", 1);
					ShieldOff ();
				} else {
					hudScript.ShowBonusTime ("Shield", begShieldTime);
				}
			}
			// Jetpack progress is measured by distance, not time, and it is not shown during a
			// headstart.
			if (jetpacked && realZ<jetpackDistance && !headstart) {
				hudScript.ShowBonusTime ("Jetpack", begJetpackDistance, jetpackDistance);
			}
			// Distance is reported in 50-unit chunks, and posZ snaps down to a multiple of 50.
			// Example: posZ 100, Z 151.3 → 50 reported, posZ = 150. EndLevel reports the
			// remainder.
			if (Z > posZ+50) {
				Quests.QEvent ("run distance", 50);
				Achievements.AEvent ("run distance", 50);
				Settings.IncreaseTotalRecordsProgress ("TotalDistance", 50);
				posZ = Z - Z%50;
			}

			if (shielded) {
				if(shieldParticlesTime<0){
					PlayShieldParticles();
					shieldParticlesTime = shieldParticlesDuration;
				}else{
					shieldParticlesTime -= Time.deltaTime;
				}
			}


			if(startRotation){
				// The interpolation factor is the elapsed seconds, so the turn back to identity
				// lasts one second.
				transform.rotation = Quaternion.Lerp(startRotationQuaternion, Quaternion.identity, Time.time - startRotationTime);
				if(Time.time-startRotationTime>1){
					startRotation = false;
				}
			}

		}

	}

	public void MoveSide(bool right){
		if (runStarted && canMove && !Settings.pause) {

			if (right) {
				// Starts a move only if the character is not at the right edge and no change is in
				// progress. curRoad still holds the starting lane during a move.
				if (curRoad < 2 && !moveLeft && !moveRight) {
					startSideX = animal.position.x;
					startSideZ = animal.position.z;
					startRoad = curRoad;
					moveRight = true;
					nextMoveLeft = nextMoveRight = false;
				} else if (moveLeft || (moveRight && curRoad + 1 < 2)) {
					nextMoveLeft = false;
					nextMoveRight = true;
				}
			} else {
				if (curRoad > 0 && !moveLeft && !moveRight) {
					startSideX = animal.position.x;
					startSideZ = animal.position.z;
					startRoad = curRoad;
					moveLeft = true;
					nextMoveLeft = nextMoveRight = false;
				} else if (moveRight || (moveLeft && curRoad -1 > 0 ) ) {
					nextMoveRight = false;
					nextMoveLeft = true;
				}
			}	
		}

	}

	void OnTriggerEnter(Collider other) {
		// The collider's name is reduced by UtilsCR.GetOnlyName and used to pick the case within
		// each tag.
		string name = UtilsCR.GetOnlyName (other.name);
		switch (other.tag) {

		case "bonus":
			MainLink.Add (name, 0f);
			// The HUD icon and the bonus-in-row quest apply only to the three timed bonuses; the
			// switch below applies each item's own effect.
			switch (name) {
			case "Jetpack":
			case "Magnet":
			case "Shield":
				hudScript.ShowIcon (name, true);
				Quests.QEvent ("diff bonusinrow", 1);
				break;
			}
			switch (name) {
			case "BigCoin":
				Quests.QEvent ("take bigcoin", 1);
				Quests.QEvent ("take anybonus", 1);
				Achievements.AEvent ("collect bigcoin", 5);
				Quests.QEvent ("diff bonusinrow", 1);
				PlaySound ("megacoin");
				break;
			case "Jetpack":
				Quests.QEvent ("take jetpack", 1);
				Quests.QEvent ("take anybonus", 1);
				Achievements.AEvent ("collect jetpack", 6);
				if (!jetpacked)
					JetpackOn ();
				// A pickup while the jetpack is already on extends it: the range restarts at the
				// current z and reaches 30 × the bonus value, so a value of 5 gives 150 units.
				begJetpackDistance = animal.position.z;
				jetpackDistance = begJetpackDistance + 30*Settings.GetBonusValue("Jetpack") ;
				break;
			case "Magnet":
				Quests.QEvent ("take magnet", 1);
				Quests.QEvent ("take anybonus", 1);
				Achievements.AEvent ("collect magnet", 3);
				if (!Settings.magneted)
					MagnetOn ();
				Settings.magneted = true;
				begMagnetTime = Time.time;
				break;
			case "Shield":
				Quests.QEvent ("take shield", 1);
				Quests.QEvent ("take anybonus", 1);
				Achievements.AEvent ("collect shield", 7);
				shielded = true;
				begShieldTime = Time.time;
				PlaySound ("shield");
				break;
			case "GoldQuest":
				Settings.ChangeCrystals (1);
				break;
			case "Box":
				Settings.ChangeItemAmount ("Box", 1);
				MainLink.ChangeBoxStatus ();
				PlaySound("questgold_box");
				// With this special ability, a box also adds 500 coins to the wallet, the run
				// total and the records, and the HUD is refreshed.
				if (Settings.IsSpecialAbility (0, 2)) {
					Settings.ChangeCoins (500);
					Settings.coinsRun+=500;
					Settings.IncreaseTotalRecordsProgress("TotalGolds",500);
					hudScript.AssignCoins (Settings.coinsRun);
				}
				break;
			}
			// The object is taken out of the level's collectible list before it is destroyed, so
			// the list never holds a destroyed object.
			MainLink.collectiblesOnLevel.Remove (other.gameObject);
			Destroy (other.gameObject.GetComponent<Bonus>());
			Destroy (other.gameObject);
			
			flash.renderer.enabled = true;
			flash.rotation = Quaternion.Euler (0, -180, Random.Range (0, 360));
			Invoke ("FlashOff", 0.1f);
			break;

		case "obstacle":

			// Records the shield state before TouchObstacle can clear it; the Stone/Mammoth death
			// quests check this value.
			bool withShield = shielded;
			mov = speed / 6f;
			Vector3 v, v1, v2;
			switch (name) {
			case "River":
				// The river flag makes TouchObstacle skip the shield, so a river crash happens
				// even while the character is shielded.
				crashed = TouchObstacle (false, true);
				if (crashed) {
					Quests.QEvent ("death river", 1);
					Quests.QEvent ("death any", 1);
					Achievements.AEvent ("death river", 13);
				}
				break;
			case "MeteoriteStone":
				crashed = TouchObstacle (false);
				break;
			case "upBarrier":
			case "Barrier3Up":
				if (!slide) {
					crashed = TouchObstacle (false);
					if (crashed) {
						Quests.QEvent ("death barup", 1); 
						Quests.QEvent ("death any", 1);
					}
				} 
				break;

			case "Log":
			case "Barrier3":
			case "Barrier3(Clone)":
				if (jumpPhase == 0) {
					crashed = TouchObstacle (false);
					if (crashed) {
						Quests.QEvent ("death bar3", 1); 	
						Quests.QEvent ("death any", 1);
					}
				}
				break;

			case "Left2":
				if (jumpPhase == 0) {
					// A move from the centre to the right counts as a graze. A move from the right
					// lane back to the left counts as a graze first; if it is forgiven, the code
					// checks whether the move started inside the obstacle's shrunken z span.
					if (startSideX == 0 && moveRight) {
						crashed = TouchObstacle (true);
					} else if (startSideX == wroad && moveLeft) {
						crashed = TouchObstacle (true);
						if (!crashed) {
							v = other.transform.position;
							float obstacleZ = v.z;
							v1 = ((BoxCollider)other).size;
							v2 = other.transform.localScale;
							// Example: collider depth 1, scale 20, mov 5 → half depth 5; with the
							// obstacle at z 100, a move started between z 95 and 105 is a hit.
							float halfDepth = v1.z * v2.z / 2 - mov;
							if (startSideZ < obstacleZ + halfDepth &&
								startSideZ > obstacleZ - halfDepth) {
								// timeTouch was just set by the forgiven call, so this second call
								// cannot be forgiven; it crashes, or uses up the shield.
								crashed = TouchObstacle (true);
							}
						}
					} else {
						crashed = TouchObstacle (false);
					}
					if (crashed) {
						Quests.QEvent ("death bar2", 1);
						Quests.QEvent ("death any", 1);
					}
				}
				break;
			case "Right2":
				if (jumpPhase == 0) {
					if (startSideX == 0 && moveLeft) {
						crashed = TouchObstacle (true);
					} else if (startSideX == -wroad && moveRight) {
						crashed = TouchObstacle (true);
						if (!crashed) {
							v = other.transform.position;
							float obstacleZ = v.z;
							v1 = ((BoxCollider)other).size;
							v2 = other.transform.localScale;
							float halfDepth = v1.z * v2.z / 2 - mov;
							if (startSideZ < obstacleZ + halfDepth &&
								startSideZ > obstacleZ - halfDepth) {
								crashed = TouchObstacle (true);
							}
						}
					} else {
						crashed = TouchObstacle (false);
					}
					if (crashed) {
						Quests.QEvent ("death bar2", 1); 	
						Quests.QEvent ("death any", 1);
					}
				}
				break;
			case "Stone(Clone)":
			case "Mammoth":
				if (jumpPhase == 0) {
					// Matches the four ways of moving sideways into the obstacle's lane from the
					// next lane. These get the graze-then-depth check; any other lane change is
					// only a graze, and running straight in is a crash.
					if (other.transform.position.x == -wroad && startSideX == 0 && moveLeft ||
						other.transform.position.x == wroad && startSideX == 0 && moveRight ||
						other.transform.position.x == 0 && startSideX == -wroad && moveRight ||
						other.transform.position.x == 0 && startSideX == wroad && moveLeft) {
						crashed = TouchObstacle (true);
						if (!crashed) {
							v = other.transform.position;
							float obstacleZ = v.z;
							v1 = ((BoxCollider)other).size;
							v2 = other.transform.localScale;
							float halfDepth = v1.z * v2.z / 2 - mov;
							if (startSideZ < obstacleZ + halfDepth &&
								startSideZ > obstacleZ - halfDepth) {
								crashed = TouchObstacle (true);
							}
						}
					} else if (moveLeft || moveRight) {
						crashed = TouchObstacle (true);
					} else {
						crashed = TouchObstacle (false);
					}
					if (!withShield && crashed) {
						Quests.QEvent ("death" + (name == "Mammoth" ? " runningobstacle" : " bar1"), 1);
						Quests.QEvent ("death any", 1);
						if (name == "Mammoth") {
							Achievements.AEvent ("death runningobstacle", 14);
						}
					}
				}
				break;
			default:
				if (moveLeft || moveRight) {
					crashed = TouchObstacle (true);
					if (!crashed) {
						// Here the window comes from the collider's y extent times the y scale,
						// and mov is subtracted from both bounds.
						if (startSideZ < other.transform.position.z + ((BoxCollider)other).size.y * other.transform.localScale.y / 2 - mov) {
							if (startSideZ > other.transform.position.z - ((BoxCollider)other).size.y * other.transform.localScale.y / 2 - mov) {
								crashed = TouchObstacle (true);
							}
						}
					}
				} else {
					crashed = TouchObstacle (false);
				}
				if (crashed) {
					Quests.QEvent ("death any", 1);
				}
				break;
			}
			break;
		case "jumper":	
			Quests.QEvent ("diff jumper", 1);
			// The over-river quest counts a jumper hit between 15 and 10 units before the last
			// river.
			if (((animal.position.z > MainLink.lastRiver - 15f))&&(animal.position.z < MainLink.lastRiver - 10f))
			{
				 	Quests.QEvent ("diff overriver", 1);
			}; 
			camScript.jump = true;
			// A new jump always restarts from phase 0 with a fresh timer, even if a jump is still
			// in progress.
			begJumpTime = Time.time;
			jumpPhase = 0;
			jump = true;
			break;

		case "slider":
			Quests.QEvent ("diff slider", 1);
			slide = true;
			currentAnimal.animation.CrossFade ("slide", 0.2f);
			// The slide clip speed is speed/18 (minSpeed + 8), and run is queued to cross-fade in
			// when the slide ends.
			currentAnimal.animation ["slide"].speed = speed / (minSpeed + 8f);
			currentAnimal.animation.CrossFadeQueued ("run", 0.2f);
			PlaySound ("slide");
			break;

		case "ring":
			// The ring's object name carries the result: "true" plays the success sound, and
			// anything else marks the ring run as failed.
			if (other.name == "true") {
				PlaySound ("ring_success");
			} else {
				Settings.ringSuccess = false;
			}
			break;

		}

		// crashed is a field, so this reflects the latest outcome as well as any earlier crash
		// that has not been cleared yet.
		if (crashed) 
			PlaySound("crash");

	}
	
	public static float CharSpeed {
		
		set {
			// Example: 60 → 50, 5 → 10, -3 → 10, and exactly 0 → 0, which is how a crash stops the
			// character.
			if (value < maxSpeed && value >= minSpeed) {
				speed = value;
			} else {
				speed = value>=maxSpeed ? maxSpeed : (value==0 ? 0 : minSpeed);
			}
		}
		
		get {
			return speed;
		}
	}

	/// <summary>
	/// Only the sign of acc matters: positive gives +0.1 per second, and negative brakes by a fifth
	/// of the current speed per second (speed 40 → -8).
	/// </summary>
	public void ChangeAcc(int acc){
		if (acc == 0)
			curAcc = 0;
		else if (acc > 0) {
			curAcc = acceleration;
		} else if (acc < 0) {
			curAcc = -speed/5;
		}
	}

	public void RestartChar(){
		// Puts the character in the centre lane, 3 units ahead, and clears the crash.
		animal.position = new Vector3 (0, 0, animal.position.z+3);
		curRoad = 1;
		crashed = false;
	}

	/// <summary>
	/// Moves directly back toward the centre from an outer lane, without the checks in MoveSide; in
	/// lane 1 it does nothing.
	/// </summary>
	public void Move(){
		if(curRoad==2)
			moveLeft = true;
		else if(curRoad==0)
			moveRight = true;

		if (curRoad != 1) {
			startSideX = animal.position.x;
			startSideZ = animal.position.z;
			startRoad = curRoad;
		}
	}

	public void isUfo(bool isufo){
		ufo = isufo;
		if (isufo) {
			// SwitchCanMove toggles canMove, so each call with true flips it again instead of
			// setting it.
			SwitchCanMove();
			Move();
		}
	}

	public void TakeSomething(int what){
		PlaySound ("coin");
		flash.renderer.enabled = true;
		flash.rotation = Quaternion.Euler (0, -180, Random.Range (0, 360));
		// Coin pickups show a shorter flash (0.09 s) than bonus pickups (0.1 s).
		Invoke ("FlashOff", 0.09f);
	}

	public void PlaceStartCharacter(){
		if(currentAnimal) Destroy(currentAnimal.gameObject);
		currentAnimal = ((GameObject) Instantiate (bundleWork.GetAnimal(Settings.planetAnimalSelected, Settings.animalSelected), Vector3.zero, Quaternion.identity)).transform;
		// The lower-cased name picks the bone paths and jetpack rotation in JetpackOn and
		// MagnetOn.
		Settings.animalName = UtilsCR.GetOnlyName(currentAnimal.name).ToLower();
		currentAnimal.parent = animal.FindChild("PlaceForAnimal");
		currentAnimal.localPosition = Vector3.zero;
		currentAnimal.localRotation = Quaternion.identity;
		if (UtilsCR.GetOnlyName (currentAnimal.name) == "Robot"){
			currentAnimal.localScale = 1.5f * Vector3.one;
		}
		currentAnimal.animation.Play ("idle");
	}

	public void PlaceCharacter(float len){
		// The next animal to collect is spawned turned 180° and parented under CollectedAnimal,
		// which is placed at z = len.
		Transform newMonster = ((GameObject) Instantiate(animals[Settings.animalToCollect], animal.position ,
		                                Quaternion.Euler(0,180,0))).transform ;
		camScript.BendMaterial(newMonster.FindChild("Animal").renderer.material);
		Transform collected = GameObject.Find ("CollectedAnimal").transform;
		collected.position = new Vector3 (0, 0, len);
		newMonster.parent = collected.GetChild (0);
		newMonster.localPosition = Vector3.zero;
		nextAnimal = newMonster;
		nextAnimal.animation.Play ("idle");
	}

	public void PlaySound(string sound, bool play = true){
		// With play false the jetpack loop is stopped, whatever the name. Unmatched names play
		// nothing, and the clip cases need sounds to hold at least six clips.
		if (play) {
			switch (sound) {
			case "jump":
				audJump.volume = Settings.volumeSound / 2;
				audJump.Play ();
				break;
			case "slide":
				audSlide.volume = Settings.volumeSound;
				audSlide.Play ();
				break;
			case "crash":
				aud.volume = Settings.volumeSound;
				aud.Play ();
				break;
			case "coin":
				// Coins more than coinDuration seconds apart restart at the lowest pitch.
				if (Time.time - coinTime > coinDuration) {
					coinPitchCurrent = coinPitchMin;
				}
				coinTime = Time.time;
				audCoin.volume = 1f * Settings.volumeSound;
				audCoin.pitch = coinPitchCurrent;
				audCoin.Play ();
				break;
			case "jetpack":
				audJetpack.volume = Settings.volumeSound;
				audJetpack.Play ();
				break;
			case "megacoin":
				audBonus.clip = sounds [0];
				audBonus.volume = Settings.volumeSound /4;
				audBonus.Play ();
				break;
			case "shield":
				audBonus.clip = sounds [1];
				audBonus.volume = Settings.volumeSound;
				audBonus.Play ();
				break;
			case "magnet":
				audBonus.clip = sounds [2];
				audBonus.volume = Settings.volumeSound;
				audBonus.Play ();
				break;
			case "questgold_box":
				audBonus.clip = sounds [3];
				audBonus.volume = Settings.volumeSound;
				audBonus.Play ();
				break;
			case "start":
				audStartFinish.clip = sounds[4];
				audStartFinish.volume = Settings.volumeSound;
				audStartFinish.Play();
				break;
			case "finish":
				audStartFinish.clip = sounds[5];
				audStartFinish.volume = 5f * Settings.volumeSound;
				audStartFinish.Play();
				break;
			case "ring_success":
				audRing.volume = 2 * Settings.volumeSound;
				audRing.Play ();
				break;
			}
		} else {
			audJetpack.Stop ();
	}
	}

	public void ChangeVolume(){
		// Only the crash source is changed, to half of the sound volume.
		aud.volume = Settings.volumeSound / 2;
	}

	private void FlashOff(){
		flash.renderer.enabled = false;
	}
	
	public void JetpackOn(){

		jetpacked = true;
		Settings.jetpacked = true;
		
		camScript.ChangeY (true);
				
		jetpack.renderer.enabled = true;
		
		PlaySound ("jetpack");
		
		// Cancels any jump and clears jumpPhase after 0.5 s, so obstacles that check phase 0 apply
		// again once the character is lifted to y 2.5.
		jump = false;
		Invoke("ResetJumpPhase", 0.5f);
		animal.position = new Vector3 (animal.position.x, 2.5f, animal.position.z);
		currentAnimal.animation.CrossFade ("jet");

		Quaternion rot = Quaternion.identity;
		switch (Settings.animalName) {
		case "gorilla":
		case "turtle":
		case "panda":
			rot = Quaternion.Euler(0,270,0);
			break;
		case "bunny":
		case "tiger":
			rot = Quaternion.Euler(90,180,0);
			break;
		case "robot":
			rot = Quaternion.Euler(0,0,180);
			break;
		}
		// The jetpack bone is looked up only once per character instance and then reused; if no
		// bone is found, the jetpack stays on the root.
		if(boneForJetpack==null){
		switch (Settings.animalName) {
		case "gorilla":
		case "tiger":
			boneForJetpack = currentAnimal.FindChild("CATRigHub001/CATRigSpine1").GetChild(0).GetChild(0).GetChild(0).FindChild("JetBone");
			break;
		case "bunny":
			boneForJetpack = currentAnimal.FindChild("CATRigHub001/CATRigSpine1").GetChild(0).GetChild(0).FindChild("JetBone");
			break;
		case "turtle":
			boneForJetpack = currentAnimal.FindChild("CATRigHub001/CATRigSpine").GetChild(0).FindChild("JetBone");
			break;
		case "panda":
			boneForJetpack = currentAnimal.FindChild("CATRigPelvis/CATRigSpine1/CATRigSpine2").GetChild(0).GetChild(0).FindChild("JetBone");
			break;
		case "robot":
			boneForJetpack = currentAnimal.FindChild("Bip001/Bip001 Pelvis/Bip001 Spine/Bip001 Spine1").FindChild("JetBone");
			break;
		}
		}

		if (boneForJetpack != null) {
			jetpack.parent = boneForJetpack;
			jetpack.localPosition = Vector3.zero;
			jetpack.localRotation = rot;
		} else {
			jetpack.parent = transform;
		}

		particlesJetpack.SetActive (true);
	}

	public void JetpackOff(){

		jetpacked = false;
		Settings.jetpacked = false;
		// jetpackDown hands the descent over to Update; the Jetpack HUD icon is removed only when
		// the jetpack was a pickup, not a headstart.
		jetpackDown = true;
		
		jetpack.localRotation = Quaternion.identity;
		jetpack.renderer.enabled = false;
		jetpack.parent = transform;
		particlesJetpack.SetActive (false);
				
		camScript.ChangeY (false);
		if (!headstart) {
			hudScript.RemoveIcon ("Jetpack");
		}
		headstart = false;
		Settings.headstart = 0;

		PlaySound ("bonus_end");
		
		// The run resumes normal acceleration after the jetpack ends.
		ChangeAcc (1);
	}

	void MagnetOn(){
		magnet.renderer.enabled = true;
		particlesMagnet.SetActive (true);

		// The arm bone is found once; robot and any unlisted animal get none, so the magnet arm
		// animation is skipped for them.
		if(!boneForMagnetAnim){
			switch (Settings.animalName){
			case "gorilla":
			case "tiger":
				boneForMagnetAnim  = currentAnimal.FindChild("CATRigHub001/CATRigSpine1").GetChild(0).GetChild(0).GetChild(0)
				                     .FindChild("CATRigRArmCollarbone").GetChild(0);
				break;
			case "bunny":
				boneForMagnetAnim  = currentAnimal.FindChild("CATRigHub001/CATRigSpine1").GetChild(0).GetChild(0)
				                     .FindChild("CATRigRArmCollarbone").GetChild(0);
				break;
			case "panda":
				boneForMagnetAnim  = currentAnimal.FindChild("CATRigPelvis/CATRigSpine1/CATRigSpine2").GetChild(0).GetChild(0)
				                     .FindChild("CATRigRArmCollarbone").GetChild(0);
				break;
			case "turtle":
				boneForMagnetAnim  = currentAnimal.FindChild("CATRigHub001/CATRigSpine").GetChild(0)
				                     .FindChild("CATRigRArmCollarbone").GetChild(0);
				break;
			}
		}

		if (boneForMagnetAnim){
			AnimationState magnetState = currentAnimal.animation["magnet"];
			
			//Set the layer to a higher number than the default of 0
			magnetState.layer = 1;		
			
			//Assign the arm to our mixing transform		
			magnetState.AddMixingTransform (boneForMagnetAnim, true);
			
			currentAnimal.animation.CrossFade ("magnet");
		}

		if (!boneForMagnet){
			// Defaults to the animal root, so every animal has some parent for the magnet model.
			boneForMagnet = currentAnimal;
			switch(Settings.animalName){
			case "gorilla":
				boneForMagnet = boneForMagnetAnim.GetChild(0).GetChild(0).GetChild(0).FindChild("MagnetBone 1");
				break;
			case "tiger":
				boneForMagnet = boneForMagnetAnim.GetChild(0).GetChild(0).GetChild(0);
				break;
			case "bunny":
			case "panda":
			case "turtle":
				boneForMagnet = boneForMagnetAnim.GetChild(0).GetChild(0);
				break;
			}
		}

		if (boneForMagnet){
			magnet.parent = boneForMagnet;
			magnet.localRotation = Quaternion.Euler (0, 270, 0);
			magnet.localPosition = Vector3.zero;
		}else{
			magnet.parent = transform;
		}

		PlaySound ("magnet");

	}

	private void MagnetOff(){
		if(Settings.magneted){
			Settings.magneted = false;
			magnet.parent = transform;
			magnet.localRotation = Quaternion.identity;
			magnet.localPosition = Vector3.zero;
			particlesMagnet.SetActive (false);
			currentAnimal.animation.Stop ("magnet");
			hudScript.RemoveIcon ("Magnet");

			PlaySound("bonus_end");
		}
	}
	
	void ShieldOff(){
		
		// The guard makes a second call do nothing. Resetting the particle timer makes the next
		// shield spawn its particles at once.
		if (shielded) {
			shielded = false;
			hudScript.RemoveIcon ("Shield");

			PlaySound("bonus_end");

			shieldParticlesTime = -0.1f;
		}
	}

	public void HeadStart(string startName){
		// One headstart item is used up. Its value sets the jetpack range passed to MainLink.Add;
		// here that range is not measured from the current z.
		if (canMove && !Settings.pause) {
			Settings.ChangeItemAmount (startName, -1);
			jetpackDistance = Settings.GetItemValue (startName);
			startName = startName.ToLower ();
			Quests.QEvent ("use " + startName, 1);
			Achievements.AEvent ("use " + startName, startName == "bigstart" ? 8 : 9);
			
			headstart = true;

			if (startName == "bigstart") {
				// The big start also counts the ring run as a success; the other start is recorded
				// as headstart 2.
				Settings.headstart = 1;
				Settings.ringSuccess = true;
			} else {
				Settings.headstart = 2;
			}

			JetpackOn ();
			MainLink.Add ("Headstart", jetpackDistance);
						
			hudScript.RemoveStartIcons();
		}
	}
	private bool TouchObstacle(bool touch, bool river = false){
		// A graze is forgiven at most once every 10 s, and forgiving it only shakes the camera. A
		// graze that is not forgiven sets timeTouch to 0, so the next graze is forgiven once
		// Time.time passes 10.
		if (touch && Time.time > timeTouch+10) {
			timeTouch = Time.time;
			camScript.PlayAnimation("CameraShake",false);
			return false;
		} else {
			timeTouch = 0;
		}
			
				// A shield absorbs one hit from anything but a river and ends at once.
				if (!river) {
						if (shielded) {
								Quests.QEvent ("diff shieldhit", 1);
								ShieldOff ();
								return false;
						}
				}

		// A crash saves the speed for NewLife, stops the character, zeroes the acceleration and
		// tells GameLogic.
		beforeDieSpeed = CharSpeed;
		camScript.PlayAnimation("CameraShake",false);
		CharSpeed = 0;
		ChangeAcc (0);
		MainLink.Crash ();
		return true;
	}

	public void StartRun(){
		speed = Settings.startSpeed;
		currentAnimal.animation.CrossFade ("run", 0.5f);
		ChangeAcc (1);
		// Lateral input opens one second after the run starts, through the canMove toggle.
		Invoke ("SwitchCanMove", 1f);
		Settings.runStarted = true;
		hudScript.ChangePanel ("run");
		hudScript.ShowStartIcons();
		GameObject.Find("Ufo").GetComponent<Ufo>().PlayAnimation("UFOflyAway",true);
		runStarted = true;

		startRotation = true;
		startRotationQuaternion = transform.rotation;
		startRotationTime = Time.time;
		
		PlaySound ("start");
		Settings.IncreaseTotalRecordsProgress("TotalRuns",1);

		camScript.StartRun();
		MainLink.StartRun();
	}

	public void ChangeAnimals(){
		animals = bundleWork.GetAnimals (Settings.planetSelected);
	}

	private void SwitchCanMove(){
		canMove = !canMove;
	}
	
	public void NewLife(){
		Time.timeScale = 1;
		MainLink.ActiveNewLife ();
		// If the last river is more than 5 units ahead, the character respawns 5 units past it;
		// otherwise it respawns in the centre lane at its current z.
		if (MainLink.lastRiver - animal.position.z > 5f) {
			animal.position = new Vector3 (0, 0, MainLink.lastRiver + 5f);
		} else {
			animal.position = new Vector3 (0, 0, animal.position.z);
		}
		curRoad = 1;
		camScript.ResetPosition ();
		// The tutorial flag is turned off just for the ChangePanel call and then restored, so the
		// panel switch does not show the tutorial.
		bool showStudy = Settings.needToShowStudy;
		Settings.needToShowStudy = false;
		hudScript.ChangePanel ("run");
		Settings.needToShowStudy = showStudy;
		ChangeAcc (1);
		CharSpeed = beforeDieSpeed * 0.8f;
		crashed = false;
		// Clears every lane-change flag so that Update does not resume a move from before the
		// crash.
		moveLeft = moveRight = nextMoveLeft = nextMoveRight = false;
		camScript.SwitchShaderManager();
	}

	public void EndLevel(){
		// The cast binds before %, so the whole units past the last 50 mark are reported: Z 173.4
		// gives 23.
		int val = (int) Z % 50;

		Quests.QEvent ("run distance", val);
		Achievements.AEvent ("run distance", val);
		Settings.IncreaseTotalRecordsProgress("TotalDistance",val);
	}


	void GetParticlesForAll(){
		// Each particle effect is the first child of the "Jetpack/<setting>" or "Magnet/<setting>"
		// node; the shield effect comes from the inspector array, indexed by its setting.
		particlesJetpack = particles.FindChild ("Jetpack/" + Settings.particlesJetpack).GetChild (0).gameObject;
		particlesMagnet = particles.FindChild ("Magnet/" + Settings.particlesMagnet).GetChild (0).gameObject;

		particlesShield = particlesShieldNew [Settings.particlesShield];
	}

	public void ChangeParticles(string bonusName){
		switch (bonusName) {
		case "jetpack":
		 	particlesJetpack = particles.FindChild ("Jetpack/" + Settings.particlesJetpack).GetChild (0).gameObject;
			break;	
		case "magnet":
			particlesMagnet = particles.FindChild ("Magnet/" + Settings.particlesMagnet).GetChild (0).gameObject;
			break;
		case "shield":
			particlesShield = particlesShieldNew[Settings.particlesShield];
			break;
		}
	}

	void PlayShieldParticles(){
		if (shielded) {
			GameObject newParticles = (GameObject)Instantiate(particlesShield);
			newParticles.transform.parent = transform;
			// The spawned copy takes the prefab's world position as its local offset from the
			// character.
			newParticles.transform.localPosition = particlesShield.transform.position;
		}
	}

	private void ResetJumpPhase(){
		jumpPhase = 0;
	}

}
