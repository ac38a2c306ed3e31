/*
 * Shows one achievement in a list: Fill sets the description and uses the progress fraction as the
 * icon's fill, graying the icon until it is done. Whichever of Start or Fill runs first does the
 * setup.
 */
using UnityEngine;

public class AchievementButton : MonoBehaviour {
	UILabel descriptionLabel;
	UISprite iconSprite;
	bool init = false;
	
	Color32 colorNotCompleted = new Color32(110, 110, 110, 255);
	
	// Use this for initialization
	void Start () {
		if(!init){
			Initialize();
		}
	}
	
	void Initialize(){
		descriptionLabel = transform.FindChild("DescriptionLabel").GetComponent<UILabel>();
		iconSprite = transform.FindChild("IconImage").GetComponent<UISprite>();
		iconSprite.color = colorNotCompleted;
		init = true;
	}
	
	public void Fill(string description, float progress){
		if(!init){
			Initialize();
		}
		descriptionLabel.text = description;
		iconSprite.fillAmount = progress;
		// Only an exact 1 turns the icon white; a value just under 1 stays gray.
		if(progress == 1f){
			iconSprite.color = Color.white;
		}
	}
}
