/*
 * Once StartText sets the label text, Update grows the label's scale by 1 per second from 1 to 20,
 * which takes about 19 s. After that it drifts the label right while fading its alpha.
 */
using UnityEngine;

public class FadeOutText : MonoBehaviour {
	private bool isOn;
	private int phase;
	private UILabel lab;
	private float endScale = 20;
	private float currentScale = 1;

	private void Start () {
		lab = transform.GetComponent<UILabel>();
	}

	private void Update () {
		if(isOn) {
			switch(phase) {
				case 0: {
					transform.localScale = new Vector3(currentScale, currentScale, 1);
					currentScale += Time.deltaTime;
					if(currentScale >= endScale) phase = 2;
					break;
				}
				case 1: {
					break;
				}
				case 2: {
					transform.Translate(Time.deltaTime, 0, 0);
					lab.alpha -= Time.deltaTime;
					break;
				}
			}
		}
	}

	private void StartText(bool dist, float val) {
		isOn = true;
		// E.g. dist true and val 500 give "You need to run 500m".
		lab.text = "You need to " + (dist ? "run " + val + "m" : "collect " + val + "coins");
	}
}
