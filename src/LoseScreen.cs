/*
 * After a lost day this shows the banner, an interstitial and background music. Home pops back to
 * the main menu and Replay back to career mode.
 */
using UnityEngine;

public class LoseScreen : BasePanel 
{
	void Start () 
	{
		MRUtilities.Instance.LogScreen("Lose_CupcakeShop");
		MRUtilities.Instance.ShowCrossPromoBanner();
		MRUtilities.Instance.ShowInterstitialAd(true);
		
		Singleton<SoundManager>.Instance.PlayBackgroundSound();
	}
	
	public void HomeBtnClicked ()
	{
		GameNavigationController.Instance.PopMenuToState(GameNavigationController.GameState.MainMenu);
	}

	public void ReplayBtnClicked ()
	{
		GameNavigationController.Instance.PopMenuToState(GameNavigationController.GameState.CareerMode);

	}
}
