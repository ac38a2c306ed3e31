/*
 * Removes its object through UtilsCR once no camera renders it any longer.
 */
using UnityEngine;

public class LocDelete : MonoBehaviour {

    void OnBecameInvisible() {
        UtilsCR.DestroyObj(this.gameObject);
    }
}
