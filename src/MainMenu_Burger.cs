/*
 * Opening menu that plays background music with the banner hidden. Play routes through the
 * item-unlocked panel while an unlock is pending, otherwise to career mode, and two buttons open
 * external pages.
 */
using UnityEngine;

public class MainMenu_Burger : BasePanel 
{

	public UIInput deviceID;
	
	void Start () 
	{
		MRUtilities.Instance.LogScreen("MainMenu_CupcakeShop");
		MRUtilities.Instance.HideCrossPromoBanner();

		Singleton<SoundManager>.Instance.PlayBackgroundSound();
	}

	public void PlayBtnClicked ()
	{
		Singleton<SoundManager>.Instance.PlayButtonClickSound();
		// NewItem clears this flag before continuing to career mode, so the unlock panel appears
		// once per unlock.
		if ( Singleton<GameManager>.Instance.isNewItemUnlocked)
		{
			GameNavigationController.Instance.PushPanel(GameNavigationController.GameState.ItemUnlocked);
		}
		else
		{
			GameNavigationController.Instance.PushPanel(GameNavigationController.GameState.CareerMode);
		}
	}

	public void RateUsBtnClicked ()
	{
		Singleton<SoundManager>.Instance.PlayButtonClickSound();
		Application.OpenURL ("market://details?id=com.tiddygames.cupcakeshop");
	}

	public void MorefunBtnClicked ()
	{
		Singleton<SoundManager>.Instance.PlayButtonClickSound();
		Application.OpenURL ("market://search?q=pub:Callator+Games");
	}
	
}
