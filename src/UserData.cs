/*
 * Keeps the player's progress in static fields stored through PlayerPrefs. Awake loads and clamps
 * everything, a coroutine reloads money and stars every second, and OnDisable writes everything
 * back and saves it. A city opens once total stars reach its threshold. Within a city, play may go
 * up to the first race with no stars. The navigation methods use these rules to choose the next
 * city and race and load the scene named after them.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UserData : MonoBehaviour
{
	#region Regkeys
	const string regkey_PlayerMoney = "PlayerMoney";
	const string regkey_PlayerStars = "PlayerStars";
	const string regkey_SelectedCityNumber = "SelectedCityNumber";
	const string regkey_SelectedRaceNumber = "SelectedRaceNumber";
	const string regkey_SelectedCarNumber = "SelectedCarNumber";
	/// <summary>
	/// Filled with 1-based numbers, so city index 0, race index 1 is stored as
	/// MaxEarnedStarsInCity1Race2.
	/// </summary>
	const string regkey_MaxEarnedStars = "MaxEarnedStarsInCity{0}Race{1}";
	const string regkey_OwnedCars = "OwnedCars";

	#endregion

	const int CITIES_COUNT = CC.MAX_NUMBER_OF_CITIES;
	const int MAX_NUMBER_OF_RACES = CC.MAX_NUMBER_OF_RACES;
	const int MAX_NUMBER_OF_EARNED_STARS_PER_RACE = CC.MAX_NUMBER_OF_EARNED_STARS_PER_RACE;

	#region Regdata

	public static int playerMoney;
	public static int playerStars;
	/// <summary>
	/// One array per city, indexed by race, holding the best stars earned there. A 0 marks a race
	/// without stars, which GetLastAllowedRaceIndex stops at.
	/// </summary>
	public static List<int[]> maxEarnedStarsInCityRace;
	public static int selectedCityIndex;
	public static int selectedRaceIndex;
	public static int selectedCarNumber;
	public static bool[] ownedCars;
	public static CC.CarData[] carsData;
	#endregion

	void Awake()
	{
		LoadPrefs();
		StartCoroutine(UpdateMoneyAndStars());
	}

	void OnDisable()
	{
		SavePrefs();
	}

	/// <summary>
	/// Once the keys exist, each tick replaces the in-memory money and stars with the stored
	/// values. Changes to them therefore need SavePlayerMoneyAndStars to last.
	/// </summary>
	IEnumerator UpdateMoneyAndStars()
	{
		while(true)
		{
			LoadPlayerMoneyAndStars();
			yield return new WaitForSeconds(1.0f);
		}
	}

	public static void LoadPrefs()
	{
		string preText = "LoadPrefs error: ";

		selectedCityIndex = PlayerPrefs.GetInt(regkey_SelectedCityNumber, 0);
		selectedRaceIndex = PlayerPrefs.GetInt(regkey_SelectedRaceNumber, 0);
		selectedCarNumber = PlayerPrefs.GetInt(regkey_SelectedCarNumber, 0);
		playerMoney = PlayerPrefs.GetInt(regkey_PlayerMoney, CC.PLAYER_START_MONEY);
		playerStars = PlayerPrefs.GetInt(regkey_PlayerStars, 0);

		maxEarnedStarsInCityRace = new List<int[]>();
		for (int i = 0; i < CITIES_COUNT; i++)
		{
			// Sized before the clamp below, so a clamped city keeps a longer array whose tail
			// stays 0 and is skipped by the count-based loops.
			int[] maxEarnedStarsInCity = new int[CC.NUMBER_OF_RACES_IN_THE_CITY[i]];
			if (CC.NUMBER_OF_RACES_IN_THE_CITY[i] > MAX_NUMBER_OF_RACES)
			{
				DT.LogError(string.Format("NUMBER_OF_RACES_IN_CITY[{0}] ({1}) > MAX_NUMBER_OF_RACES ({2})", i, CC.NUMBER_OF_RACES_IN_THE_CITY[i], MAX_NUMBER_OF_RACES));
				// This writes into CC's shared array, so every later use of the race count sees
				// the clamped value.
				CC.NUMBER_OF_RACES_IN_THE_CITY[i] = MAX_NUMBER_OF_RACES;
			}
			for (int j = 0; j < CC.NUMBER_OF_RACES_IN_THE_CITY[i]; j++ )
			{
				maxEarnedStarsInCity[j] = PlayerPrefs.GetInt(string.Format(regkey_MaxEarnedStars, i + 1 , j + 1), 0);
				if (maxEarnedStarsInCity[j] > MAX_NUMBER_OF_EARNED_STARS_PER_RACE)
				{
					DT.LogError(preText + string.Format("City {0}  Race {1}  Stars {2} > MAX_NUMBER_OF_EARNED_STARS_PER_RACE ({3})", i + 1, j + 1, maxEarnedStarsInCity[j], MAX_NUMBER_OF_EARNED_STARS_PER_RACE));
					maxEarnedStarsInCity[j] = MAX_NUMBER_OF_EARNED_STARS_PER_RACE;
				}
			}
			maxEarnedStarsInCityRace.Add(maxEarnedStarsInCity);
		}



		if (playerMoney < 0)
		{
			DT.LogError(preText + "playerMoney (" + playerMoney + ") is negative value. Resets to 0.");
			playerMoney = 0;
		}

		if (playerStars < 0)
		{
			DT.LogError(preText + "playerStars (" + playerStars + ") is negative value. Resets to 0.");
			playerStars = 0;
		}

		if (selectedCarNumber >= CC.CARS_TOTAL_COUNT || selectedCarNumber < 0)
		{
			DT.LogWarning(preText + string.Format("selectedCarNumber ({0}) is not valid value. Resets to 0.", selectedCarNumber));
			selectedCarNumber = 0;
		}

		// Short-circuiting keeps CityIsAllowed and the race-count lookup from getting an
		// out-of-range city. An invalid city reselects both city and race. The race is checked on
		// its own only when the city is valid.
		if ((selectedCityIndex < 0) || (selectedCityIndex >= CITIES_COUNT) || (CityIsAllowed(selectedCityIndex) == false))
		{
			string logMessage = preText + string.Format("selectedCityNumber ({0}) is not valid value. Resets: ", selectedCityIndex);
			CityAutoselect();
			logMessage += string.Format("selectedCityNumber={0}  selectedRaceNumber={1}", selectedCityIndex, selectedRaceIndex);
			DT.LogWarning(logMessage);
		}
		else if ((selectedRaceIndex < 0) || (selectedRaceIndex >= CC.NUMBER_OF_RACES_IN_THE_CITY[selectedCityIndex]) || (RaceIsAllowed(selectedCityIndex, selectedRaceIndex) == false) )
		{
			string logMessage = preText + string.Format("selectedRaceNumber ({0}) is not valid value. Resets: ", selectedRaceIndex);
			RaceAutoselect(selectedCityIndex);
			logMessage += string.Format("selectedRaceNumber={0}", selectedRaceIndex);
			DT.LogWarning(logMessage);
		}

		int defaultOwnedCarIndex = CC.DEFAULT_CARS_INDEX;
		if (defaultOwnedCarIndex >= CC.CARS_TOTAL_COUNT || defaultOwnedCarIndex < 0)
		{
			DT.LogError(preText + string.Format("CC.DEFAULT_CARS_INDEX '{0}' is out of range ({1}...{2})! Reset to 0.", defaultOwnedCarIndex, 0, CC.CARS_TOTAL_COUNT - 1));
			defaultOwnedCarIndex = 0;
		}

		// Formatting default string
		string defaultOwnedCarsStr = string.Empty;
		// One character per car, with only the default car marked. With 4 cars and default index 1
		// this gives 0100.
		for (int i = 0; i < CC.CARS_TOTAL_COUNT; i++)
		{
			defaultOwnedCarsStr += (i == defaultOwnedCarIndex) ? "1" : "0";
		}

		ownedCars = new bool[CC.CARS_TOTAL_COUNT];
		string ownedCarsStr = PlayerPrefs.GetString(regkey_OwnedCars, defaultOwnedCarsStr);
		// A stored string that is too short is replaced whole. Extra characters in a longer one
		// are ignored, and any character other than 0 counts as owned.
		if (ownedCarsStr.Length < CC.CARS_TOTAL_COUNT)
		{
			ownedCarsStr = defaultOwnedCarsStr;
		}

		for (int i = 0; i < CC.CARS_TOTAL_COUNT; i++)
		{
			ownedCars[i] = !(ownedCarsStr[i] == '0');
		}

		if (CC.CARS.Length < CC.CARS_TOTAL_COUNT)
		{
			DT.LogError("(Cars Data).Length < CC.CARS_TOTAL_COUNT");
		}

		// Padding with the empty car gives carsData exactly CARS_TOTAL_COUNT entries for the
		// purchase checks.
		carsData = new CC.CarData[CC.CARS_TOTAL_COUNT];
		CC.CarData emptyCar = new CC.CarData("-empty-", 0, -1);	// item "-1" marks the empty car
		for (int i = 0; i < CC.CARS_TOTAL_COUNT; i++)
		{
			if (i < CC.CARS.Length)
				carsData[i] = CC.CARS[i];
			else
				carsData[i] = emptyCar;
		}
	}

	public static void SavePrefs()
	{
		PlayerPrefs.SetInt(regkey_SelectedCityNumber, selectedCityIndex);
		PlayerPrefs.SetInt(regkey_SelectedRaceNumber, selectedRaceIndex);
		PlayerPrefs.SetInt(regkey_SelectedCarNumber, selectedCarNumber);
		PlayerPrefs.SetInt(regkey_PlayerStars, playerStars);
		PlayerPrefs.SetInt(regkey_PlayerMoney, playerMoney);

		for (int i = 0; i < CITIES_COUNT; i++)
		{
			for (int j = 0; j < CC.NUMBER_OF_RACES_IN_THE_CITY[i]; j++)
			{
				PlayerPrefs.SetInt(string.Format(regkey_MaxEarnedStars, i + 1 , j + 1), maxEarnedStarsInCityRace[i][j]);
			}
		}
		string ownedCarsStr = string.Empty;
		for (int i = 0; i < CC.CARS_TOTAL_COUNT; i++)
		{
			ownedCarsStr += (ownedCars[i]) ? "1" : "0";
		}
		PlayerPrefs.SetString(regkey_OwnedCars, ownedCarsStr);

		// Writes the values to storage now rather than at application quit.
		PlayerPrefs.Save();
	}

	public static void LoadPlayerMoneyAndStars()
	{
		// The current values serve as defaults, so they are kept when the keys were never written.
		playerMoney = PlayerPrefs.GetInt(regkey_PlayerMoney, playerMoney);
		playerStars = PlayerPrefs.GetInt(regkey_PlayerStars, playerStars);
	}

	public static void SavePlayerMoneyAndStars()
	{
		PlayerPrefs.SetInt(regkey_PlayerMoney, playerMoney);
		PlayerPrefs.SetInt(regkey_PlayerStars, playerStars);
		SavePrefs();
	}

	/// <summary>
	/// Converts a variable with float type  = (0...1) to percents (0...100)
	/// </summary>
	public static int Float2percent(float f)
	{
		return Mathf.RoundToInt(f * 100);
	}

	/// <summary>
	/// Converts a variable with percents (0...100) to float type  = (0...1)
	/// </summary>
	public static float Percent2float(int p)
	{
		return p / 100f;
	}

	public static bool CityIsAllowed(int cityIndex)
	{
		// cityIndex is not range-checked and must index STARS_TO_OPEN_CITY.
		return (playerStars >= CC.STARS_TO_OPEN_CITY[cityIndex]);
	}

	public static bool RaceIsAllowed(int cityIndex, int raceIndex)
	{
		// With best stars 3, 2, 0, 0 the last allowed race is 2, so races 0 to 2 are playable.
		return (raceIndex <= GetLastAllowedRaceIndex(cityIndex));
	}

	public static void SelectedCityValidation()
	{
		if (!CityIsAllowed(selectedCityIndex))
		{
			DT.LogWarning(string.Format("Wrong city selection ({0})", selectedCityIndex));
			CityAutoselect();
		}
		// Runs even for a valid city, so the race always moves to the furthest allowed one.
		RaceAutoselect(selectedCityIndex);
	}

	public static void SelectedRaceValidation()
	{
		if (! RaceIsAllowed(selectedCityIndex, selectedRaceIndex))
		{
			DT.LogWarning(string.Format("Wrong race selection ({0})", selectedRaceIndex));
			RaceAutoselect(selectedCityIndex);
		}
	}

	public static bool IsEnoughResourcesToBuyCar(int carIndex)
	{
		return IsEnoughMoneyToBuyCar(carIndex) && EnoughStarsToBuyCar(carIndex);
	}

	#region Next level management

	public static bool MayToNextLevel()
	{
		int nextCityIndex, nextRaceIndex;
		GetNextLevelIndexes(out nextCityIndex, out nextRaceIndex);
		// GetNextLevelIndexes returns the current indexes when no step is possible, so any
		// difference means a next level exists.
		return (nextRaceIndex != selectedRaceIndex) || (nextCityIndex != selectedCityIndex);
	}

	public static void MoveToNextLevel()
	{
		int nextCityIndex, nextRaceIndex;
		GetNextLevelIndexes(out nextCityIndex, out nextRaceIndex);

		// City index 0, race index 2 gives Scene01_03. The selection is stored before loading.
		string nextLevelName = "Scene" + (nextCityIndex + 1).ToString("D2") + "_" + (nextRaceIndex + 1).ToString("D2");

		selectedCityIndex = nextCityIndex;
		selectedRaceIndex = nextRaceIndex;

		Debug.Log(nextLevelName);
		Application.LoadLevel(nextLevelName);
	}

	public static int AddStars(int stars)
	{
		// Only an improvement counts. With a best of 1, earning 3 adds 2 to playerStars, and
		// earning 2 afterwards adds nothing. Returns the best after the update.
		if (stars > maxEarnedStarsInCityRace[selectedCityIndex][selectedRaceIndex])
		{
			playerStars += stars - maxEarnedStarsInCityRace[selectedCityIndex][selectedRaceIndex];
			maxEarnedStarsInCityRace[selectedCityIndex][selectedRaceIndex] = stars;
		}

		return maxEarnedStarsInCityRace[selectedCityIndex][selectedRaceIndex];
	}

	#endregion
 
	private static void GetNextLevelIndexes(out int retCity, out int retRace)
	{
		retCity = selectedCityIndex;
		retRace = selectedRaceIndex;
		// On a city's last race, the step goes to race 0 of the next city unless this city is the
		// last open one. Otherwise it goes to the next race unless the current race is the
		// furthest allowed.
		if (selectedRaceIndex + 1 == CC.NUMBER_OF_RACES_IN_THE_CITY[selectedCityIndex])
		{
			if (selectedCityIndex == GetLastAllowedCityIndex())
			{
				return;
			}
			retCity++;
			retRace = 0;
			return;
		}
		if (selectedRaceIndex == GetLastAllowedRaceIndex(selectedCityIndex))
		{
			return;
		}
		retRace++;
	}

	private static int GetLastAllowedCityIndex()
	{
		// City 0 is never checked and counts as open. The scan stops at the first locked city:
		// with thresholds 0, 10, 30 and 15 stars it returns 1.
		for (int i = 1; i < CITIES_COUNT; i++)
		{
			if (!CityIsAllowed(i))
			{
				return i - 1;
			}
		}
		return CITIES_COUNT - 1;
	}

	private static int GetLastAllowedRaceIndex(int cityIndex)
	{
		for (int i = 0; i < CC.NUMBER_OF_RACES_IN_THE_CITY[cityIndex]; i++)
		{
			if (maxEarnedStarsInCityRace[cityIndex][i] == 0)
			{
				return i;
			}
		}
		// Every race has stars, so with 3 races this returns 2.
		return CC.NUMBER_OF_RACES_IN_THE_CITY[cityIndex] - 1;
	}

	private static void RaceAutoselect(int cityIndex)
	{
		selectedRaceIndex = GetLastAllowedRaceIndex(cityIndex);
	}

	private static void CityAutoselect()
	{
		selectedCityIndex = GetLastAllowedCityIndex();
		RaceAutoselect(selectedCityIndex);
	}

	private static bool IsEnoughMoneyToBuyCar(int carIndex)
	{
		return playerMoney >= carsData[carIndex].price;
	}

	private static bool EnoughStarsToBuyCar(int carIndex)
	{
		return playerStars >= carsData[carIndex].starsToUnlock;
	}

	public static void ResetAll(string sure = "")
	{
		// Needs this exact text. Owned cars and the selected city, race and car are kept, and
		// money drops to 0 rather than the starting amount.
		if (sure != "yes, i'm sure")
		{
			return;
		}
		// Resetting stars for all races:
		for (int i = 0; i < CITIES_COUNT; i++)
		{
			for (int j = 0; j < maxEarnedStarsInCityRace[i].Length; j++)
			{
				maxEarnedStarsInCityRace[i][j] = 0;
			}
		}
		playerMoney = 0;
		playerStars = 0;

		SavePrefs();
		Debug.Log("User data resetting completed");
	}
}
