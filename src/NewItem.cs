/*
 * Shows the name and picture of the item unlocked last, clears the pending-unlock flag and then
 * continues to career mode.
 */
using UnityEngine;

public class NewItem : BasePanel 
{

	public UILabel itemNameLb;

	public UITexture unlockedItem;

	public Texture[] items;


	// Use this for initialization
	void Start () 
	{
		MRUtilities.Instance.LogScreen("NewItemUnlocked_CupcakeShop");
		MRUtilities.Instance.HideCrossPromoBanner();

		Singleton<GameManager>.Instance.isNewItemUnlocked = false;
		// ScoreBoard increments UnlockItemIndex right after unlocking, so minus one selects the
		// item just unlocked.
		itemNameLb.text = Singleton<GameManager>.Instance.itemsNames[ Singleton<GameManager>.Instance.UnlockItemIndex-1];

		unlockedItem.mainTexture = items[Singleton<GameManager>.Instance.UnlockItemIndex-1];
	}


	public void ContinuedButtonClicked ()
	{
		Singleton<SoundManager>.Instance.PlayButtonClickSound();
		GameNavigationController.Instance.PushPanel(GameNavigationController.GameState.CareerMode);
	}
}
