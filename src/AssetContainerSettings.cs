/*
 * Holds inspector-filled prefab arrays of tiles and things, each split into a high group, three
 * middle groups and a low group.
 */
using UnityEngine;

public class AssetContainerSettings : MonoBehaviour
{
	public GameObject[] TilesHigh;

	public GameObject[] TilesMiddle1;

	public GameObject[] TilesMiddle2;

	public GameObject[] TilesMiddle3;

	public GameObject[] TilesLow;

	public GameObject[] ThingsHigh;

	public GameObject[] ThingsMiddle1;

	public GameObject[] ThingsMiddle2;

	public GameObject[] ThingsMiddle3;

	public GameObject[] ThingsLow;
}
