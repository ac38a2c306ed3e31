/*
 * Controls the UFO that flies over the run and finally carries the animal off. Update runs a phase
 * machine. FlyToCollectedAnimal starts phase 2, which flies to the collected animal, opens the
 * beam and unlocks it. Phases 3–7 then lift the hero's animal, fly high and end the level, while
 * phase 1 flies away and restores the hero. Separately, each side-to-side flyover schedules the
 * next one 10 s later until StopNewFly.
 */
using UnityEngine;


public class Ufo : MonoBehaviour {
	private Transform hero, beam, creature, collectedAnimal, shadow;
	private int phase = -1;
	private int[] phases;
	private bool first = true;
	private GameLogic MainLink;
	private Character heroScript;
	private float begZ;
	private bool startNewFly, stopNewFly;
	private float minX = 20, minY = 7, minZ = 10;
	private float maxX = 25, maxY = 10, maxZ = 19;
	private bool fly;
	private float fromX, fromY, fromZ, toX, toY, toZ, side = -1f;
	private float begTime;
	private AudioSource aud, audToLeft, audToRight;

	// Use this for initialization
	void Start () {
		hero = GameObject.Find("Animal").transform;
		heroScript = hero.GetComponent<Character>();
		beam = transform.FindChild("Beam");
		MainLink = GameObject.Find("GameLogic").GetComponent<GameLogic>();
		shadow = hero.FindChild("Shadow");
		transform.parent = Camera.mainCamera.transform.parent;

		aud = gameObject.GetComponent<AudioSource>();
		audToLeft = Camera.main.transform.FindChild("SoundUfoToLeft").GetComponent<AudioSource>();
		audToRight = Camera.main.transform.FindChild("SoundUfoToRight").GetComponent<AudioSource>();

		Invoke("PlayStartSound", 0.3f);
	}
	
	// Update is called once per frame
	private void Update() {
		if(phase != -1) {
			switch(phase) {
				case 1: {
					animation.Blend("UFOflyAway");
					heroScript.isUfo(false);
					heroScript.ChangeAcc(1);
					phase = -1;
					if(first) {
						shadow.renderer.enabled = false;
					}
					break;
				}
				case 2: {
					// The Lerp factor grows by CharSpeed/20 per second, e.g. CharSpeed 40 arrives
					// after 0.5 s, with x and y pinned to 0 and 5.
					transform.position = new Vector3(0, 5, Mathf.Lerp(begZ, collectedAnimal.position.z, ((Character.CharSpeed) / 20) * (Time.time - begTime)));
					if(collectedAnimal.position.z - transform.position.z < 0.1f) {
						heroScript.PlaySound("finish", true);
						beam.localScale = new Vector3(1, 1.5f, 1);
						beam.localPosition = new Vector3(0, -13, 0);
						// The open animations go on layer 1 so they blend over the base layer. The
						// beam switches on 0.3 s later, and the take animation runs at the same
						// CharSpeed/20 rate.
						AnimationState stateOpen = animation["UFOopen"];
						AnimationState stateOpened = animation["UFOopened"];
						stateOpen.layer = 1;
						stateOpened.layer = 1;
						animation.Blend("UFOopen");
						animation.CrossFadeQueued("UFOopened");
						Invoke("BeamOn", 0.3f);
						NextPhase();
						collectedAnimal.GetChild(0).animation.Blend("UFOTakeAnimal");
						collectedAnimal.GetChild(0).animation["UFOTakeAnimal"].speed = ((Character.CharSpeed) / 20);
						PlanetSettings.SetAnimalUnlock();
						Settings.UnlockedNewAnimal = true;
					}
					break;
				}
				case 3: {
					if(collectedAnimal.GetChildCount() > 0) {
						if(collectedAnimal.GetChild(0).localPosition.y > 4.3f) {
							Destroy(collectedAnimal.GetChild(0).gameObject);
						}
					}
					// Once level with the hero, the hero's acceleration goes to 0 and the UFO
					// reparents to PlaceForCamera, then the hero's PlaceForAnimal is lifted the
					// same way.
					if(transform.position.z - hero.position.z < 0.1f) {
						heroScript.ChangeAcc(0);
						transform.parent = GameObject.Find("PlaceForCamera").transform;
						hero.FindChild("PlaceForAnimal").animation.Blend("UFOTakeAnimal");
						shadow.renderer.enabled = false;
						NextPhase();
					}
					break;
				}
				case 4: {
					if(hero.FindChild("PlaceForAnimal").localPosition.y > 4.3f) {
						Destroy(hero.FindChild("PlaceForAnimal").gameObject);
						NextPhase();
					}
					break;
				}
				// Phase 6 is only a wait: NextPhase moves to 7 after 3 s, and from then on Update
				// calls MainLink.EndLevel.
				case 5: {
					animation.Blend("UFOflyAwayHigh");
					phase = 6;
					Invoke("NextPhase", 3f);
					break;
				}
				case 7: {
					MainLink.EndLevel();
					break;
				}
			}
		}

		// Clearing the flag keeps it to one pending StartNewFly per flyover.
		if(startNewFly) {
			Invoke("StartNewFly", 10f);
			startNewFly = false;
		}

		if(fly) {
			// The flight takes 2 s of Lerp and stops once within 1 unit of the target.
			transform.localPosition = Vector3.Lerp(new Vector3(fromX, fromY, fromZ), new Vector3(toX, toY, toZ), (Time.time - begTime) / 2);
			if(Vector3.Distance(transform.localPosition, new Vector3(toX, toY, toZ)) < 1f) {
				fly = false;
			}
		}
	}

	private void NextPhase() {
		phase++;
	}

	private void BeamOn() {
		beam.gameObject.SetActive(true);
	}

	private void BeamOff() {
		animation.Stop("UFOopened");
		AnimationState stateClose = animation["UFOclose"];
		stateClose.layer = 1;
		animation.Play("UFOclose");
		beam.gameObject.SetActive(false);
	}

	public void PlayAnimation(string animationName, bool blend = false) {
		if(!blend) {
			animation.Play(animationName);
		} else {
			animation.Blend(animationName);
		}
	}

	public void FlyToCollectedAnimal() {
		heroScript.ChangeAcc(-1);
		phase = 2;
		collectedAnimal = GameObject.Find("CollectedAnimal").transform;
		begTime = Time.time;
		begZ = transform.position.z;
	}

	/// <summary>
	/// The sound is stopped even after StopNewFly. side flips each flight, so flights alternate
	/// from an x of 20–25 on one side to the mirrored side, with random y 7–10 and z 10–19, and the
	/// sound matches the direction.
	/// </summary>
	private void StartNewFly() {
		StopSound();
		if(stopNewFly) return;
		begTime = Time.time;
		side = -side;
		fromX = Random.Range(minX, maxX) * side; fromY = Random.Range(minY, maxY); fromZ = Random.Range(minZ, maxZ);
		toX = Random.Range(minX, maxX) * -side; toY = Random.Range(minY, maxY); toZ = Random.Range(minZ, maxZ);
		if(side == 1) {
			PlaySound("right");
		} else {
			PlaySound("left");
		}
		startNewFly = true;
		fly = true;
	}

	private void StartingNewFly() { 
		startNewFly = true;
	}

	public void StopNewFly() {
		stopNewFly = true;
	}

	/// <summary>
	/// Flyover sounds play at volumeSound/16 and the start sound at volumeSound/6.
	/// </summary>
	private void PlaySound(string sound) {
		switch(sound) {
			case "left": {
				audToLeft.volume = Settings.volumeSound / 16;
				audToLeft.Play();
				break;
			}
			case "right": {
				audToRight.volume = Settings.volumeSound / 16;
				audToRight.Play();
				break;
			}
			case "start": {
				aud.volume = Settings.volumeSound / 6;
				aud.Play();
				break;
			}
		}
	}

	private void StopSound() {
		if(aud.isPlaying) aud.Stop();
	}

	private void PlayStartSound() {
		PlaySound("start");
	}
	
	public void ChangeVolume() {
		// May run before Start caches aud, so it falls back to this object's audio, and the side
		// sources are skipped until Start finds them.
		if(!aud) aud = audio;
		aud.volume = Settings.volumeSound / 6;
		if(audToLeft) audToLeft.volume = Settings.volumeSound / 16;
		if(audToRight) audToRight.volume = Settings.volumeSound / 16;
	}
}
