/*
 * Declares an empty class deriving from MonoBehaviourGUI, adding no members.
 */
using UnityEngine;
using Prime31;


public class StoreKitGManager : MonoBehaviourGUI
{
}
