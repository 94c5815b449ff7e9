/*
 * Tests for the static UserData progress store, expecting how it loads and repairs stored
 * progress, unlocks cities and races, prices cars, counts stars, moves between levels and resets.
 * Most tests set static fields or PlayerPrefs directly and then call one UserData method. One test
 * starts a separate program twice to check that saved progress carries over between runs.
 */
using System;
using System.Diagnostics;
using System.IO;
using UnityEngine;
using Xunit;

public class UserDataTests : SceneTest
{
	[Fact]
	public void FirstRunStartsFreshAndStoredMoneyAndStarsArePickedUpWithinASecond()
	{
		PlayerPrefs.DeleteAll();
		Make("Progress").AddComponent<UserData>();
		Assert.Equal(50000, UserData.playerMoney);
		Assert.Equal(0, UserData.playerStars);
		Assert.True(UserData.ownedCars[0]);
		Assert.False(UserData.ownedCars[1]);
		PlayerPrefs.SetInt("PlayerMoney", 123);
		PlayerPrefs.SetInt("PlayerStars", 4);
		// Stored values written after startup must not be visible at 0.5 seconds but must be
		// picked up by 1 second.
		Host.RunFrame(0.5f);
		Assert.Equal(50000, UserData.playerMoney);
		Host.RunFrame(0.5f);
		Assert.Equal(123, UserData.playerMoney);
		Assert.Equal(4, UserData.playerStars);
	}

	[Fact]
	public void ProgressSavedOnQuitIsReadByALaterRun()
	{
		string folder = Directory.CreateTempSubdirectory().FullName;
		Func<string> run = () =>
		{
			// Both runs use the same temporary working directory, so the second run is expected to
			// load the stars and race that the first run saved when it quit.
			ProcessStartInfo start = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "example.dll"))
			{
				WorkingDirectory = folder,
				RedirectStandardOutput = true,
			};
			using Process example = Process.Start(start);
			// The output is read to the end before WaitForExit, because a child blocked on a full
			// output pipe would never exit.
			string output = example.StandardOutput.ReadToEnd();
			example.WaitForExit();
			return output;
		};
		Assert.Contains("Progress loaded: money 50000, stars 0, city 0, race 0", run());
		Assert.Contains("Progress loaded: money 50000, stars 3, city 0, race 1", run());
		Directory.Delete(folder, true);
	}

	[Fact]
	public void LoadPrefsResetsBadStoredValuesWithALoggedMessage()
	{
		PlayerPrefs.DeleteAll();
		PlayerPrefs.SetInt("PlayerMoney", -5);
		PlayerPrefs.SetInt("PlayerStars", -1);
		// The stored stars of 9 are expected to clamp to 3, and a car number equal to the
		// catalogue length is one past the end.
		PlayerPrefs.SetInt("MaxEarnedStarsInCity1Race1", 9);
		PlayerPrefs.SetInt("SelectedCarNumber", CC.CARS.Length);
		PlayerPrefs.SetInt("SelectedCityNumber", 2);
		PlayerPrefs.SetString("OwnedCars", "0111");
		UserData.LoadPrefs();
		Assert.Equal(0, UserData.playerMoney);
		Assert.Equal(0, UserData.playerStars);
		Assert.Equal(3, UserData.maxEarnedStarsInCityRace[0][0]);
		Assert.Equal(0, UserData.selectedCarNumber);
		Assert.Equal((0, 1), (UserData.selectedCityIndex, UserData.selectedRaceIndex));
		Assert.True(UserData.ownedCars[0]);
		Assert.False(UserData.ownedCars[1]);
		// Five repairs are expected, each logged with the same prefix.
		Assert.Equal(5, logs.Count);
		Assert.All(logs, l => Assert.Contains("LoadPrefs error: ", l));

		PlayerPrefs.SetInt("SelectedCityNumber", 0);
		// City 0 has 3 stars in race 0 and none in race 1, so race 1 is the last open race and 4
		// falls back to it.
		PlayerPrefs.SetInt("SelectedRaceNumber", 4);
		UserData.LoadPrefs();
		Assert.Equal(1, UserData.selectedRaceIndex);
		Assert.Contains(logs, l => l.StartsWith("Warning: LoadPrefs error: selectedRaceNumber (4) is not valid value."));
	}

	[Fact]
	public void CitiesOpenByStarsAndRacesUpToTheFirstWithoutStars()
	{
		StartProgress();
		// With 39 stars, cities 0 and 1 are open and city 2 is not.
		UserData.playerStars = 39;
		Assert.True(UserData.CityIsAllowed(0));
		Assert.True(UserData.CityIsAllowed(1));
		Assert.False(UserData.CityIsAllowed(2));
		UserData.maxEarnedStarsInCityRace[1][0] = 2;
		Assert.True(UserData.RaceIsAllowed(1, 1));
		Assert.False(UserData.RaceIsAllowed(1, 2));

		// The invalid city 3 falls back to city 1, the last open city. Race 1 is then chosen
		// because it is the first race there without stars.
		UserData.selectedCityIndex = 3;
		UserData.SelectedCityValidation();
		Assert.Equal((1, 1), (UserData.selectedCityIndex, UserData.selectedRaceIndex));
		UserData.selectedRaceIndex = 5;
		UserData.SelectedRaceValidation();
		Assert.Equal(1, UserData.selectedRaceIndex);
		Assert.Equal(new[] { "Warning: Wrong city selection (3)", "Warning: Wrong race selection (5)" }, logs);
	}

	[Fact]
	public void CarIsAffordableOnlyWithEnoughMoneyAndStars()
	{
		StartProgress();
		Assert.Equal("Toyota Corolla  #1  $11000", CC.CARS[1].ToString());
		Assert.Equal("-empty-", new CC.CarData("-empty-", 0, -1).ToString());
		// Car 1 costs $11000 and needs at least one star. Being $1 short or having no stars fails.
		UserData.playerMoney = 11000;
		UserData.playerStars = 1;
		Assert.True(UserData.IsEnoughResourcesToBuyCar(1));
		UserData.playerMoney = 10999;
		Assert.False(UserData.IsEnoughResourcesToBuyCar(1));
		UserData.playerMoney = 11000;
		UserData.playerStars = 0;
		Assert.False(UserData.IsEnoughResourcesToBuyCar(1));
	}

	[Fact]
	public void OnlyTheGainAddsStarsAndTheNextRaceLoads()
	{
		StartProgress();
		// With a stored best of 1, AddStars(3) returns the new best of 3 and adds only the gain of
		// 2. AddStars(2) stays below that best, so it adds nothing.
		UserData.maxEarnedStarsInCityRace[0][0] = 1;
		Assert.Equal(3, UserData.AddStars(3));
		Assert.Equal(2, UserData.playerStars);
		Assert.Equal(3, UserData.AddStars(2));
		Assert.Equal(2, UserData.playerStars);
		Assert.True(UserData.MayToNextLevel());
		UserData.MoveToNextLevel();
		// Scene names use one-based, two-digit city and race numbers, so city 0, race 1 gives
		// Scene01_02.
		Assert.Equal("Scene01_02", Application.loadedLevelName);
		Assert.Equal((0, 1), (UserData.selectedCityIndex, UserData.selectedRaceIndex));
		Assert.False(UserData.MayToNextLevel());
	}

	[Fact]
	public void NextLevelCrossesTheCityEndOnlyIntoAnOpenCity()
	{
		StartProgress();
		// All ten races of city 0 have full stars and race 9 is the last one. Crossing into city 1
		// needs it open, which takes 15 stars here.
		Array.Fill(UserData.maxEarnedStarsInCityRace[0], 3);
		UserData.selectedRaceIndex = 9;
		UserData.playerStars = 14;
		Assert.False(UserData.MayToNextLevel());
		UserData.playerStars = 15;
		Assert.True(UserData.MayToNextLevel());
		UserData.MoveToNextLevel();
		Assert.Equal("Scene02_01", Application.loadedLevelName);
		Assert.Equal((1, 0), (UserData.selectedCityIndex, UserData.selectedRaceIndex));
	}

	[Fact]
	public void ResetAllNeedsTheExactPhrase()
	{
		StartProgress();
		UserData.playerStars = 5;
		// The key uses one-based numbers, so index [3][9] is stored under
		// MaxEarnedStarsInCity4Race10.
		UserData.maxEarnedStarsInCityRace[3][9] = 3;
		UserData.ResetAll("yes");
		Assert.Equal((50000, 5, 3), (UserData.playerMoney, UserData.playerStars, UserData.maxEarnedStarsInCityRace[3][9]));
		UserData.ResetAll("yes, i'm sure");
		Assert.Equal((0, 0, 0), (UserData.playerMoney, UserData.playerStars, UserData.maxEarnedStarsInCityRace[3][9]));
		Assert.Equal(0, PlayerPrefs.GetInt("PlayerMoney", -1));
		Assert.Equal(0, PlayerPrefs.GetInt("MaxEarnedStarsInCity4Race10", -1));
	}

	[Fact]
	public void PercentConversions()
	{
		// 0.456 is 45.6 percent, which is expected to round to 46.
		Assert.Equal(46, UserData.Float2percent(0.456f));
		Assert.Equal(0.25f, UserData.Percent2float(25));
	}
}
