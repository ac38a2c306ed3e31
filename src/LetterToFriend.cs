using UnityEngine;

/// <summary>
/// Opens the mail composer through the Etcetera manager.
/// </summary>
public class LetterToFriend : MonoBehaviour {
	private void OnClick() {
		EtceteraMyManager.Instance.ShowMail();
	}
}
