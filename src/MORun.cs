/*
 * Moves its object forward at 1.1 times the character's speed, read once at start, and destroys it
 * after seven seconds.
 */
using UnityEngine;

public class MORun : MonoBehaviour {
	float speed;
	void Start () {
		speed = 1.1f * Character.CharSpeed;
		Invoke ("DestroyAfterTime", 7.0f);
	}
	
	void Update () {
		transform.Translate (0, 0, speed * Time.deltaTime);
	}

	void DestroyAfterTime() {
		Object.Destroy(gameObject);
	}
}
