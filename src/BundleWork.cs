/*
 * Serves per-planet animal prefabs, tile groups, falling obstacles and an end tile from
 * inspector-assigned arrays, and loads asset bundles from the Bundle folder under the data path.
 * Initialize wraps the five tile arrays and the two obstacle arrays into lists and registers every
 * tile with the Breed singleton under its name. Each getter runs Initialize first if it has not
 * yet run, so they work even when called before this component's Start. Only planet 0 has animals
 * and tiles; other numbers give null. ClearBreedLocations clears, by tile name, the same Breed
 * entries that Initialize created.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class BundleWork : MonoBehaviour
{
	[SerializeField]
	private GameObject[] animals1;

	[SerializeField]
	private Transform[] tiles0101;

	[SerializeField]
	private Transform[] tiles0102;

	[SerializeField]
	private Transform[] tiles0103;

	[SerializeField]
	private Transform[] tiles0104;

	[SerializeField]
	private Transform[] tiles0105;

	[SerializeField]
	private Transform[] fallingObstacles1x01;

	[SerializeField]
	private Transform[] fallingObstacles2x01;

	[SerializeField]
	private Transform endTile0105;

	/// <summary>
	/// Holds tile arrays 0101 to 0105 in that order, so list index 0 is tiles0101.
	/// </summary>
	private List<Transform[]> locations0;

	/// <summary>
	/// Indexed by planet number and holding only the planet-0 array, so any other planet number
	/// throws ArgumentOutOfRangeException in GetFallingObstacles.
	/// </summary>
	private List<Transform[]> fallingObstacles1x;

	private List<Transform[]> fallingObstacles2x;

	/// <summary>
	/// Guards the lazy Initialize calls; Initialize itself does not check it, so calling it
	/// directly again rebuilds the lists and calls Breed Create for every tile again.
	/// </summary>
	private bool init;

	/// <summary>
	/// Written only by TestAndroidBundle, with the name of the bundle's main asset.
	/// </summary>
	private string label = "none";

	private void Start()
	{
		if (!this.init)
		{
			this.Initialize();
		}
	}

	public void Initialize()
	{
		this.locations0 = new List<Transform[]>();
		this.locations0.Add(this.tiles0101);
		this.locations0.Add(this.tiles0102);
		this.locations0.Add(this.tiles0103);
		this.locations0.Add(this.tiles0104);
		this.locations0.Add(this.tiles0105);
		this.fallingObstacles1x = new List<Transform[]>();
		this.fallingObstacles1x.Add(this.fallingObstacles1x01);
		this.fallingObstacles2x = new List<Transform[]>();
		this.fallingObstacles2x.Add(this.fallingObstacles2x01);
		foreach (Transform tile in this.tiles0101)
		{
			Breed.Instance().Create(tile.name, tile.gameObject);
		}
		foreach (Transform tile in this.tiles0102)
		{
			Breed.Instance().Create(tile.name, tile.gameObject);
		}
		foreach (Transform tile in this.tiles0103)
		{
			Breed.Instance().Create(tile.name, tile.gameObject);
		}
		foreach (Transform tile in this.tiles0104)
		{
			Breed.Instance().Create(tile.name, tile.gameObject);
		}
		foreach (Transform tile in this.tiles0105)
		{
			Breed.Instance().Create(tile.name, tile.gameObject);
		}
		this.init = true;
	}

	/// <summary>
	/// The bundles lie in the Bundle folder under the project's data path; planet 2 gives
	/// .../Bundle/2.unity3d. The cache version is fixed at 9, so a bundle rebuilt under the same URL
	/// keeps coming from the cache until this number changes.
	/// </summary>
	public AssetBundle LoadBundle(int planetNumber)
	{
		string folder = "file://" + Application.dataPath + "/Bundle/";
		string url = folder + planetNumber.ToString() + ".unity3d";
		WWW www = WWW.LoadFromCacheOrDownload(url, 9);
		// Spins until the request finishes, so the caller gets a loaded bundle but the frame is
		// held up until then.
		while (!www.isDone) { }
		return www.assetBundle;
	}

	/// <summary>
	/// Works like LoadBundle but takes a name: "myAssetBundle1" gives
	/// .../Bundle/myAssetBundle1.unity3d, with the same fixed cache version 9.
	/// </summary>
	public AssetBundle LoadBundleStr(string planetName)
	{
		string folder = "file://" + Application.dataPath + "/Bundle/";
		string url = folder + planetName + ".unity3d";
		WWW www = WWW.LoadFromCacheOrDownload(url, 9);
		while (!www.isDone) { }
		return www.assetBundle;
	}

	/// <summary>
	/// Returns the inspector array itself, not a copy, so a caller that writes into it changes what
	/// later calls see.
	/// </summary>
	public GameObject[] GetAnimals(int planetNumber)
	{
		if (!this.init)
		{
			this.Initialize();
		}
		if (planetNumber == 0)
		{
			return this.animals1;
		}
		return null;
	}

	/// <summary>
	/// For any planet other than 0, GetAnimals returns null and indexing it throws
	/// NullReferenceException.
	/// </summary>
	public GameObject GetAnimal(int planetNumber, int animalNumber)
	{
		return this.GetAnimals(planetNumber)[animalNumber];
	}

	public List<Transform[]> GetTiles(int planetNumber)
	{
		if (!this.init)
		{
			this.Initialize();
		}
		if (planetNumber == 0)
		{
			return this.locations0;
		}
		return null;
	}

	/// <summary>
	/// A roads value of 1 picks the single-road set; any other value, such as 0 or 3, picks the
	/// two-road set.
	/// </summary>
	public Transform[] GetFallingObstacles(int planetNumber, int roads)
	{
		if (!this.init)
		{
			this.Initialize();
		}
		if (roads == 1)
		{
			return this.fallingObstacles1x[planetNumber];
		}
		return this.fallingObstacles2x[planetNumber];
	}

	public Transform GetEndTile()
	{
		if (!this.init)
		{
			this.Initialize();
		}
		return this.endTile0105;
	}

	public void TestBundle1()
	{
		AssetBundle assetBundle = this.LoadBundleStr("myAssetBundle1");
		// Loads the object named AssetContainer and instantiates its third creature prefab at the
		// origin, so the bundle's Creatures array needs at least three entries.
		AssetBundleRequest assetBundleRequest = assetBundle.LoadAsync("AssetContainer", typeof(GameObject));
		GameObject gameObject = assetBundleRequest.asset as GameObject;
		GameObject gameObject2 = gameObject.GetComponent<AssetContainerCreatures>().Creatures[2];
		UnityEngine.Object.Instantiate(gameObject2, Vector3.zero, Quaternion.identity);
	}

	public void ClearBreedLocations()
	{
		foreach (Transform tile in this.tiles0101)
		{
			Breed.Instance().Get(tile.name).Clear();
		}
		foreach (Transform tile in this.tiles0102)
		{
			Breed.Instance().Get(tile.name).Clear();
		}
		foreach (Transform tile in this.tiles0103)
		{
			Breed.Instance().Get(tile.name).Clear();
		}
		foreach (Transform tile in this.tiles0104)
		{
			Breed.Instance().Get(tile.name).Clear();
		}
		foreach (Transform tile in this.tiles0105)
		{
			Breed.Instance().Get(tile.name).Clear();
		}
	}

	public void TestAndroidBundle()
	{
		// Loads from Resources rather than the Bundle folder, and the cast uses as, so an asset
		// that is not a bundle gives null and the next line throws.
		AssetBundle assetBundle = Resources.Load("Bundle.unity3d") as AssetBundle;
		this.label = assetBundle.mainAsset.name;
	}
}
