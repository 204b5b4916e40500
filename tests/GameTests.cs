/*
 * Plays each part of the game through the console driver the way a user would, with typed commands
 * and waits, then checks the screens, labels, sounds and manager state. Each test starts from a
 * fresh scene: the constructor clears the engine, captures console output, rebuilds the scene and
 * runs the frame that opens the main menu. The helpers chain commands, finish the showing order
 * and win a one-order day.
 */
using UnityEngine;
using System;
using System.IO;
using System.Text.RegularExpressions;
using Xunit;

// The engine stand-in and the singletons are static.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each job of the game played through the example's scene and commands, as a user plays it.
/// </summary>
public class GameTests
{
	readonly StringWriter output = new StringWriter();

	public GameTests ()
	{
		// Reset destroys every object that has a behaviour, the last manager included, so the
		// singleton sees its destroyed instance as null and makes a new one with default values.
		Engine.Reset();
		// Output is redirected before Build so that the main menu's first lines are captured.
		Console.SetOut(output);
		Game.Build();
		Engine.Run(0);
	}

	string Printed
	{
		get { return output.ToString(); }
	}

	static GameManager Manager
	{
		get { return Singleton<GameManager>.Instance; }
	}

	static GameplayCareerMode Career
	{
		// This is null whenever the showing screen is not the career screen.
		get { return Game.Screen().GetComponent<GameplayCareerMode>(); }
	}

	static void Run (params string[] commands)
	{
		Array.ForEach(commands, Game.Command);
	}

	static void FinishOrder ()
	{
		// The order is read once, before any click, and its ids are clicked in the order given.
		foreach (string id in Game.Order(Career))
		{
			Game.Command("IngredientsItemClicked " + id);
		}
	}

	static void WinADay ()
	{
		// With a goal of one, a single finished order wins the day.
		Manager.CareerModeTarget = 1;
		Run("PlayBtnClicked", "wait 2");
		FinishOrder();
		// The Impressive message comes 1.5 seconds after the last pick, and the win screen 2.5
		// seconds after that.
		Run("wait 4");
	}

	static void ShowWinScreen ()
	{
		// This shows the win screen without a played day; the frame then runs its Start.
		GameNavigationController.Instance.PushPanel(GameNavigationController.GameState.WinScreen);
		Engine.Run(0);
	}

	[Fact]
	public void StartOpensTheMainMenu ()
	{
		Assert.Equal("MainMenu", Game.Screen().name);
		Assert.Contains("[analytics] screen MainMenu_CupcakeShop", Printed);
		Assert.Contains("[ads] cross-promotion banner hidden", Printed);
		Assert.Contains("[sound] loops background", Printed);
	}

	[Theory]
	[InlineData(false, "CareerMode")]
	[InlineData(true, "ItemUnlocked")]
	public void PlayStartsADayOrShowsTheWaitingItemFirst (bool itemWaiting, string screen)
	{
		// When an item is waiting, Play shows the unlock screen before starting the day.
		Manager.isNewItemUnlocked = itemWaiting;
		Manager.UnlockItemIndex = 1;
		Run("PlayBtnClicked");
		Assert.Equal(screen, Game.Screen().name);
	}

	[Theory]
	[InlineData("RateUsBtnClicked", "market://details?id=com.tiddygames.cupcakeshop")]
	[InlineData("MorefunBtnClicked", "market://search?q=pub:Callator+Games")]
	public void StoreButtonsOpenTheirAddress (string button, string address)
	{
		Run(button);
		Assert.Contains("[phone] opens " + address, Printed);
	}

	[Theory]
	[InlineData(0, true)]
	[InlineData(3, false)]
	public void ADayShowsItsGoalThenAnOrderAgainstTheClock (int daysWon, bool guideHand)
	{
		Manager.TotalDaysCount = daysWon;
		Run("PlayBtnClicked");
		Game.Print();
		// The day shown is days won plus one, with two spaces after Day; the labels print in the
		// order Build made them.
		Assert.Contains("dayLb: Day  " + (daysWon + 1) + "\ngoalLb: Goal: 3\ntargetLb: 0/3\n", Printed);
		// The third cupcake is locked at the start, so it is hidden.
		Assert.False(Career.cupcakesItems[2].activeSelf);
		Assert.Empty(Game.Order(Career));
		Run("wait 2");
		string[] order = Game.Order(Career);
		Assert.Equal(2, order.Length);
		// The guide hand points at the first ingredient only when no day has been won yet.
		Assert.Equal(guideHand, Career.transform.Find(order[0]).Find("hand").gameObject.activeSelf);
		Run("wait 10");
		// Ten seconds on, the same order still stands and half the clock is gone.
		Assert.Equal(order, Game.Order(Career));
		Assert.Equal(0.5f, Career.clockFiller.fillAmount, 3);
	}

	[Fact]
	public void TheRightIngredientsFinishTheOrderAndTheNextComesWithAFullClock ()
	{
		Run("PlayBtnClicked", "wait 3");
		string first = Game.Order(Career)[0];
		FinishOrder();
		// Item sounds count from zero, so id 1 plays item_0.
		Assert.Contains("[sound] plays item_" + (int.Parse(first) - 1), Printed);
		Assert.Equal(2, Career.Cupcake.transform.childCount);
		Assert.Contains("[sound] plays target_done", Printed);
		Assert.Contains("[sound] plays coins", Printed);
		Assert.Equal("+1", Career.scoreAddLb.text);
		Assert.Equal("1/3", Career.targetLb.text);
		// 1.5 seconds later the cupcake is cleared and the next order starts with a full clock.
		Run("wait 1.5");
		Assert.Equal(0, Career.Cupcake.transform.childCount);
		Assert.Equal(1f, Career.clockFiller.fillAmount);
		Assert.Equal(2, Game.Order(Career).Length);
	}

	[Fact]
	public void AWrongIngredientHighlightsTheExpectedOneFirstThenGoesToTheTrashAndTheOrderStartsOver ()
	{
		Run("PlayBtnClicked", "wait 2");
		string[] order = Game.Order(Career);
		// Picking the second ingredient first is wrong, and the expected ingredient's highlight
		// plays forward.
		Run("IngredientsItemClicked " + order[1]);
		Assert.Contains("[sound] plays wrong_option", Printed);
		Assert.Equal(1, Career.transform.Find(order[0]).Find("highlight").GetComponent<TweenAlpha>().direction);
		// The first click on that id is right; clicking it again is a second wrong pick and sends
		// the cupcake to the trash.
		Run("IngredientsItemClicked " + order[0], "IngredientsItemClicked " + order[0]);
		Assert.Contains("[sound] plays trash", Printed);
		Run("wait 0.3");
		Assert.Equal(0, Career.Cupcake.transform.childCount);
		FinishOrder();
		// The order starts over, and once finished it still counts.
		Assert.Equal("1/3", Career.targetLb.text);
	}

	[Fact]
	public void ReachingTheGoalSaysImpressiveThenShowsTheWinScreen ()
	{
		Manager.CareerModeTarget = 1;
		Run("PlayBtnClicked", "wait 2");
		FinishOrder();
		Run("wait 1.5");
		Assert.True(Career.expressionLb.gameObject.activeSelf);
		Assert.Equal("Impressive", Career.expressionLb.text);
		Run("wait 2.5");
		Assert.Equal("WinScreen", Game.Screen().name);
		Assert.Contains("[analytics] screen Win_CupcakeShop", Printed);
		Assert.Contains("[ads] cross-promotion banner shown", Printed);
		Assert.Contains("[ads] interstitial asked for", Printed);
	}

	[Fact]
	public void RunningOutOfTimeWarnsOnceThenSaysOopsAndShowsTheLoseScreen ()
	{
		// Twenty-two seconds in, time has not run out; a tenth of a second later it has.
		Run("PlayBtnClicked", "wait 2", "wait 20");
		Assert.False(Career.expressionLb.gameObject.activeSelf);
		Run("wait 0.1");
		Assert.Equal("Oops..", Career.expressionLb.text);
		Assert.Contains("[sound] plays timeout", Printed);
		// The warning loop starts only once, however many ticks ask for it.
		Assert.Single(Regex.Matches(Printed, "loops running_out_of_time"));
		Run("wait 2.5");
		Assert.Equal("LoseScreen", Game.Screen().name);
		Assert.Contains("[analytics] screen Lose_CupcakeShop", Printed);
		Assert.Contains("[ads] interstitial asked for", Printed);
	}

	[Theory]
	[InlineData("HomeBtnClicked", "MainMenu")]
	[InlineData("ContinueBtnClicked", "CareerMode")]
	public void TheWinScreenCountsTheDayAndTheDaysToTheNextUnlock (string button, string screen)
	{
		WinADay();
		Assert.Equal(1, Manager.TotalDaysCount);
		// After one day won, and with the first unlock on day 2, one day is left.
		Assert.Equal("1", Game.Screen().GetComponent<ScoreBoard>().itemUnlockLabel.text);
		Run(button);
		Assert.Equal(screen, Game.Screen().name);
	}

	[Fact]
	public void WinningOnAnUnlockDayShowsTheItemThenANewDayOffersIt ()
	{
		Manager.TotalDaysCount = 1;
		WinADay();
		// Reaching the first unlock day unlocks that item and hides the days-left label.
		Assert.False(Manager.itemsToUnlock[0].isLocked);
		Assert.False(Game.Screen().GetComponent<ScoreBoard>().itemUnlockLabel.gameObject.activeInHierarchy);
		Run("ContinueBtnClicked");
		NewItem newItem = Game.Screen().GetComponent<NewItem>();
		Assert.Equal("Red velvet", newItem.itemNameLb.text);
		Assert.Equal("3", newItem.unlockedItem.mainTexture.name);
		// The waiting flag is cleared once the unlock screen has shown the item.
		Assert.False(Manager.isNewItemUnlocked);
		Run("ContinuedButtonClicked");
		Assert.Equal("Day  3", Career.dayLb.text);
		Assert.True(Career.cupcakesItems[2].activeSelf);
	}

	[Theory]
	[InlineData(0, GameManager.DifficultyLevel.Training, 3)]
	[InlineData(4, GameManager.DifficultyLevel.BeginnerLevel, 4)]
	[InlineData(7, GameManager.DifficultyLevel.MidLevel, 3)]
	[InlineData(12, GameManager.DifficultyLevel.AdvancedLevel, 3)]
	public void TheWinScreenSetsTheHighestLevelPassedAndRaisesTheGoalEveryFifthDay (int daysWon, GameManager.DifficultyLevel level, int goal)
	{
		// Each row gives the days won before the screen opens; only the four-day row raises the
		// goal, to 4.
		Manager.TotalDaysCount = daysWon;
		ShowWinScreen();
		Assert.Equal(level, Manager.currDifficultyLevel);
		Assert.Equal(goal, Manager.CareerModeTarget);
	}

	[Fact]
	public void AfterTheLastUnlockTheWinScreenHidesTheDaysLeft ()
	{
		Manager.TotalDaysCount = 20;
		// An index past the last unlock day means there is nothing left to unlock.
		Manager.UnlockItemIndex = Manager.numOfDaysToUnlockItems.Length;
		ShowWinScreen();
		Assert.False(Game.Screen().GetComponent<ScoreBoard>().itemUnlockLabel.gameObject.activeInHierarchy);
	}

	[Theory]
	[InlineData("HomeBtnClicked", "MainMenu")]
	[InlineData("ReplayBtnClicked", "CareerMode")]
	public void TheLoseScreenGoesHomeOrReplaysTheSameDay (string button, string screen)
	{
		Manager.TotalDaysCount = 4;
		// Twenty-five seconds covers the order's delay, the clock running out and the Oops message
		// before the lose screen.
		Run("PlayBtnClicked", "wait 25");
		Assert.Equal("LoseScreen", Game.Screen().name);
		Run(button);
		Assert.Equal(screen, Game.Screen().name);
		// Losing leaves the days won unchanged, so a replay plays the same day.
		Assert.Equal(4, Manager.TotalDaysCount);
	}
}
