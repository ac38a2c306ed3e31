using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Serves animals, tile sets and falling obstacles per planet. Every getter runs Initialize first
/// if Start has not yet.
/// </summary>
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

	private List<Transform[]> locations0;

	private List<Transform[]> fallingObstacles1x;

	private List<Transform[]> fallingObstacles2x;

	private bool init;

	private string label = "none";

	private void Start()
	{
		if (!this.init)
		{
			this.Initialize();
		}
	}

	/// <summary>
	/// Registers every tile of the five sets with Breed under its object name. ClearBreedLocations
	/// looks them up by these same names.
	/// </summary>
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
		Transform[] array = this.tiles0101;
		for (int i = 0; i < array.Length; i++)
		{
			Transform transform = array[i];
			Breed.Instance().Create(transform.name, transform.gameObject);
		}
		Transform[] array2 = this.tiles0102;
		for (int j = 0; j < array2.Length; j++)
		{
			Transform transform2 = array2[j];
			Breed.Instance().Create(transform2.name, transform2.gameObject);
		}
		Transform[] array3 = this.tiles0103;
		for (int k = 0; k < array3.Length; k++)
		{
			Transform transform3 = array3[k];
			Breed.Instance().Create(transform3.name, transform3.gameObject);
		}
		Transform[] array4 = this.tiles0104;
		for (int l = 0; l < array4.Length; l++)
		{
			Transform transform4 = array4[l];
			Breed.Instance().Create(transform4.name, transform4.gameObject);
		}
		Transform[] array5 = this.tiles0105;
		for (int m = 0; m < array5.Length; m++)
		{
			Transform transform5 = array5[m];
			Breed.Instance().Create(transform5.name, transform5.gameObject);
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
		string str = "file://" + Application.dataPath + "/Bundle/";
		string url = str + planetNumber.ToString() + ".unity3d";
		WWW wWW = WWW.LoadFromCacheOrDownload(url, 9);
		while (!wWW.isDone) { }
		return wWW.assetBundle;
	}

	public AssetBundle LoadBundleStr(string planetName)
	{
		string str = "file://" + Application.dataPath + "/Bundle/";
		string url = str + planetName + ".unity3d";
		WWW wWW = WWW.LoadFromCacheOrDownload(url, 9);
		while (!wWW.isDone) { }
		return wWW.assetBundle;
	}

	/// <summary>
	/// Only planet 0 has animals; any other number returns null.
	/// </summary>
	public GameObject[] GetAnimals(int planetNumber)
	{
		if (!this.init)
		{
			this.Initialize();
		}
		int num = planetNumber;
		if (num == 0)
		{
			return this.animals1;
		}
		return null;
	}

	/// <summary>
	/// Throws for a planet without animals or for an index outside its array.
	/// </summary>
	public GameObject GetAnimal(int planetNumber, int animalNumber)
	{
		return this.GetAnimals(planetNumber)[animalNumber];
	}

	/// <summary>
	/// Only planet 0 has tiles: a list of the five sets in order 0101 to 0105. Other planets get
	/// null.
	/// </summary>
	public List<Transform[]> GetTiles(int planetNumber)
	{
		if (!this.init)
		{
			this.Initialize();
		}
		int num = planetNumber;
		if (num == 0)
		{
			return this.locations0;
		}
		return null;
	}

	/// <summary>
	/// roads equal to 1 selects single-road obstacles; any other value selects the double-road
	/// ones. Each list holds one entry, so only planet 0 is in range.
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

	/// <summary>
	/// The same end tile is returned whatever the planet.
	/// </summary>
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
		AssetBundleRequest assetBundleRequest = assetBundle.LoadAsync("AssetContainer", typeof(GameObject));
		GameObject gameObject = assetBundleRequest.asset as GameObject;
		GameObject gameObject2 = gameObject.GetComponent<AssetContainerCreatures>().Creatures[2];
		UnityEngine.Object.Instantiate(gameObject2, Vector3.zero, Quaternion.identity);
	}

	/// <summary>
	/// Unlike the getters, this does not call Initialize, so the tiles must be registered with
	/// Breed first.
	/// </summary>
	public void ClearBreedLocations()
	{
		Transform[] array = this.tiles0101;
		for (int i = 0; i < array.Length; i++)
		{
			Transform transform = array[i];
			Breed.Instance().Get(transform.name).Clear();
		}
		Transform[] array2 = this.tiles0102;
		for (int j = 0; j < array2.Length; j++)
		{
			Transform transform2 = array2[j];
			Breed.Instance().Get(transform2.name).Clear();
		}
		Transform[] array3 = this.tiles0103;
		for (int k = 0; k < array3.Length; k++)
		{
			Transform transform3 = array3[k];
			Breed.Instance().Get(transform3.name).Clear();
		}
		Transform[] array4 = this.tiles0104;
		for (int l = 0; l < array4.Length; l++)
		{
			Transform transform4 = array4[l];
			Breed.Instance().Get(transform4.name).Clear();
		}
		Transform[] array5 = this.tiles0105;
		for (int m = 0; m < array5.Length; m++)
		{
			Transform transform5 = array5[m];
			Breed.Instance().Get(transform5.name).Clear();
		}
	}

	public void TestAndroidBundle()
	{
		AssetBundle assetBundle = Resources.Load("Bundle.unity3d") as AssetBundle;
		this.label = assetBundle.mainAsset.name;
	}
}
