/*
 * Holds one portrait atlas per planet, filled from the two inspector fields. Init runs lazily, so
 * GetAnimalsPortraitsAtlas works even when called before Start.
 */
using UnityEngine;

public class Planets : MonoBehaviour {
	private UIAtlas[] portraits;
	public UIAtlas portraits1, portraits2;
	private Transform[] planetIcon;
	public Transform planet0, planet1;
	private bool init;

	// Use this for initialization
	private void Start () {
		if(!init) {
			Init();
		}
	}

	private void Init() {
		// Arrays are sized by Settings.planetCount but only indices 0 and 1 are filled, so a count
		// below 2 throws and higher indices stay null.
		portraits = new UIAtlas[Settings.planetCount];
		planetIcon = new Transform[Settings.planetCount];

		planetIcon[0] = planet0;
		planetIcon[1] = planet1;

		LoadLocalAssets();

		init = true;

	}

	public UIAtlas GetAnimalsPortraitsAtlas(int number) {
		if(!init) Init();
		return portraits[number];
	}

	public Transform[] GetPlanetIcon(string number) {
		return null;
	}

	private void LoadAssetsFromBundle(AssetBundle bundle, int number) {
		portraits[number] = bundle.Load("CreaturePortraits") as UIAtlas;
		planetIcon[number] = bundle.Load("PlanetIcon") as Transform;
	}

	private void LoadLocalAssets() {
		portraits[0] = portraits1;
		portraits[1] = portraits2;
	}
}
