/*
 * When leaving all camera views, reports a quest event unless named GoldQuest, then destroys its
 * parent object.
 */
using System;
using UnityEngine;

public class Bonus : MonoBehaviour
{
	private void OnBecameInvisible()
	{
		if (this.name != "GoldQuest")
		{
			Quests.QEvent("diff skipbonusinrow", 1);
		}
		UnityEngine.Object.Destroy(this.transform.parent.gameObject);
	}
}
