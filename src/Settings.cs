/*
 * Holds global game state as statics. Values mirrored from PlayerPrefs are changed and saved
 * together, and fixed tables are exposed as properties that build a new array on every read. Most
 * mutators save at once and then notify Quests, Achievements, NewMenu or GameCenterManagerCR.
 * GetValuesFromPrefs must run before anything indexes BonusLevels or ItemAmounts, because those
 * arrays stay null until it allocates them. Each bonus table is indexed by that bonus's current
 * level in BonusLevels, in the order Magnet, BigCoin, Jetpack, Shield, MultCoins.
 */
using UnityEngine;

public static class Settings
{
    public static string animalName = string.Empty;
    public static bool orientation;
    public static bool pause;
    public static bool achOn = true;
    public static bool questOn = true;

    public static float volumeSound;
    public static float volumeMusic;

    public static int animalUnlocked;
    public static int type;
    public static int coins;
    public static int coinsRun;
    public static int pointsMax;
    public static int pointsRun;
    public static int distanceRun;
    public static int maxCoins;
    public static int favoriteAnimalRuns;
    public static int crystals;

    public static int particlesJetpack;
    public static int particlesMagnet;
    public static int particlesShield;

    public static bool UnlockedNewAnimal = false;
    public static bool FailedLevel = false;
    public static bool runStarted = false;

    public static int planetAnimalSelected = 0;
    public static int animalSelected = 0;
    public static int planetSelected = 0;
    public static int animalToCollect = 1;

    /// <summary>
    /// Through IsSpecialAbility(0, 0), this is 12 only while the animal at planet 0, index 0 is the
    /// selected one, and 17 for every other animal.
    /// </summary>
    public static float startSpeed { get { return IsSpecialAbility(0, 0) ? 12 : 17; } }
    /// <summary>
    /// One count per ItemNames entry, in the same order: BigStart, MegaStart, Box.
    /// </summary>
    public static int[] ItemAmounts;
    /// <summary>
    /// Each getter like this builds a fresh array on every read, so writing into a returned array
    /// changes nothing stored.
    /// </summary>
    public static string[] ItemNames { get { return new string[] {"BigStart", "MegaStart", "Box"}; } }
    public static string[] ItemDescriptions { get { return new string[] {"For big start", " For mega start", "Surprise"}; } }
    public static int[] ItemPrices { get { return new int[] { 1000, 5000, 500 }; } }
    /// <summary>
    /// Holds only the BigStart value; GetItemValue works out the MegaStart value from
    /// PlanetSettings instead.
    /// </summary>
    public static int[] ItemValues { get { return new int[] { 2500 }; } }
    public static bool magneted = false,
                        jetpacked = false;
    public static int headstart = 0;
    public static float headstartDist = 0;

    public static bool needToShowStudy = true;
    public static float distanceToStopShowStudy = 1000;

    /// <summary>
    /// Used as the default when the "GoldQuest" key is absent, so a fresh save starts with 5
    /// crystals.
    /// </summary>
    public static int startAmountOfCrystals = 5;
    public static bool boxOpened = false;

    public static int questCompleted = 0;


    public static int planetCount = 2;
    public static int numberOfRings = 5;
    public static bool ringSuccess = true;

    public static int distanceMeteoriteAfter = 2000; // после какого расстояния начнут появляться метеориты
    public static int changeLocationMinDistance = 400; // минимальное расстояние, после которого можно сменить локацию. Действует со второго раза смены
    public static int changeFirstLocationDistance = 400; // минимальное расстояние до первой смены локации
    public static int amountOfRiverSceneries = 18;

    public static int ItemStartDuration = 4;

    /// <summary>
    /// Four ascending values ending at 1f, one for each of the four names in Bonuses.
    /// </summary>
    public static float[] ChancesBonuses { get { return new float[] { 0.34f, 0.70f, 0.91f, 1f }; } }
    public static float Chance3RoadsCoins = 0.3f;
    public static string[] Bonuses { get { return new string[] { "Magnet", "BigCoin", "Jetpack", "Shield" }; } }
    public static string[] BonusesForUpgrade { get { return new string[] { "Magnet", "BigCoin", "Jetpack", "Shield", "MultCoins" }; } }

    /// <summary>
    /// Sixteen ascending values, ending at exactly 1.
    /// </summary>
    public static float[] ChancesFromBox { get { return new float[] { 0.21f, 0.413f, 0.553f, 0.658f, 0.686f, 0.700f, 0.775f, 0.8905f, 0.9505f, 0.9775f, 0.982f, 0.991f, 0.9955f, 0.99802f, 0.99946f, 1 }; } }
    /// <summary>
    /// One level per BonusesForUpgrade entry, used as the index into the matching Bonus*,
    /// DescriptionUpgrade* and UpgradePrices* arrays.
    /// </summary>
    public static int[] BonusLevels;
    /// <summary>
    /// Six entries, for levels 0 to 5; for example, Magnet at level 2 gives 15 before any ability
    /// scaling.
    /// </summary>
    public static int[] BonusMagnet { get { return new int[] { 5, 10, 15, 20, 25, 30 }; } }
    public static int[] BonusBigCoin { get { return new int[] { 25, 100, 175, 250, 325, 400 }; } }
    public static int[] BonusJetpack { get { return new int[] { 5, 10, 15, 20, 25, 30 }; } }
    public static int[] BonusShield { get { return new int[] { 5, 10, 15, 20, 25, 30 }; } }
    /// <summary>
    /// Falls as the level rises, and reaching the last index (5) sets isCoins3xUnlocked.
    /// </summary>
    public static int[] BonusMultCoins { get { return new int[] { 3000, 2500, 2000, 1500, 1000, 500 }; } }

    public static string[] DescriptionUpgradeMagnet { get { return new string[] { "Coin Magnet lasts longer", "Coin Magnet lasts longer", "Coin Magnet lasts longer", "Coin Magnet lasts longer", "Coin Magnet lasts longer", "Coin Magnet lasts longer" }; } }
    public static string[] DescriptionUpgradeBigCoin { get { return new string[] { "You will receive 100 coins", "You will receive 175 coins", "You will receive 250 coins", "You will receive 325 coins", "You will receive 400 coins" }; } }
    public static string[] DescriptionUpgradeJetpack { get { return new string[] { "Jetpack lasts longer", "Jetpack lasts longer", "Jetpack lasts longer", "Jetpack lasts longer", "Jetpack lasts longer" }; } }
    public static string[] DescriptionUpgradeShield { get { return new string[] { "Shield lasts longer", "Shield lasts longer", "Shield lasts longer", "Shield lasts longer", "Shield lasts longer" }; } }
    public static string[] DescriptionUpgradeMultCoins { get { return new string[] { "MultCoins appear earlier", "MultCoins appear earlier", "MultCoins appear earlier", "MultCoins appear earlier", "MultCoins appear earlier", "MultCoins appear earlier" }; } }

    /// <summary>
    /// GetUpgradePrice reads the entry at the bonus's current level, so a bonus at level 2 costs
    /// 25000.
    /// </summary>
    public static int[] UpgradePricesMagnet { get { return new int[] { 1000, 10000, 25000, 50000, 100000 }; } }
    public static int[] UpgradePricesBigCoin { get { return new int[] { 1000, 10000, 25000, 50000, 100000 }; } }
    public static int[] UpgradePricesJetpack { get { return new int[] { 1000, 10000, 25000, 50000, 100000 }; } }
    public static int[] UpgradePricesShield { get { return new int[] { 1000, 10000, 25000, 50000, 100000 }; } }
    public static int[] UpgradePricesMultCoins { get { return new int[] { 1000, 10000, 25000, 50000, 100000 }; } }

    public static bool isCoins3xUnlocked = false;

    public static string RecordsPrefix = "com.garvonex.casualrunner.";
    /// <summary>
    /// CheckForRecord handles indices 0 to 3 of these keys; index 4, FavoriteAnimal, goes to its
    /// default case and is skipped.
    /// </summary>
    public static string[] RecordsNames = new string[] { "MaxRunnedDistance", "MaxCollectedGolds", "MaxScoredPoints", "MaxGolds", "FavoriteAnimal" };
    /// <summary>
    /// IncreaseTotalRecordsProgress hard-codes these positions, so reordering this array changes
    /// which total each name updates; on load, entries 4 and 5 default to 1.
    /// </summary>
    public static string[] RecordsTotalNames = new string[] { "TotalDistance", "TotalGolds", "TotalRuns", "TotalCrystals", "OpenedAnimals", "OpenedPlanets", "TotalBoxes" };
    public static string[] RecordsTexts = new string[] { "Longest Run", "Most Coins", "Highest Score", "Maximum Cash", "Favorite Animal" };
    public static string[] RecordsTotalTexts = new string[] { "Total Distance", "Total Coins", "Total Runs", "Total Crystals", "Animals Opened", "Planets Opened", "Boxes Opened" };
    public static string FavoriteAnimal = string.Empty;
    /// <summary>
    /// Sized from RecordsNames and RecordsTotalNames, since the loaders index both arrays together.
    /// </summary>
    public static int[] Records = new int[RecordsNames.Length];
    public static int[] RecordsTotal = new int[RecordsTotalNames.Length];

    /// <summary>
    /// Paired by index with NewLifeCurrencyUsusal; both arrays have five entries.
    /// </summary>
    public static int[] NewLifePrice = new int[] { 2000, 3000, 4000, 5000, 3 };
    public static string NewLifeText = "You can continue run for";
    public static string NewLifeTextFree = "You have one free ressurrection. Use it?";
    public static bool[] NewLifeCurrencyUsusal = new bool[] { true, true, true, true, false };

    public static float chanceBonusReplacedByCoins = 0.3f;

    public static string FacebookLink = "https://www.facebook.com/examplestudio";
    public static string VkLink = "https://vk.com/examplestudio";
    public static string GarvoNexLink = "http://studio.example/games.html";

    public static string NotEnoughCoins = "You need more coins to buy this. Want go to shop?";
    public static string NotEnoughCrystals = "You need more crystals to buy this. Want go to shop?";
    public static string NotEnoughInRun = "You need more coins to buy this. Go to shop after run.";

    public static bool needUpdateAchievement = true;

    /// <summary>
    /// Loaded by GetLaunchPrefs together with firstLaunch, not by GetValuesFromPrefs.
    /// </summary>
    public static int rateMeState = 0;
    public static int rateMeRunCount = 0;
    public static bool firstLaunch = false;

    //IAP Service
    public static string noNetworkMessage = "Network is not avaliable";
    public static string timedOutMessage = "Request timed out";
    public static string billingNotSupported = "Purchases not supported";
    public static float timeToWaitRespond = 15;

    /// <summary>
    /// Reloads every persisted value into the statics and resets runStarted. Missing keys fall back
    /// to the defaults given in each call.
    /// </summary>
    public static void GetValuesFromPrefs()
    {
        runStarted = false;

        // Written on every load, so the first animal and the first planet read as unlocked even on
        // a fresh install.
        PlayerPrefs.SetInt("IsAnimal0000Unlocked", 1);
        PlayerPrefs.SetInt("IsPlanet0Unlocked", 1);
        coins = PlayerPrefs.GetInt("Gold", 0);
        crystals = PlayerPrefs.GetInt("GoldQuest", startAmountOfCrystals);

        // Both arrays are reallocated on each call, so a reference taken from an earlier call no
        // longer sees later changes.
        ItemAmounts = new int[ItemNames.Length];
        for (int i = 0; i < ItemAmounts.Length; i++)
            ItemAmounts[i] = PlayerPrefs.GetInt(ItemNames[i] + "Amount", 0);
        BonusLevels = new int[BonusesForUpgrade.Length];
        BonusLevels[0] = PlayerPrefs.GetInt("BonusLevelMagnet", 0);
        BonusLevels[1] = PlayerPrefs.GetInt("BonusLevelBigCoin", 0);
        BonusLevels[2] = PlayerPrefs.GetInt("BonusLevelJetpack", 0);
        BonusLevels[3] = PlayerPrefs.GetInt("BonusLevelShield", 0);
        BonusLevels[4] = PlayerPrefs.GetInt("BonusLevelMultCoins", 0);
        // Restores the flag from the saved MultCoins level; nothing here clears it, so it stays
        // true once set during the session.
        if (BonusLevels[4] == BonusMultCoins.Length - 1)
            isCoins3xUnlocked = true;
        planetAnimalSelected = PlayerPrefs.GetInt("PlanetAnimalSelected", 0);
        animalSelected = PlayerPrefs.GetInt("AnimalSelected", 0);
        planetSelected = PlayerPrefs.GetInt("PlanetSelected", 0);
        // GetItemValue branches on -1 in this value.
        animalToCollect = PlanetSettings.GetFirstLockedAnimal(planetSelected);
        volumeMusic = PlayerPrefs.GetFloat("MusicVolume", 1);
        volumeSound = PlayerPrefs.GetFloat("SoundVolume", 1);
        // true means portrait, and a missing key also gives portrait.
        orientation = PlayerPrefs.GetString("ScreenOrientation", "portrait") == "portrait";

        questCompleted = PlayerPrefs.GetInt("AmountOfQuestsCompleted", 0);

        for (int i = 0; i < Records.Length; i++)
            Records[i] = PlayerPrefs.GetInt(RecordsNames[i], 0);
        for (int i = 0; i < RecordsTotal.Length; i++)
            if (i == 4 || i == 5)
                RecordsTotal[i] = PlayerPrefs.GetInt(RecordsTotalNames[i], 1);
            else
                RecordsTotal[i] = PlayerPrefs.GetInt(RecordsTotalNames[i], 0);
        // "0000" has the same four-digit form that UtilsCR.GetAnimalString(0, 0) produces. The run
        // count loaded next is the bar that CheckForFavoriteAnimal must beat.
        FavoriteAnimal = PlayerPrefs.GetString("FavoriteAnimal", "0000");
        favoriteAnimalRuns = PlayerPrefs.GetInt("RunsByAnimal" + FavoriteAnimal, 0);

        particlesJetpack = PlayerPrefs.GetInt("JetpackParticles", 0);
        particlesMagnet = PlayerPrefs.GetInt("MagnetParticles", 0);
        particlesShield = PlayerPrefs.GetInt("ShieldParticles", 0);

        needToShowStudy = PlayerPrefs.GetInt("NeedToShowStudy", 1) == 1;
    }

    /// <summary>
    /// firstLaunch is true while the "FirstLaunch" key is absent; ChangeFirstLaunch later stores 0
    /// to clear it.
    /// </summary>
    public static void GetLaunchPrefs()
    {
        rateMeState = PlayerPrefs.GetInt("RateMeState", 0);
        firstLaunch = PlayerPrefs.GetInt("FirstLaunch", 1) == 1;
    }

    /// <summary>
    /// Returns the text stored at the bonus's current level. Names must match the capitalised forms
    /// in BonusesForUpgrade, and any other name returns an empty string.
    /// </summary>
    public static string GetDescriptionUpgrade(string name)
    {
        switch (name)
        {
            case "Magnet":
                return DescriptionUpgradeMagnet[BonusLevels[0]];
            case "BigCoin":
                return DescriptionUpgradeBigCoin[BonusLevels[1]];
            case "Jetpack":
                return DescriptionUpgradeJetpack[BonusLevels[2]];
            case "Shield":
                return DescriptionUpgradeShield[BonusLevels[3]];
            case "MultCoins":
                return DescriptionUpgradeMultCoins[BonusLevels[4]];
            default:
                return string.Empty;
        }
    }

    /// <summary>
    /// Magnet, Jetpack and Shield are scaled by 1.25 while the animal at planet 0, index 3 is
    /// selected. For example, Magnet at level 2 gives 15 × 1.25 = 18.75. BigCoin and MultCoins are
    /// never scaled, and an unknown name gives 0.
    /// </summary>
    public static float GetBonusValue(string name)
    {
        switch (name)
        {
            case "Magnet":
                return (IsSpecialAbility(0,3) ? 1.25f : 1f) * BonusMagnet[BonusLevels[0]];
            case "BigCoin":
                return BonusBigCoin[BonusLevels[1]];
            case "Jetpack":
                return (IsSpecialAbility(0, 3) ? 1.25f : 1f) * BonusJetpack[BonusLevels[2]];
            case "Shield":
                return (IsSpecialAbility(0, 3) ? 1.25f : 1f) * BonusShield[BonusLevels[3]];
            case "MultCoins":
                return BonusMultCoins[BonusLevels[4]];
        }
        return 0;
    }

    /// <summary>
    /// Exact-case name lookup; an unknown name costs 0.
    /// </summary>
    public static int GetUpgradePrice(string name)
    {
        switch (name)
        {
            case "Magnet":
                return UpgradePricesMagnet[BonusLevels[0]];
            case "BigCoin":
                return UpgradePricesBigCoin[BonusLevels[1]];
            case "Jetpack":
                return UpgradePricesJetpack[BonusLevels[2]];
            case "Shield":
                return UpgradePricesShield[BonusLevels[3]];
            case "MultCoins":
                return UpgradePricesMultCoins[BonusLevels[4]];
            default:
                return 0;
        }
    }

    /// <summary>
    /// Lowercases the name first, so unlike the other lookups any capitalisation matches; a null
    /// name throws at ToLower.
    /// </summary>
    public static int GetBonusLevel(string name)
    {
        name = name.ToLower();
        switch (name)
        {
            case "magnet":
                return BonusLevels[0];
            case "bigcoin":
                return BonusLevels[1];
            case "jetpack":
                return BonusLevels[2];
            case "shield":
                return BonusLevels[3];
            case "multcoins":
                return BonusLevels[4];
            default:
                return 0;
        }
    }

    /// <summary>
    /// Raises the named bonus by one, saves it under "BonusLevel" + name (the keys
    /// GetValuesFromPrefs reads) and fires the upgrade quest event on every call. Returns the new
    /// level. A name that matches no case leaves val at 0, so 0 is saved under that key and the
    /// achievement events are skipped.
    /// </summary>
    public static int IncreaseBonusLevel(string name)
    {
        int val = 0;
        switch (name)
        {
            case "Magnet":
                val = ++BonusLevels[0];
                break;
            case "BigCoin":
                val = ++BonusLevels[1];
                break;
            case "Jetpack":
                val = ++BonusLevels[2];
                break;
            case "Shield":
                val = ++BonusLevels[3];
                break;
            case "MultCoins":
                val = ++BonusLevels[4];
                if (BonusLevels[4] == BonusMultCoins.Length - 1)
                    isCoins3xUnlocked = true;
                break;
        }
        PlayerPrefs.SetInt("BonusLevel" + name, val);
        Quests.QEvent("upgrade " + name.ToLower(), 1);
        if (val > 0)
        {
            Achievements.AEvent("upgrade " + name.ToLower(), val, 1);
            // Once no bonus is below the new level, every bonus has reached at least val, so the
            // all-bonuses events fire; for example, levels {2,2,2,2,1} with MultCoins raised to 2
            // fire them with 2.
            if (!ExistLowerLevel(val))
            {
                Achievements.AEvent("upgrade allbonuses", 101, val);
                Quests.QEvent("upgrade allbonuses", val);
            }
        }
        return val;
    }

    /// <summary>
    /// True as soon as any bonus level is strictly below level; an empty BonusLevels gives false.
    /// </summary>
    public static bool ExistLowerLevel(int level)
    {
        for (int i = 0; i < BonusLevels.Length; i++)
        {
            if (BonusLevels[i] < level)
                return true;
        }
        return false;
    }
    /// <summary>
    ///     Возвращает значение вещи (стартового разгона, мегаразгона)
    /// </summary>
    /// <param name="name"> Название вещи </param>
    public static int GetItemValue(string name)
    {
        switch (name)
        {
            // BigStart always gives 2500. MegaStart gives half the PlanetSettings distance for
            // animalToCollect, or half the planet's "maxdistance" for animal 0 when
            // animalToCollect is -1. Integer division drops the remainder, so 1001 gives 500.
            case "BigStart":
                return ItemValues[0];
            case "MegaStart":
                if (animalToCollect != -1)
                    return PlanetSettings.GetValue(planetSelected, animalToCollect, "distance") / 2;
                else
                    return PlanetSettings.GetValue(planetSelected, 0, "maxdistance") / 2;
            default:
                return 0;
        }
    }

    /// <summary>
    ///     Возвращает количество вещей по номеру (0 - разгон, 1 - мегаразгон, 2 - ящик)
    /// </summary>
    /// <param name="number"> Номер вещи </param>
    public static int GetItemAmount(int number)
    {
        // Any number outside 0 to 2 throws IndexOutOfRangeException, as does any call before
        // GetValuesFromPrefs has allocated ItemAmounts.
        return ItemAmounts[number];
    }

    /// <summary>
    ///     Возвращает количество вещей по имени (BigStart - разгон, MegaStart - мегаразгон, Box - ящик)
    /// </summary>
    /// <param name="name"> Имя вещи </param>
    public static int GetItemAmount(string name)
    {
        switch (name)
        {
            case "BigStart":
                return ItemAmounts[0];
            case "MegaStart":
                return ItemAmounts[1];
            case "Box":
                return ItemAmounts[2];
            default:
                return 0;
        }
    }

    public static int GetItemPrice(string name)
    {
        switch (name)
        {
            case "BigStart":
                return ItemPrices[0];
            case "MegaStart":
                return ItemPrices[1];
            case "Box":
                return ItemPrices[2];
            default:
                return 0;
        }
    }

    /// <summary>
    ///     Изменить количество вещей
    /// </summary>
    /// <param name="name"> Имя вещи </param>
    /// <param name="change"> Сколько изменить </param>
    public static int ChangeItemAmount(string name, int change = 1)
    {
        switch (name)
        {
            case "BigStart":
                ItemAmounts[0] += change;
                PlayerPrefs.SetInt(name + "Amount", ItemAmounts[0]);
                return ItemAmounts[0];
            case "MegaStart":
                ItemAmounts[1] += change;
                PlayerPrefs.SetInt(name + "Amount", ItemAmounts[1]);
                return ItemAmounts[1];
            case "Box":
                ItemAmounts[2] += change;
                PlayerPrefs.SetInt(name + "Amount", ItemAmounts[2]);
                return ItemAmounts[2];
            default:
                return 0;
        }
    }

    /// <summary>
    /// NewMenu.Instance must exist when this runs. Spending, a negative diff, is reported to Quests
    /// as a positive amount. maxCoins is not loaded from prefs, so it tracks the highest balance
    /// reached since launch, which CheckForRecord then uses for record 3.
    /// </summary>
    public static void ChangeCoins(int diff)
    {
        coins += diff;
        NewMenu.Instance.UpdateCashLabels();
        if (diff < 0)
            Quests.QEvent("spend coin", -diff);
        if (coins > maxCoins)
            maxCoins = coins;
        PlayerPrefs.SetInt("Gold", coins);
    }

    /// <summary>
    /// A negative diff is reported to Quests as spending; zero or a positive diff is added to the
    /// TotalCrystals total, which is saved at once.
    /// </summary>
    public static void ChangeCrystals(int diff)
    {
        crystals += diff;
        NewMenu.Instance.UpdateCashLabels();
        if (diff < 0)
            Quests.QEvent("spend questcoin", -diff);
        else
            IncreaseTotalRecordsProgress("TotalCrystals", diff);
        PlayerPrefs.SetInt("GoldQuest", crystals);
    }

    // Добавляет монеты, собранные вместе с данным животным
    public static void AddCoinsCollectedByAnimal(int diff)
    {
        // Zero and negative amounts are ignored, so this per-animal total only ever grows.
        if (diff < 1)
            return;
        string name = PlanetSettings.GetAnimalName(planetAnimalSelected, animalSelected);
        int val = PlayerPrefs.GetInt("GoldCollectedBy" + name, 0) + diff;
        PlayerPrefs.SetInt("GoldCollectedBy" + name, val);
    }

    /// <summary>
    /// Sets the animal the player runs with, which IsSpecialAbility and CheckForFavoriteAnimal
    /// read. This is separate from planetSelected and animalToCollect.
    /// </summary>
    public static void SelectAnimal(int planetNumber, int animalNumber)
    {
        planetAnimalSelected = planetNumber;
        animalSelected = animalNumber;
        PlayerPrefs.SetInt("PlanetAnimalSelected", planetAnimalSelected);
        PlayerPrefs.SetInt("AnimalSelected", animalSelected);
    }

    /// <summary>
    /// Only planetSelected is saved; on load, animalToCollect is recomputed from PlanetSettings.
    /// </summary>
    public static void ChangeAnimalToCollect(int planetNumber, int animalNumber)
    {
        planetSelected = planetNumber;
        PlayerPrefs.SetInt("PlanetSelected", planetSelected);
        animalToCollect = animalNumber;
    }

    /// <summary>
    /// Always puts one "0" before each number, so (1, 12) gives "01012", where
    /// UtilsCR.GetAnimalString gives "0112"; the two agree only when both numbers are single-digit.
    /// </summary>
    public static string GetAnimalStringNumber(int planetNumber, int animalNumber)
    {
        return "0" + planetNumber + "0" + animalNumber;
    }

    public static void ChangeOrientation(string orient)
    {
        // Any string other than "portrait" sets false, and the string itself is saved unchanged.
        orientation = orient == "portrait";
        PlayerPrefs.SetString("ScreenOrientation", orient);
    }

    public static void ChangeVolume(bool music, float vol)
    {
        if (music)
        {
            volumeMusic = vol;
            PlayerPrefs.SetFloat("MusicVolume", vol);
        }
        else
        {
            volumeSound = vol;
            PlayerPrefs.SetFloat("SoundVolume", vol);
        }
    }

    /// <summary>
    /// Adds one to the in-memory count and logs an event only when the new count equals one of the
    /// milestones in PluginsInfo.flurryQuestCount; a milestone of 10 logs "10_Quests_Completed".
    /// </summary>
    public static void QuestComplete()
    {
        questCompleted++;
        int[] arr = PluginsInfo.flurryQuestCount;
        for (int i = 0; i < arr.Length; i++)
        {
            if (questCompleted == arr[i])
                FlurryManagerCR.logEvent(arr[i] + "_Quests_Completed");
        }
    }

    public static void CheckForAllRecords()
    {
        // Loops over all five record slots; CheckForRecord returns early for slot 4.
        for (int i = 0; i < Records.Length; i++)
            CheckForRecord(i);
    }

    public static void CheckForRecord(int numb)
    {
        // Maps the slot to the current run value. When it is strictly greater than the stored
        // record, the record is replaced and saved, and slots 0 and 1 are also reported to
        // GameCenterManagerCR under the prefixed key. For example, distanceRun 1500 over a record
        // of 1200 stores 1500.
        int current = 0;
        switch (numb)
        {
            case 0:
                current = Settings.distanceRun;
                break;
            case 1:
                current = Settings.coinsRun;
                break;
            case 2:
                current = Settings.pointsRun;
                break;
            case 3:
                current = Settings.maxCoins;
                break;
            default:
                return;
        }
        if (current > Records[numb])
        {
            Records[numb] = current;
            PlayerPrefs.SetInt(RecordsNames[numb], current);
            if (numb < 2)
                GameCenterManagerCR.Instance.ReportScore(RecordsPrefix + RecordsNames[numb], current);
        }
    }

    public static void CheckForFavoriteAnimal()
    {
        // Adds one to the saved run count of the selected animal on each call. The favourite
        // changes only when that count strictly exceeds favoriteAnimalRuns, so on a tie the
        // current favourite stays.
        string animal = UtilsCR.GetAnimalString(planetAnimalSelected, animalSelected);
        int runs = PlayerPrefs.GetInt("RunsByAnimal" + animal, 0);
        runs++;
        PlayerPrefs.SetInt("RunsByAnimal" + animal, runs);
        if (runs > favoriteAnimalRuns)
        {
            FavoriteAnimal = animal;
            PlayerPrefs.SetString("FavoriteAnimal", FavoriteAnimal);
            favoriteAnimalRuns = runs;
        }
    }

    public static void IncreaseTotalRecordsProgress(string name, int val)
    {
        // Adds val to the total matching the name and ignores unknown names. Every total except
        // TotalDistance and TotalGolds is saved at once.
        int num = -1;
        switch (name)
        {
            case "TotalDistance":
                num = 0;
                RecordsTotal[num] += val;
                break;
            case "TotalGolds":
                num = 1;
                RecordsTotal[num] += val;
                break;
            case "TotalRuns":
                num = 2;
                RecordsTotal[num] += val;
                // TotalDistance and TotalGolds, above, are saved only through SaveAllTotalRecords.
                SaveTotalRecord(2);
                break;
            case "TotalCrystals":
                num = 3;
                RecordsTotal[num] += val;
                SaveTotalRecord(3);
                break;
            case "OpenedAnimals":
                num = 4;
                RecordsTotal[num] += val;
                SaveTotalRecord(4);
                break;
            case "OpenedPlanets":
                num = 5;
                RecordsTotal[num] += val;
                SaveTotalRecord(5);
                break;
            case "TotalBoxes":
                num = 6;
                RecordsTotal[num] += val;
                SaveTotalRecord(6);
                break;
            default:
                return;
        }
    }

    /// <summary>
    /// Writes all seven totals to PlayerPrefs, then reports TotalDistance and TotalGolds to
    /// GameCenterManagerCR.
    /// </summary>
    public static void SaveAllTotalRecords()
    {
        for (int i = 0; i < RecordsTotal.Length; i++)
            PlayerPrefs.SetInt(RecordsTotalNames[i], RecordsTotal[i]);
        GameCenterManagerCR.Instance.ReportScore(RecordsPrefix + RecordsTotalNames[0], RecordsTotal[0]);
        GameCenterManagerCR.Instance.ReportScore(RecordsPrefix + RecordsTotalNames[1], RecordsTotal[1]);
    }

    public static void SaveTotalRecord(int num)
    {
        PlayerPrefs.SetInt(RecordsTotalNames[num], RecordsTotal[num]);
    }

    /// <summary>
    /// Compares against the animal chosen with SelectAnimal, not against animalToCollect.
    /// </summary>
    public static bool IsSpecialAbility(int abilityPlanetNumber, int abilityAnimalNumber)
    {
        return abilityPlanetNumber == planetAnimalSelected && abilityAnimalNumber == animalSelected;
    }

    public static void ChangeParticles(string bonusName)
    {
        // Names are lowercase, and an unknown name changes nothing. Random.Range(0, 5) with ints
        // returns 0 to 4, and the loop redraws until the value differs from the current one, so
        // each call switches to a different value.
        int val;
        switch (bonusName)
        {
            case "jetpack":
                do
                {
                    val = Random.Range(0, 5);
                } while (val == particlesJetpack);
                particlesJetpack = val;
                PlayerPrefs.SetInt("JetpackParticles", particlesJetpack);
                break;
            case "magnet":
                do
                {
                    val = Random.Range(0, 5);
                } while (val == particlesMagnet);
                particlesMagnet = val;
                PlayerPrefs.SetInt("MagnetParticles", particlesMagnet);
                break;
            case "shield":
                do
                {
                    val = Random.Range(0, 5);
                } while (val == particlesShield);
                particlesShield = val;
                PlayerPrefs.SetInt("ShieldParticles", particlesShield);
                break;
        }
    }

    public static void CheckToStopShowStudy()
    {
        // Once a run passes 1000 the flag is cleared and saved, so the study is not shown again.
        if (needToShowStudy && distanceRun > distanceToStopShowStudy)
        {
            needToShowStudy = false;
            PlayerPrefs.SetInt("NeedToShowStudy", 0);
        }
    }

    public static void ChangeRateMeState(int state)
    {
        // Skips the write when the state is unchanged.
        if (rateMeState == state)
            return;
        rateMeState = state;
        PlayerPrefs.SetInt("RateMeState", state);
    }

    public static void ChangeFirstLaunch()
    {
        // One-way: clears the flag and saves 0, and nothing shown here sets it back.
        if (firstLaunch)
        {
            PlayerPrefs.SetInt("FirstLaunch", 0);
            firstLaunch = false;
        }
    }
}
