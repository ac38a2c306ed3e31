/*
 * Pulls its object toward a point half a unit above the object named Animal once it is less than
 * 20 units ahead, while magneted is set or after a pull has begun.
 */
using UnityEngine;

public class MagnetedFly : MonoBehaviour {
	Transform hero;
	Vector3 startPosition;
	bool start = false;
	float startTime = -1;
	
	void Start () {
		hero = GameObject.Find("Animal").transform;
	}
	
	void Update () {
		if (start || Settings.magneted) {
			if (transform.position.z - hero.position.z < 20) {
				if (startTime < 0) {
					startTime = Time.time;
					startPosition = transform.position;
					start = true;
				}
				// The factor 2*(elapsed) reaches 1 after half a second; Lerp clamps it there, so
				// the object then follows the hero exactly.
				transform.position = Vector3.Lerp(startPosition, new Vector3(hero.position.x,hero.position.y + 0.5f,hero.position.z), 2*(Time.time - startTime));
			}
		}
	}

	/// <summary>
	/// Resetting lets a re-enabled object start a fresh pull.
	/// </summary>
	void OnDisable() {
		start = false;
		startTime = -1;
	}
}
