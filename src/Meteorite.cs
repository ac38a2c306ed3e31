/*
 * Drops a child stone when the hero named Animal comes within 18 units, while a child shadow
 * starts growing at 36 units. Update moves through waiting, falling and landed; landing pins the
 * stone at endY and shakes the main camera. The object is destroyed when jetpacked is set, or when
 * the hero is more than 10 units past it and no fall is under way.
 */
using System.Collections.Generic;
using UnityEngine;

public class Meteorite : MonoBehaviour {
	private Transform hero;
	private Transform stone;
	private Transform shadow;
	Transform particles;
	Material shadowMat;
	private bool isFall = false;
	private bool isShadowStarted;
	private float startShadowZ;
	private float fallSpeed = 30;
	private float distance = 18;
	private float endShade = 0.5f;
	private bool meteorite1x;
	private float endY;
	private float startShadowTime;
	private float caveY = -1.5f;
	private float endScale1x = 5.5f;
	private float endScale2x = 8;
	private AudioSource aud;
	
	void Start () 
	{
		hero =  GameObject.Find("Animal").transform;
		// Names containing "1x" choose the smaller final shadow scale.
		meteorite1x = gameObject.name.Contains("1x");
		stone = transform.FindChild("MeteoriteStone");
		shadow = transform.FindChild("MeteoriteShadow");
		particles = transform.FindChild("Particles").GetChild(0);
		aud = gameObject.GetComponent<AudioSource> ();

		// Takes the name text after the first "x" and before the first "(":
		// "Meteorite2xCave(Clone)" gives "Cave", so the stone lands at caveY.
		switch (gameObject.name.Remove(gameObject.name.IndexOf("(")).Substring(gameObject.name.IndexOf("x")+1)) {
		case "Cave":
			endY = caveY;
			break;
		default:
			endY = 0;
			break;
		}

	}
	
	//Что где: Падающий камень - Stone.transform (дочерний трансформ)
	//Тень - Shadow.transform (дочерний трансформ)
	//Хвост - Particles.transform (дочерний трансформ)
	
	private void Update() 
	{
		if (Settings.jetpacked) {Destroy(gameObject);}
		if (isFall) {
			// Twice the character's current speed, or 50 when that speed is not positive.
			fallSpeed = Character.CharSpeed > 0 ? 2*Character.CharSpeed : 50;
			stone.Translate(0, -fallSpeed*Time.deltaTime, 0);
			// Pinning at endY stops overshoot, and clearing isFall makes the shake run once per
			// landing.
			if (stone.localPosition.y <= endY) {stone.localPosition = new Vector3(stone.localPosition.x, endY, stone.localPosition.z); isFall = false;
				Animation cameraAnimation = Camera.mainCamera.animation;
				// Blend layers the shake over a clip already playing instead of stopping it.
				if (cameraAnimation.isPlaying) {
					cameraAnimation.Blend("CameraStoneShake");
				} else {
					cameraAnimation.Play("CameraStoneShake");
				}

			}
		}
		else 
		{
			if (transform.position.z - hero.position.z < distance) {
				// A stone at or below height 1 never starts a fall.
				if (stone.position.y > 1f) {isFall = true; aud.Play();aud.volume = Settings.volumeSound; stone.gameObject.SetActive(true);}
			}
			if (!isFall && hero.position.z - transform.position.z > 10) {Destroy(gameObject);}
				
			if (!isShadowStarted) {
				if (transform.position.z - hero.position.z < 2.0f *distance) {
					isShadowStarted = true;	startShadowTime = Time.time; }
			}
		}
		
		if (isShadowStarted) {
			// At CharSpeed 20 the shadow reaches full size one second after it starts.
			shadow.localScale =  Mathf.Lerp(0.1f, meteorite1x ? endScale1x : endScale2x  , Character.CharSpeed/20f * (Time.time - startShadowTime)) * Vector3.one;
		}
	}
}
