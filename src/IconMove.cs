/*
 * Moves an icon on request. Left runs at 3 units per second until local x reaches 300. Up rises
 * until local y is 100 above where MoveUp was called. Right moves until 150 past its start, then
 * destroys the icon.
 */
using UnityEngine;

public class IconMove : MonoBehaviour {
	private bool moveLeft, moveUp, moveRight;
	private float startX, startY;

	private void Update () {
		if(moveLeft) {
			transform.Translate(-3 * Time.deltaTime, 0, 0);
			// Stops at or below 301 and snaps x to exactly 300.
			if(transform.localPosition.x <= 301) {
				moveLeft = false;
				transform.localPosition = new Vector3(300, transform.localPosition.y, transform.localPosition.z);
			}
		} else if(moveRight) {
			transform.Translate(3 * Time.deltaTime, 0, 0);
			if(transform.localPosition.x - startX >= 150) {
				Destroy(gameObject);
			}
		}

		if(moveUp) {
			transform.Translate(0, 2 * Time.deltaTime, 0);
			if(transform.localPosition.y - startY >= 100) {
				moveUp = false;
			}
		}
	}

	public void MoveLeft() {
		moveLeft = true;
	}

	public void MoveUp() {
		moveUp = true;
		startY = transform.localPosition.y;
	}

	public void MoveRight() {
		moveRight = true;
		startX = transform.localPosition.x;
	}
}
