using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The career's state and data, read and written by the screens: the day and its goal, the
/// difficulty, the ingredients and the items that unlock on given days.
/// </summary>
public class GameManager : MonoBehaviour
{
	public enum GameMode { CareerMode }

	public enum DifficultyLevel { Training, BeginnerLevel, MidLevel, AdvancedLevel }

	public class Item
	{
		public bool isLocked;
	}

	public GameMode gameMode;

	public int numOfCupcakes, currScoreTimerMode;

	// Days won, the day's goal, and the next item of itemsToUnlock.
	public int TotalDaysCount, CareerModeTarget = 3, UnlockItemIndex;

	public bool isNewItemUnlocked;

	public DifficultyLevel currDifficultyLevel;

	// How many option sets a day at each level may pick from: sets 0 to n-1, each adding a layer.
	public Dictionary<DifficultyLevel, int> levelDifficultySets = new Dictionary<DifficultyLevel, int>
	{
		{ DifficultyLevel.Training, 1 },
		{ DifficultyLevel.BeginnerLevel, 2 },
		{ DifficultyLevel.MidLevel, 3 },
		{ DifficultyLevel.AdvancedLevel, 4 },
	};

	// The next level starts once the days won pass each count.
	public int trainingdays = 3, beginnerDays = 7, midLevelDays = 12;

	// Each category lists its unlocked items first and its locked one last.
	public Dictionary<string, Item> cupcake_cupcakesList = Category("Vanilla", "Chocolate", "Red velvet");
	public Dictionary<string, Item> cupcake_syrupsList = Category("Strawberry", "Caramel", "Blueberry");
	public Dictionary<string, Item> cupcake_icingsList = Category("Cream", "Lemon", "Mint");
	public Dictionary<string, Item> cupcake_sprinklesList = Category("Rainbow", "Chocolate chips", "Sugar pearls");
	public Dictionary<string, Item> cupcake_adonsList = Category("Cherry", "Wafer", "Star");

	// The locked items in unlock order, their names, and the day on which each unlocks.
	public Item[] itemsToUnlock;
	public string[] itemsNames = { "Red velvet", "Blueberry", "Mint", "Sugar pearls", "Star" };
	public int[] numOfDaysToUnlockItems = { 2, 4, 6, 9, 13 };

	void Awake ()
	{
		itemsToUnlock = new Item[] { cupcake_cupcakesList["Red velvet"], cupcake_syrupsList["Blueberry"], cupcake_icingsList["Mint"], cupcake_sprinklesList["Sugar pearls"], cupcake_adonsList["Star"] };
	}

	static Dictionary<string, Item> Category (string first, string second, string locked)
	{
		return new Dictionary<string, Item> { { first, new Item() }, { second, new Item() }, { locked, new Item { isLocked = true } } };
	}
}
