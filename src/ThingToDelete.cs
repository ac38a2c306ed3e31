/*
 * Passes its object to UtilsCR.DestroyThing with false once no camera renders it.
 */
using UnityEngine;

public class ThingToDelete : MonoBehaviour {
	private void OnBecameInvisible() {
		UtilsCR.DestroyThing(gameObject, false);
	}
}
