/*
 * After a won day, Start records the day and updates difficulty, unlocks and the goal in the
 * shared game state. It then shows how many days remain until the next unlock. Continue goes to
 * the unlock panel when one is pending, otherwise back to career mode.
 */
using UnityEngine;

public class ScoreBoard : BasePanel 
{
	int index;

	public UILabel 	itemUnlockLabel;

	public GameObject goodjobTxt, newrecordTxt, replayBtn, continueBtn, tick, cross, conffetiParticle;

	void Start () 
	{
		MRUtilities.Instance.LogScreen("Win_CupcakeShop");
		MRUtilities.Instance.ShowCrossPromoBanner();
		MRUtilities.Instance.ShowInterstitialAd(true);
		Singleton<SoundManager>.Instance.PlayBackgroundSound();

			// Must run before the label below, which reads the updated day count and unlock index.
			CheckValuesRelatedToModes();

		// With no unlock left there are no days to count down.
		if ( Singleton<GameManager>.Instance.isNewItemUnlocked || Singleton<GameManager>.Instance.UnlockItemIndex >= Singleton<GameManager>.Instance.numOfDaysToUnlockItems.Length)
		{

			itemUnlockLabel.transform.parent.gameObject.SetActive(false);
		}
		else
		{
			// For example, a next unlock at day 10 after 7 finished days shows 3.
			itemUnlockLabel.text =   (Singleton<GameManager>.Instance.numOfDaysToUnlockItems[ Singleton<GameManager>.Instance.UnlockItemIndex] - Singleton<GameManager>.Instance.TotalDaysCount).ToString();
		}

	}

	public void HomeBtnClicked ()
	{
		GameNavigationController.Instance.PopMenuToState(GameNavigationController.GameState.MainMenu);
	}

	public void ContinueBtnClicked ()
	{
		if ( Singleton<GameManager>.Instance.isNewItemUnlocked)
		{
			GameNavigationController.Instance.PushPanel(GameNavigationController.GameState.ItemUnlocked);
		}
		else
		{
			GameNavigationController.Instance.PopMenuToState(GameNavigationController.GameState.CareerMode);
		}
	}



	void CheckValuesRelatedToModes ()
	{

		// Each Start of this panel counts one finished day.
		Singleton<GameManager>.Instance.TotalDaysCount ++;

		// Checked from the highest threshold down, so each count gets the highest level it passed.
		if (Singleton<GameManager>.Instance.TotalDaysCount > Singleton<GameManager>.Instance.midLevelDays)
		{
			Singleton<GameManager>.Instance.currDifficultyLevel =  GameManager.DifficultyLevel.AdvancedLevel;
		}
		else if (Singleton<GameManager>.Instance.TotalDaysCount > Singleton<GameManager>.Instance.beginnerDays)
		{
			Singleton<GameManager>.Instance.currDifficultyLevel =  GameManager.DifficultyLevel.MidLevel;
		}
		else if (Singleton<GameManager>.Instance.TotalDaysCount > Singleton<GameManager>.Instance.trainingdays)
		{
			Singleton<GameManager>.Instance.currDifficultyLevel =  GameManager.DifficultyLevel.BeginnerLevel;
		}
		else
		{
			Singleton<GameManager>.Instance.currDifficultyLevel =  GameManager.DifficultyLevel.Training;
		}


		//unlocking items after passing specified levels
		if ( Singleton<GameManager>.Instance.UnlockItemIndex < Singleton<GameManager>.Instance.numOfDaysToUnlockItems.Length && Singleton<GameManager>.Instance.TotalDaysCount == Singleton<GameManager>.Instance.numOfDaysToUnlockItems[ Singleton<GameManager>.Instance.UnlockItemIndex])
		{
			Singleton<GameManager>.Instance.isNewItemUnlocked = true;
			Singleton<GameManager>.Instance.itemsToUnlock[ Singleton<GameManager>.Instance.UnlockItemIndex].isLocked = false;
			Singleton<GameManager>.Instance.UnlockItemIndex ++;
			
		}

		// Every fifth finished day raises the goal by one order, so days 5 and 10 each add one.
		if ( Singleton<GameManager>.Instance.TotalDaysCount % 5 == 0)
		{
			Singleton<GameManager>.Instance.CareerModeTarget ++;
		}

	}
	
}
