/*
 * Erases all PlayerPrefs, then reloads Settings from them and deletes the quests.
 */
using UnityEngine;

public class DeletePrefs : MonoBehaviour {

	private void OnClick() {
		PlayerPrefs.DeleteAll();
		Settings.GetValuesFromPrefs();
		Quests.DeleteQuests();
	}
}
