/*
 * Reads touch input from Unity's Input and always looks at the last touch in the list, at index
 * touchCount - 1. GetDown and GetUp return the current touch count when that touch has just begun,
 * ended or been cancelled, and 0 otherwise, so callers can treat any nonzero result as true. The
 * two coordinate getters index that same touch, so they need at least one active touch.
 */
using UnityEngine;

public static class AInput
{
    public static int GetPressed()
    {
        return Input.touchCount;
    }

    public static int GetDown()
    {
        if (Input.touchCount > 0)
            if (Input.GetTouch(Input.touchCount - 1).phase == TouchPhase.Began)
                return Input.touchCount;
        return 0;
    }

    public static int GetUp()
    {
        if (Input.touchCount > 0)
            if ((Input.GetTouch(Input.touchCount - 1).phase == TouchPhase.Ended) || (Input.GetTouch(Input.touchCount - 1).phase == TouchPhase.Canceled))
                return Input.touchCount;
        return 0;
    }

    public static Vector3 GetCoordinates()
    {
        // The screen position is passed with z = 0, so the world point lies at the main camera's
        // near-plane depth rather than a chosen distance.
        return Camera.main.ScreenToWorldPoint(new Vector3(Input.GetTouch(Input.touchCount - 1).position.x, Input.GetTouch(Input.touchCount - 1).position.y, 0));
    }

    public static Vector3 Get2DCoordinates()
    {
        return new Vector3(Input.GetTouch(Input.touchCount - 1).position.x, Input.GetTouch(Input.touchCount - 1).position.y, 0);
    }
}
