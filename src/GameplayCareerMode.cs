/*
 * Runs one day of career mode. After two seconds it shows a random order of stacked ingredients,
 * and the player must tap ingredient buttons in that order while a 20-second clock runs. A correct
 * tap adds a layer to the cupcake. A wrong tap clears the layers and restarts the same order from
 * a saved copy. A finished order scores a point, resets the clock and deals a new order, and
 * reaching the day's goal leads to the win panel, while an empty clock leads to the lose panel.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GameplayCareerMode : BasePanel 
{

	/// <summary>
	/// The available counts hold how many entries of each ingredient category are unlocked and
	/// bound the random picks for an order; currentOption is the index of the active order layout,
	/// which also sets how many layers the order has.
	/// </summary>
	int  availableItemsCount, currentOption, rndIndex,availableAdonsCount ,availableIcingCount ,availableCupcakesCount,availableSyrupsCount ,	availableSprinklesCount;
	
	GameObject itemClone,coinParticlesClone;

	/// <summary>
	/// itemsInOption holds the ingredient IDs still to be tapped, head first, and shrinks on each
	/// correct tap; itemsInOptionMirror keeps the whole order so a wrong tap can refill it.
	/// </summary>
	List<int> itemsInOption, itemsInOptionMirror, rndList;

	/// <summary>
	/// isFirstTime stays true until the first correct tap of the current attempt at an order.
	/// </summary>
	bool isHandVisible = true, isFirstTime = true;

	/// <summary>
	/// currCountdownValue counts tenths of a second left; currScoreValue counts orders finished
	/// this day.
	/// </summary>
	[HideInInspector]
	public int currCountdownValue, currTargetValue, currScoreValue;

	int depthValue = 7;

	public UILabel timerLb, targetLb, scoreLb, dayLb, goalLb, endServiceLb, scoreAddLb, expressionLb;

	public GameObject Cupcake, tray;

	public UITexture itemTxt, clockFiller;

	public Texture[] availableCupcakes, availableSyrups, availableIcings, availableSprinkles, availableAdons;

	public GameObject[] optionSets, cupcakesItems, syrupsItems, icingsItems, sprinklesItems, adonsItems;

	/// <summary>
	/// Indexed by ingredient ID minus one, so ID 3 finds its button at index 2.
	/// </summary>
	public Collider[] itemsColliders;

	public GameObject coinParticles, transparentImage, highlightImage;

	public GameObject[] ticks;

	public Vector3[] shakePiecesPos;

	public float offset = 15f;
	
	void Start () 
	{
		MRUtilities.Instance.LogScreen("CareerMode_CupcakeShop");
		MRUtilities.Instance.HideCrossPromoBanner();
		Singleton<SoundManager>.Instance.StopOneShotGameLoop();
		Singleton<GameManager>.Instance.gameMode = GameManager.GameMode.CareerMode;
		Singleton<GameManager>.Instance.numOfCupcakes = 0;
		Singleton<GameManager>.Instance.currScoreTimerMode = 0;
		transparentImage.GetComponent<TweenAlpha>().PlayForward ();

		dayLb.text = "Day  " + (Singleton<GameManager>.Instance.TotalDaysCount+1);
		goalLb.text = "Goal: " + Singleton<GameManager>.Instance.CareerModeTarget;

		// TotalDaysCount counts finished days from zero, so the hand hint shows on days 1 to 3 and
		// is hidden from day 4.
		if (Singleton<GameManager>.Instance.TotalDaysCount > 2 )
		{
			isHandVisible = false;
		}

		InitializeArray ();

		targetLb.text= "0/"+ Singleton<GameManager>.Instance.CareerModeTarget;
		rndList = new List<int>();
		itemsInOption = new List<int>();
		itemsInOptionMirror =  new List<int>();
		StartCoroutine ( StartGame ());
	}

	public IEnumerator StartGame ()
	{
		yield return new WaitForSeconds (2.0f);
		// Integer Random.Range excludes its upper bound, so a set value of 2 gives option 0 or 1,
		// a two- or three-layer order.
		currentOption = Random.Range(0,Singleton<GameManager>.Instance.levelDifficultySets[ Singleton<GameManager>.Instance.currDifficultyLevel]);
		optionSets[currentOption].SetActive(true);
		AssignIngredientItemsToOptions(availableCupcakes,"cupcake", itemsInOption);

		
		// 200 ticks of 0.1 s make 20 seconds, and 200 steps of 0.005 empty the clock fill from 1
		// to 0.
		currCountdownValue = 200;
		StartCoroutine ( StartCountdown ());
		// Saves the full order before any tap consumes it, so PressedWrongOption can restore it.
		PopulateMirrorLists();
		if ( isHandVisible && itemsInOption.Count > 0)
		{
			itemsColliders[itemsInOption[0]-1].transform.Find("hand").gameObject.SetActive(true);
		}
	}

	public IEnumerator StartCountdown ()
	{
		// Runs until the value drops below zero, so the loss fires one tick after reaching zero;
		// the first order and each finished one set the value to 200.
		while ( currCountdownValue >= 0 )
		{
			yield return new WaitForSeconds (0.1f);
			currCountdownValue--;
			clockFiller.fillAmount -= 0.005f;
			// Below 70 ticks, the last 7 seconds, the warning sound plays on every tick.
			if (currCountdownValue < 70)
			{
				Singleton<SoundManager>.Instance.PlayRunningOutofTimeSound();
			}

		}
		GameLost();
	}

	/// <summary>
	/// Counts unlocked entries in each of the five ingredient lists and hides the button of each
	/// locked one, matching buttons to entries by their position in the key enumeration, so each
	/// button array must follow its list's key order.
	/// </summary>
	public void InitializeArray ()
	{
		int index = 0;
		foreach (string key in Singleton<GameManager>.Instance.cupcake_cupcakesList.Keys) 
		{
			if ( ! Singleton<GameManager>.Instance.cupcake_cupcakesList[key].isLocked)
			{
				availableCupcakesCount++;
			}
			else
			{
				cupcakesItems[index].SetActive(false);
			}
			index++;
		}
		
		index = 0;
		foreach (string key in Singleton<GameManager>.Instance.cupcake_syrupsList.Keys) 
		{
			if ( ! Singleton<GameManager>.Instance.cupcake_syrupsList[key].isLocked)
			{
				availableSyrupsCount++;
			}
			else
			{
				syrupsItems[index].SetActive(false);
			}
			index++;
		}
		index = 0;
		foreach (string key in Singleton<GameManager>.Instance.cupcake_icingsList.Keys) 
		{
			if ( ! Singleton<GameManager>.Instance.cupcake_icingsList[key].isLocked)
			{
				availableIcingCount++;
			}
			else
			{
				icingsItems[index].SetActive(false);
			}
			index++;
		}
		index = 0;
		foreach (string key in Singleton<GameManager>.Instance.cupcake_sprinklesList.Keys) 
		{
			if ( ! Singleton<GameManager>.Instance.cupcake_sprinklesList[key].isLocked)
			{
				availableSprinklesCount++;
			}
			else
			{
				sprinklesItems[index].SetActive(false);
			}
			index++;
		}
		index = 0;
		foreach (string key in Singleton<GameManager>.Instance.cupcake_adonsList.Keys) 
		{
			if ( ! Singleton<GameManager>.Instance.cupcake_adonsList[key].isLocked)
			{
				availableAdonsCount++;
			}
			else
			{
				adonsItems[index].SetActive(false);
			}
			index++;
		}
	}


	/// <summary>
	/// Fills the slots under the active layout's itemTag child with random textures and appends
	/// each texture name, parsed as an integer ID, to itemsList in slot order, which becomes the
	/// tap order. The checks are cumulative: option 0 gives cupcake and syrup, 1 adds icing, 2
	/// sprinkles, 3 an add-on, so option 2 appends four IDs. Each pick comes from the first N
	/// textures of its array, N being that category's unlocked count; a non-numeric texture name
	/// makes int.Parse throw.
	/// </summary>
	void AssignIngredientItemsToOptions(Texture[] itemsArray, string itemTag, List<int> itemsList)
	{
		if ( currentOption >= 0)
		{
			rndIndex = Random.Range(0, availableCupcakesCount);
			optionSets[currentOption].transform.Find(itemTag).GetChild(0).GetComponent<UITexture>().mainTexture = availableCupcakes[rndIndex];
			optionSets[currentOption].transform.Find(itemTag).GetChild(0).GetComponent<UITexture>().MakePixelPerfect();
			// Rewinding before playing makes the pop-in animation repeat for every new order in
			// the same slot.
			optionSets[currentOption].transform.Find(itemTag).GetChild(0).GetComponent<TweenScale>().ResetToBeginning();
			optionSets[currentOption].transform.Find(itemTag).GetChild(0).GetComponent<TweenScale>().PlayForward();
			optionSets[currentOption].transform.Find(itemTag).GetChild(0).name = availableCupcakes[rndIndex].name;
			itemsList.Add(int.Parse(availableCupcakes[rndIndex].name));
			rndIndex = Random.Range(0, availableSyrupsCount);
			optionSets[currentOption].transform.Find(itemTag).GetChild(1).GetComponent<UITexture>().mainTexture = availableSyrups[rndIndex];
			optionSets[currentOption].transform.Find(itemTag).GetChild(1).GetComponent<UITexture>().MakePixelPerfect();
			optionSets[currentOption].transform.Find(itemTag).GetChild(1).GetComponent<TweenScale>().ResetToBeginning();
			optionSets[currentOption].transform.Find(itemTag).GetChild(1).GetComponent<TweenScale>().PlayForward();
			optionSets[currentOption].transform.Find(itemTag).GetChild(1).name = availableSyrups[rndIndex].name;
			itemsList.Add(int.Parse(availableSyrups[rndIndex].name));
		}
		if ( currentOption >= 1)
		{
			rndIndex = Random.Range(0, availableIcingCount);
			optionSets[currentOption].transform.Find(itemTag).GetChild(2).GetComponent<UITexture>().mainTexture = availableIcings[rndIndex];
			optionSets[currentOption].transform.Find(itemTag).GetChild(2).GetComponent<UITexture>().MakePixelPerfect();
			optionSets[currentOption].transform.Find(itemTag).GetChild(2).GetComponent<TweenScale>().ResetToBeginning();
			optionSets[currentOption].transform.Find(itemTag).GetChild(2).GetComponent<TweenScale>().PlayForward();
			optionSets[currentOption].transform.Find(itemTag).GetChild(2).name = availableIcings[rndIndex].name;
			itemsList.Add(int.Parse(availableIcings[rndIndex].name));
		}
		if ( currentOption >= 2)
		{
			rndIndex = Random.Range(0, availableSprinklesCount);
			optionSets[currentOption].transform.Find(itemTag).GetChild(3).GetComponent<UITexture>().mainTexture = availableSprinkles[rndIndex];
			optionSets[currentOption].transform.Find(itemTag).GetChild(3).GetComponent<UITexture>().MakePixelPerfect();
			optionSets[currentOption].transform.Find(itemTag).GetChild(3).GetComponent<TweenScale>().ResetToBeginning();
			optionSets[currentOption].transform.Find(itemTag).GetChild(3).GetComponent<TweenScale>().PlayForward();
			optionSets[currentOption].transform.Find(itemTag).GetChild(3).name = availableSprinkles[rndIndex].name;
			itemsList.Add(int.Parse(availableSprinkles[rndIndex].name));
		}
		if ( currentOption >= 3)
		{
			rndIndex = Random.Range(0, availableAdonsCount);
			optionSets[currentOption].transform.Find(itemTag).GetChild(4).GetComponent<UITexture>().mainTexture = availableAdons[rndIndex];
			optionSets[currentOption].transform.Find(itemTag).GetChild(4).GetComponent<UITexture>().MakePixelPerfect();
			optionSets[currentOption].transform.Find(itemTag).GetChild(4).GetComponent<TweenScale>().ResetToBeginning();
			optionSets[currentOption].transform.Find(itemTag).GetChild(4).GetComponent<TweenScale>().PlayForward();
			optionSets[currentOption].transform.Find(itemTag).GetChild(4).name = availableAdons[rndIndex].name;
			itemsList.Add(int.Parse(availableAdons[rndIndex].name));
		}
	}
	
	/// <summary>
	/// Receives the tapped button, whose name is its ingredient ID. A match with the head of
	/// itemsInOption adds a layer; anything else counts as a wrong tap.
	/// </summary>
	public void IngredientsItemClicked (GameObject item)
	{
		if ( itemsInOption.Count > 0 && int.Parse(item.name) == itemsInOption[0])
		{
			// Sounds are indexed from zero, IDs from one.
			Singleton<SoundManager>.Instance.PlayItemSound(int.Parse(item.name)-1);
			// A first pick during a wrong pick's 0.26 s fade clears the old pieces now, so the delayed
			// destroy can't take the new one.
			if ( isFirstTime )
			{
				CancelInvoke("DestroyCupcakeItems");
				DestroyCupcakeItems();
			}

			// itemTxt serves as a template: it takes the ingredient's texture and is then cloned
			// under Cupcake as a new layer, so the texture must be set before AddChild.
			itemTxt.mainTexture = Resources.Load<Texture>("items/" + item.name);
			itemsInOption.RemoveAt(0);
			itemClone = NGUITools.AddChild(Cupcake, itemTxt.gameObject);
			itemClone.GetComponent<UITexture>().MakePixelPerfect();
			itemClone.SetActive(true);

			if ( ! itemClone.GetComponent<Animation>().isPlaying)
			{
				itemClone.GetComponent<Animation>().Play();
			}
			isFirstTime = false;
			// The hint moves to the next ingredient. When that is the same button, the hide below
			// would undo this, so the last check turns its hand back on.
			if ( isHandVisible && itemsInOption.Count > 0)
			{
				itemsColliders[itemsInOption[0]-1].transform.Find("hand").gameObject.SetActive(true);
			}
			if ( isHandVisible )
			{
				item.transform.Find("hand").gameObject.SetActive(false);
			}
			if (isHandVisible && itemsInOption.Count > 0 && itemsInOption[0] == int.Parse(item.name))
			{
				item.transform.Find("hand").gameObject.SetActive(true);
			}

			// Order done: colliders stay off during the 1.5 s before ShowNextOption, because a tap
			// now would fall into the wrong-tap branch and refill the order.
			if ( itemsInOption.Count == 0)
			{
				Singleton<SoundManager>.Instance.PlayTargetDoneSound();
				tray.GetComponent<TweenPosition>().PlayForward(); 
				DisableColliders();
				currScoreValue++;
				ShowCoinParticles();
				targetLb.text = currScoreValue + "/" + Singleton<GameManager>.Instance.CareerModeTarget;
				Invoke("ShowNextOption",1.5f);
				ticks[0].SetActive(true);
			}
		}
		else
		{
			// The expected button flashes only while no layer has been placed yet; a wrong tap on
			// a partly built cupcake plays the trash sound instead.
			if ( isFirstTime && itemsInOption.Count > 0 && itemsInOption[0] != int.Parse(item.name))
			{
				itemsColliders[itemsInOption[0]-1].transform.Find("highlight").GetComponent<TweenAlpha>().ResetToBeginning();
				itemsColliders[itemsInOption[0]-1].transform.Find("highlight").GetComponent<TweenAlpha>().PlayForward();
				Singleton<SoundManager>.Instance.PlayWrongOptionSound();

			}
			else
			{
				Singleton<SoundManager>.Instance.PlayTrashSound();
			}
			if ( isHandVisible && itemsInOption.Count > 0)
			{
				itemsColliders[itemsInOption[0]-1].transform.Find("hand").gameObject.SetActive(false);
			}
			PressedWrongOption();
		}
	}
	/// <summary>
	/// Deals the next order: it resets the timer, the clock fill and the tap state, removes the
	/// built layers and activates a newly chosen layout. It is invoked after the last tap of an
	/// order, so itemsInOption is already empty and receives a fresh list.
	/// </summary>
	void ShowNextOption ()
	{
		Singleton<GameManager>.Instance.numOfCupcakes++;
		Singleton<SoundManager>.Instance.StopInGameLoop();
		isFirstTime = true;
		depthValue =7 ;
		ticks[0].SetActive(false);
		clockFiller.fillAmount = 1;
		currCountdownValue = 200;
		NGUITools.DestroyChildren(Cupcake.transform);
		optionSets[currentOption].SetActive(false);
		currentOption = Random.Range(0, Singleton<GameManager>.Instance.levelDifficultySets[Singleton<GameManager>.Instance.currDifficultyLevel]);

		optionSets[currentOption].SetActive(true);
		// The score rises by one per order, so equality holds exactly when the goal is met.
		if ( currScoreValue == Singleton<GameManager>.Instance.CareerModeTarget)
		{
			GameWin();
		}
		itemsInOptionMirror.Clear();
		rndList.Clear();

		AssignIngredientItemsToOptions(availableCupcakes,"cupcake", itemsInOption);

		

		PopulateMirrorLists();
		EnableColliders();
		if ( isHandVisible && itemsInOption.Count > 0)
		{
			itemsColliders[itemsInOption[0]-1].transform.Find("hand").gameObject.SetActive(true);
		}
	}


	/// <summary>
	/// Restarts the current order after a wrong tap while the clock keeps running. The cupcake
	/// plays its fade tweens, the IDs are refilled from the mirror in the original order, and the
	/// layers are removed 0.26 s later.
	/// </summary>
	void PressedWrongOption ()
	{
		depthValue =7 ;
		ticks[0].SetActive(false);
		isFirstTime = true;
		Cupcake.GetComponent<TweenScale>().PlayForward();
		Cupcake.GetComponent<TweenAlpha>().PlayForward();
		// Cleared first because PopulateLists appends, which would leave stale IDs ahead of the
		// full order.
		itemsInOption.Clear();
		PopulateLists();
		if ( isHandVisible && itemsInOption.Count > 0)
		{
			itemsColliders[itemsInOption[0]-1].transform.Find("hand").gameObject.SetActive(true);
		}
		Invoke("DestroyCupcakeItems",0.26f);
		
	}
	
	void DestroyCupcakeItems ()
	{
		NGUITools.DestroyChildren(Cupcake.transform);
		Cupcake.GetComponent<TweenScale>().ResetToBeginning();
		Cupcake.GetComponent<TweenAlpha>().ResetToBeginning();
	} 
	
	
	/// <summary>
	/// The two copy methods work in opposite directions and both append without clearing, so each
	/// caller empties the target list first.
	/// </summary>
	void PopulateMirrorLists ()
	{
		foreach (int item in itemsInOption)
		{
			itemsInOptionMirror.Add(item);
		}
	}
	
	
	void PopulateLists ()
	{
		foreach (int item in itemsInOptionMirror)
		{
			itemsInOption.Add(item);
		}
	}

	void GameWin ()
	{
		Singleton<SoundManager>.Instance.StopInGameLoop();
		transparentImage.GetComponent<TweenAlpha>().delay = 0f;
		transparentImage.GetComponent<TweenAlpha>().duration = 1.5f;
		// Reverses the overlay fade that Start played forward, with the delay removed and over 1.5
		// s; the win panel follows 2.5 s later.
		transparentImage.GetComponent<TweenAlpha>().PlayReverse();

		endServiceLb.gameObject.SetActive(true);
		expressionLb.text = "Impressive";
		expressionLb.gameObject.SetActive (true);

		StartCoroutine ( ShowGameWinScreen ());
	}
	
	
	void EnableColliders ()
	{
		foreach (Collider collider in itemsColliders)
		{
			collider.enabled = true;
		}
	}

	public IEnumerator ShowGameWinScreen ()
	{
		yield return new WaitForSeconds (2.5f);
		GameNavigationController.Instance.PushPanel ( GameNavigationController.GameState.WinScreen);
	}
	
	
	int GenerateUniqueRandomNumber ()
	{
		int rndValue;
		int rndIndex  = Random.Range(0, rndList.Count);
		rndValue = rndList[rndIndex];
		rndList.Remove(rndValue);
		return rndValue;
	}
	
	void DisableColliders ()
	{
		foreach(Collider collider in itemsColliders)
		{
			collider.enabled = false;
		}
	}

	/// <summary>
	/// The floating label shows the running score, so the third order shows "+3". Each tween is
	/// rewound so it replays on every order, and a coin effect is cloned under this panel at a
	/// fixed local position.
	/// </summary>
	void ShowCoinParticles ()
	{
		Singleton<SoundManager>.Instance.PlayCoinsSound();

		scoreAddLb.text = "+" + currScoreValue;
		scoreAddLb.GetComponent<TweenAlpha>().ResetToBeginning();
		scoreAddLb.GetComponent<TweenAlpha>().PlayForward();
		scoreAddLb.GetComponent<TweenPosition>().ResetToBeginning();
		scoreAddLb.GetComponent<TweenPosition>().PlayForward();
		scoreAddLb.GetComponent<TweenScale>().ResetToBeginning();
		scoreAddLb.GetComponent<TweenScale>().PlayForward();
		coinParticlesClone = NGUITools.AddChild (this.gameObject, coinParticles);
		coinParticlesClone.transform.localPosition = new Vector3(0f, 558f, 0f);
		coinParticlesClone.transform.localRotation = Quaternion.Euler(90f, 0f, 0f);
		coinParticlesClone.SetActive (true);
	}

	/// <summary>
	/// Called by StartCountdown when the clock runs out; it ends the day like GameWin but plays the
	/// timeout sound and pushes the lose panel.
	/// </summary>
	void GameLost ()
	{
		Singleton<SoundManager>.Instance.PlayTimeoutSound();
		Singleton<SoundManager>.Instance.StopInGameLoop();
		transparentImage.GetComponent<TweenAlpha>().delay = 0f;
		transparentImage.GetComponent<TweenAlpha>().duration = 1.5f;
		transparentImage.GetComponent<TweenAlpha>().PlayReverse();
		
		endServiceLb.gameObject.SetActive(true);
		expressionLb.text = "Oops..";
		expressionLb.gameObject.SetActive (true);

		StartCoroutine ( ShowGameLoseScreen ());
	}
	public IEnumerator ShowGameLoseScreen ()
	{
		yield return new WaitForSeconds (2.5f);
		GameNavigationController.Instance.PushPanel ( GameNavigationController.GameState.LoseScreen);
	}
}
