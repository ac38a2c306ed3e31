/*
 * Inspector-filled array of creature prefabs, read from a bundle-loaded container object.
 */
using UnityEngine;

public class AssetContainerCreatures : MonoBehaviour
{
	public GameObject[] Creatures;
}
