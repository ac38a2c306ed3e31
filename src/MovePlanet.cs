/*
 * Spins its object steadily about the world up axis, scaled by frame time.
 */
using UnityEngine;

public class MovePlanet : MonoBehaviour{
    float rotateSpeed = 1f;
    void Update () {
        transform.RotateAround(Vector3.up, rotateSpeed * Time.deltaTime);
    }
}
