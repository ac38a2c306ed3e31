/*
 * Serves per-planet animal data and stores which animals are unlocked. Names, descriptions and
 * values exist only for planet 0; planet 1 shares the default branch, so other planet numbers get
 * null, -1, 0 or an empty string. Unlock flags sit in PlayerPrefs under keys built from the planet
 * and animal numbers, and the wrappers read the current run or collect selection from Settings.
 */
using System.Collections.Generic;
using UnityEngine;

public static class PlanetSettings
{
	private static Dictionary<string,int> AnimalNumberForPlanets;

	public static string[] animals0 =
	{ 
		"Gorilla",
		"Tiger",
		"Turtle",
		"Panda",
		"Bunny",
		"Robot"
	};
	




    /// <summary>
    /// Indexed like animals0, so animals0[4] "Bunny" pairs with the free-continue text.
    /// </summary>
    public static string[] animalDescriptions =
   {
     "Run slow.",
     "x2 coins collected with Magnet.",
     "+500 coins for collecting Box.",
     "+25% Bonus time.",
     "Can continue run 1 time for FREE.",
     "Get more coins and Bonus."
};
	public static int planetsCount=1;


public static string[] GetAnimalNames(int planetNumber)
{
	switch (planetNumber)
	{

		case 0:
			return animals0;
		case 1:

			
		default:
			return null;
  }
}

/// <summary>
/// The -1 for other planets makes the unlock scans below run zero times and return -1.
/// </summary>
public static int GetAnimalCount(int planetNumber)
{
	switch (planetNumber)
	{

		case 0:
			return animals0.Length;
		case 1:
			
			
		default:
			return -1;
		}
	}

public static string GetAnimalName(int planetNumber,int animalNumber)
{
	return GetAnimalNames(planetNumber)[animalNumber];
}

public static string GetSelectedAnimalName()
{
	return GetAnimalName(Settings.planetAnimalSelected,Settings.animalSelected); 
}

public static string GetCollectingAnimalName()
{
	return GetAnimalName(Settings.planetSelected,Settings.animalToCollect); 
}
/// <summary>
/// The first two characters give the planet and the rest the animal: "0003" parses to 0 and 3,
/// giving "Panda".
/// </summary>
public static string GetAnimalNameByAnimalString(string animalString)
{
	return GetAnimalName(int.Parse(animalString.Remove(2)),int.Parse(animalString.Substring(2)));
}

/// <summary>
/// Picks a table by returnType, then indexes it by animalNumber, e.g. (0, 2, "animal price") gives
/// 100; "planet price" and "maxdistance" ignore animalNumber, and an unknown returnType or any
/// planet but 0 yields 0.
/// </summary>
public static int GetValue(int planetNumber,int animalNumber,string returnType)
{
	switch (planetNumber)
	{

		case 0:
			switch(returnType)
			{
			case "distance":
				return new int[] {1000,5000,15000,25000,50000,100000}[animalNumber];
			case "animal price":
				return new int[] {10,30,100,250,500,1000}[animalNumber];
			case "animal award crystals":
				return new int[] {0,5,7,10,15,25}[animalNumber];
			case "animal award coins":
				return new int[] {0,0,0,0,0,0}[animalNumber];
			case "planet price":
					return 1000;
			case "maxdistance":
					return 50000;
			}
			break;
		case 1:

		return 0; 
		}

		return 0;
	}
	
public static string GetAnimalDescription(int planetNumber,int animalNumber)
{

	switch (planetNumber)
	{

		case 0:
			return animalDescriptions[animalNumber];
		case 1:
			return string.Empty;
		}

	return string.Empty;
}


	
/// <summary>
/// Returns -1 when animalToCollect is -1, which SetAnimalUnlock stores once the planet has no
/// locked animal left.
/// </summary>
public static int GetValueCollect(string returnType)
{
	if(Settings.animalToCollect!=-1)
		return GetValue(Settings.planetSelected,Settings.animalToCollect,returnType);
	else return -1;
}
	

	
	
	public static int GetValueRun(string returnType)
	{
		return GetValue(Settings.planetAnimalSelected,Settings.animalSelected,returnType);
	}
	
	
	private static int GetNumberOfAnimal(int planetNumber,string creatureName)
	{
		string[] animalNames=GetAnimalNames(planetNumber);
		for(int i=0;i<animalNames.Length;i++)
			if(animalNames[i]==creatureName)
				return i;
		return -1;
	}
	

	
	/// <summary>
	/// Keys look like "IsAnimal0003Unlocked" for planet 0, animal 3; a missing key reads as 0, so
	/// this needs a stored 1.
	/// </summary>
	public static int GetFirstUnlockedAnimal(int planetNumber)
	{
		int n=GetAnimalCount(planetNumber);
		for(int i=0;i<n;i++)
			if(PlayerPrefs.GetInt("IsAnimal0"+planetNumber+"0"+i+"Unlocked",0)==1)
				return i;
		
		return -1;
	}
	
	

	
	public static string GetFirstLockedAnimalNameOnAllPlanets()
	{
		int temp;
		
		for(int i=0;i<planetsCount;i++)
		{
			temp=GetFirstLockedAnimal(i);
			if(temp!=-1)
				return GetAnimalName(i,temp);
		}
		
		return string.Empty;
	}
	
	public static int[] GetFirstLockedAnimalOnAllPlanets()
	{
		int temp;
		
		for(int i=0;i<planetsCount;i++)
		{
			temp=GetFirstLockedAnimal(i);
			if(temp!=-1)
				return new int[] {i,temp};
		}
		
		return new int[] {-1,-1};
	}
	
	public static int GetFirstLockedAnimal(int planetNumber)
	{
		int n=GetAnimalCount(planetNumber);
		for(int i=0;i<n;i++)
			if(PlayerPrefs.GetInt("IsAnimal0"+planetNumber+"0"+i+"Unlocked",0)==0)
				return i;
		
		return -1;
	}
	
	
	/// <summary>
	/// Any non-zero value counts here, while the first-unlocked and first-locked scans test for
	/// exactly 1 and 0.
	/// </summary>
	public static bool GetAnimalUnlock(int planetNumber,int number)
	{
		return PlayerPrefs.GetInt ("IsAnimal0"+planetNumber+"0" + number + "Unlocked", 0) != 0;
	}

	/// <summary>
	/// The flag is stored before GetFirstLockedAnimal runs so the next collect target skips the
	/// animal just unlocked; -1 is saved when none remain.
	/// </summary>
	public static void SetAnimalUnlock(int planetNumber,int animalNumber)
	{
		GameCenterManagerCR.Instance.ReportAchievement ("Unlock_Animal0"+planetNumber+"0" + animalNumber, 100);
		PlayerPrefs.SetInt ("IsAnimal0"+planetNumber+"0" + animalNumber + "Unlocked", 1);
		Achievements.AEvent("unlock animal" + Settings.GetAnimalStringNumber(planetNumber,animalNumber), 103, 1);
		
		Settings.animalUnlocked = animalNumber;
		
		Settings.animalToCollect = GetFirstLockedAnimal(planetNumber);
		PlayerPrefs.SetInt("AnimalToCollect", Settings.animalToCollect);
		
		Settings.IncreaseTotalRecordsProgress("OpenedAnimals",1);
		
		Quests.CompleteAnimalQuest(planetNumber,animalNumber);
		
	}
	
	public static void SetAnimalUnlock()
	{
		SetAnimalUnlock(Settings.planetSelected,Settings.animalToCollect);
	}
}
