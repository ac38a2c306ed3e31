/*
 * Each click toggles a widget between its own place and an enlarged 6× view at PlaceForScreenshot.
 * The Lerp factor is 5 times the elapsed time, so the move ends after 0.2 s, yet scale stays set
 * for 1 s and clicks during that second are ignored.
 */
using UnityEngine;

public class Fullscreen : MonoBehaviour {
	private Vector3 startCoord, startScale;
	private float startTime;
	private Vector3 endScale = new Vector3(6f, 6f, 1f);
	private float scaleSpeed = 5;
	private bool scale, toBig;
	private UISlicedSprite back;
	private Transform placeForScreen;

	// Use this for initialization
	private void Start () {
		back = transform.GetChild(0).GetComponent<UISlicedSprite>();
		placeForScreen = transform.parent.parent.parent.FindChild("PlaceForScreenshot");
	}

	private void Update () {
		if(scale) {
			Vector3 source;
			if(toBig) {
				source = Vector3.Lerp(startCoord, placeForScreen.position, scaleSpeed * (Time.time - startTime));
				transform.position = source;
				transform.localScale = Vector3.Lerp(startScale, endScale, scaleSpeed * (Time.time - startTime));
			} else {
				source = Vector3.Lerp(placeForScreen.position, startCoord, scaleSpeed * (Time.time - startTime));
				transform.position = source;
				transform.localScale = Vector3.Lerp(endScale, startScale, scaleSpeed * (Time.time - startTime));
			}
		}
	}

	private void OnClick() {
		if(!scale) {
			toBig = !toBig;
			if(toBig) {
				startCoord = transform.position;
				startScale = transform.localScale;
				// The background is raised one depth while enlarged and lowered back in
				// StopScaling only after shrinking.
				back.depth++;
			}
			startTime = Time.time;
			scale = true;
			Invoke("StopScaling", 1f);
		}
	}

	private void StopScaling() {
		scale = false;
		if(!toBig) back.depth--;
	}
}
