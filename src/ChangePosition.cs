/*
 * Each frame, this pins the object's local y and/or z to inspector values when their flags are
 * set. ResetPosition clears both flags, so the object can move freely.
 */
using UnityEngine;

public class ChangePosition : MonoBehaviour
{
	[SerializeField]
	private float posY;

	[SerializeField]
	private float posZ;

	[SerializeField]
	private bool changeY;

	[SerializeField]
	private bool changeZ;

	private void Update()
	{
		if (this.changeY || this.changeZ)
		{
			base.transform.localPosition = new Vector3(base.transform.localPosition.x, (!this.changeY) ? base.transform.localPosition.y : this.posY, (!this.changeZ) ? base.transform.localPosition.z : this.posZ);
		}
	}

	public void ResetPosition()
	{
		this.changeY = false;
		this.changeZ = false;
	}
}
