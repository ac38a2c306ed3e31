/*
 * Mute button for music or sound, chosen by whether the object is named ButtonMusic and paired
 * with the matching sibling slider. Clicking either zeroes the slider and remembers its value, or
 * restores that value (0.5 if none). Slider changes go to Settings and to the camera, or to the
 * character and Ufo, and flip the mute sprite when the volume crosses zero.
 */
using UnityEngine;

public class Sounds : MonoBehaviour {
	private bool music;
	private bool mute;
	private GameObject muteSprite;
	private float prevValue;
	private Character charScript;
	private UISlider slider;
	private bool NoOnSliderChange;

	// Use this for initialization
	private void Start () {
		music = gameObject.name == "ButtonMusic";
		slider = transform.parent.FindChild(music ? "SliderMusic" : "SliderSound").GetComponent<UISlider>();
		charScript = GameObject.Find("Animal").GetComponent<Character>();
		muteSprite = transform.FindChild("Mute").gameObject;
		if(music ? Settings.volumeMusic == 0 : Settings.volumeSound == 0) {
			mute = true;
		}
		muteSprite.SetActive(mute);
	}

	private void OnClick() {
		if(mute) {
			slider.sliderValue = prevValue != 0 ? prevValue : 0.5f;
			mute = false;
		}
		else {
			prevValue = slider.sliderValue;
			slider.sliderValue = 0;
			mute = true;
		}
		muteSprite.SetActive(mute);
	}

	public void OnSliderChange() {
		if(!NoOnSliderChange) {
			Settings.ChangeVolume(music, slider.sliderValue);
			if(music) {
				Camera.main.GetComponent<CameraS>().ChangeVolume();
			} else {
				charScript.ChangeVolume();
				GameObject.Find("Ufo").GetComponent<Ufo>().ChangeVolume();
			}
			if(music ? Settings.volumeMusic != 0 : Settings.volumeSound != 0) {
				if(mute) {
					mute = false;
					muteSprite.SetActive(false);
				}
			} else if(music ? Settings.volumeMusic == 0 : Settings.volumeSound == 0) {
				if(!mute) {
					mute = true;
					muteSprite.SetActive(true);
				}
			}
		} else {
			NoOnSliderChange = false;
		}
	}

	public void OnEnable() {
		if(!slider) Start();
		if(slider.sliderValue != (music ? Settings.volumeMusic : Settings.volumeSound)) {
			// The flag makes the next OnSliderChange skip, so syncing the slider from Settings on
			// enable is not written back. It is set only when the value differs.
			NoOnSliderChange = true;
			slider.sliderValue = music ? Settings.volumeMusic : Settings.volumeSound;
		}
	}
}
