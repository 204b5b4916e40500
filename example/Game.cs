/*
 * Drives the game from a console: Build puts the scene together in code, and Main runs one frame
 * so the navigation controller opens the main menu. After that, each typed line goes through
 * Command, and Print writes out the showing screen's labels, plus extra state on the career and
 * unlock screens. Command and Print both find the showing screen through Screen, which returns the
 * UI root's first child. Game time only moves when Engine.Run plays frames, so anything timed
 * needs an explicit wait.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

/// <summary>
/// Does Unity's part, which can't run here: builds the scene's objects, runs frames and lets a user
/// play by typed commands, one a line, printing what the screen shows after each.
/// </summary>
public static class Game
{
	public static void Main ()
	{
		Build();
		// A zero-second run still plays one frame, and in it the UI root's Start pushes the main
		// menu; before that frame the UI root has no child for Screen to return.
		Engine.Run(0);
		Print();
		string line;
		// ReadLine returns null at the end of input, which ends the loop; an empty line still goes
		// to Command.
		while ((line = Console.ReadLine()) != null)
		{
			Command(line);
			Print();
		}
	}

	/// <summary>
	/// The scene: a UI root with the navigation controller, and the five screen prefabs under an
	/// inactive holder, so that they never start themselves.
	/// </summary>
	public static void Build ()
	{
		// The first request creates the manager and runs its Awake, which fills itemsToUnlock; the
		// unlock screen's pictures below depend on that list.
		GameManager manager = Singleton<GameManager>.Instance;
		GameObject prefabs = new GameObject("prefabs");
		// Nothing under this inactive holder is active in the hierarchy, so the frame loop never
		// calls Start on it; only the copies that the controller makes under the UI root start.
		prefabs.SetActive(false);

		// Ingredient ids run from 1 in dictionary order through the five categories.
		var categories = new[] { manager.cupcake_cupcakesList, manager.cupcake_syrupsList, manager.cupcake_icingsList, manager.cupcake_sprinklesList, manager.cupcake_adonsList };
		List<GameManager.Item> items = categories.SelectMany(category => category.Values).ToList();
		// Each item gets a texture named by its position plus one, which is its id: with three
		// items per category the cupcakes are 1 to 3, the syrups 4 to 6 and the add-ons 13 to 15.
		Texture[] textures = items.Select((item, index) => new Texture { name = (index + 1).ToString() }).ToArray();

		// The references set here point into this prefab; when the prefab is copied, each
		// reference into its own hierarchy is redirected to the copy, while the textures, made
		// outside it, stay shared.
		GameplayCareerMode career = Child<GameplayCareerMode>(prefabs, "CareerMode");
		GameObject screen = career.gameObject;
		career.dayLb = Child<UILabel>(screen, "dayLb");
		career.goalLb = Child<UILabel>(screen, "goalLb");
		career.targetLb = Child<UILabel>(screen, "targetLb");
		// Inactive labels stay out of Print until the game activates them.
		career.endServiceLb = Child<UILabel>(screen, "endServiceLb", false);
		career.endServiceLb.text = "End of service";
		career.expressionLb = Child<UILabel>(screen, "expressionLb", false);
		career.scoreAddLb = Child<UILabel>(screen, "scoreAddLb");
		career.scoreAddLb.gameObject.AddComponent<TweenAlpha>();
		career.scoreAddLb.gameObject.AddComponent<TweenPosition>();
		career.scoreAddLb.gameObject.AddComponent<TweenScale>();
		career.Cupcake = Child<TweenScale>(screen, "Cupcake").gameObject;
		career.Cupcake.AddComponent<TweenAlpha>();
		career.tray = Child<TweenPosition>(screen, "tray").gameObject;
		career.itemTxt = Child<UITexture>(screen, "itemTxt", false);
		career.itemTxt.gameObject.AddComponent<Animation>();
		career.clockFiller = Child<UITexture>(screen, "clockFiller");
		career.transparentImage = Child<TweenAlpha>(screen, "transparentImage").gameObject;
		career.ticks = new[] { Child(screen, "tick", false) };
		career.coinParticles = Child(screen, "coinParticles", false);
		// Order treats the first active set, set n, as an order of n + 2 layers, so set 0 asks for
		// two ingredients and set 3 for all five layers made below.
		career.optionSets = new GameObject[4];
		for (int set = 0; set < career.optionSets.Length; set++)
		{
			career.optionSets[set] = Child(screen, "optionSet", false);
			GameObject cupcake = Child(career.optionSets[set], "cupcake");
			for (int layer = 0; layer < 5; layer++)
			{
				Child<UITexture>(cupcake, "layer").gameObject.AddComponent<TweenScale>();
			}
		}
		// Each ingredient is a direct child of the screen named by its id, which is where Command
		// looks for it; the collider is what makes it clickable.
		GameObject[] ingredients = textures.Select(texture => Child(screen, texture.name)).ToArray();
		career.itemsColliders = ingredients.Select(ingredient => ingredient.AddComponent<Collider>()).ToArray();
		foreach (GameObject ingredient in ingredients)
		{
			// The guide hand starts hidden; Print lists the ingredients whose hand is showing.
			Child(ingredient, "hand", false);
			Child<TweenAlpha>(ingredient, "highlight");
		}
		int[] counts = categories.Select(category => category.Count).ToArray();
		// Part slices one category out of an id-ordered array by skipping the sizes of the
		// categories before it: for icings, category 2, it skips 3 + 3 and takes 3, giving ids 7
		// to 9.
		T[] Part<T> (T[] all, int category) => all.Skip(counts.Take(category).Sum()).Take(counts[category]).ToArray();
		career.cupcakesItems = Part(ingredients, 0);
		career.syrupsItems = Part(ingredients, 1);
		career.icingsItems = Part(ingredients, 2);
		career.sprinklesItems = Part(ingredients, 3);
		career.adonsItems = Part(ingredients, 4);
		career.availableCupcakes = Part(textures, 0);
		career.availableSyrups = Part(textures, 1);
		career.availableIcings = Part(textures, 2);
		career.availableSprinkles = Part(textures, 3);
		career.availableAdons = Part(textures, 4);

		ScoreBoard win = Child<ScoreBoard>(prefabs, "WinScreen");
		win.itemUnlockLabel = Child<UILabel>(Child(win.gameObject, "itemUnlock"), "itemUnlockLabel");

		NewItem unlock = Child<NewItem>(prefabs, "ItemUnlocked");
		unlock.itemNameLb = Child<UILabel>(unlock.gameObject, "itemNameLb");
		unlock.unlockedItem = Child<UITexture>(unlock.gameObject, "unlockedItem");
		// A locked item's picture is the texture at that item's position in the full list, so Red
		// velvet, the third cupcake, shows texture 3.
		unlock.items = manager.itemsToUnlock.Select(item => textures[items.IndexOf(item)]).ToArray();

		// Adding the controller runs its Awake, which sets the static Instance that Screen reads;
		// its Start waits for the first frame.
		GameNavigationController navigation = new GameObject("UI Root").AddComponent<GameNavigationController>();
		// The order here must match GameState, because the controller indexes this array by state.
		navigation.panels = new[] { Child<MainMenu_Burger>(prefabs, "MainMenu").gameObject, screen, unlock.gameObject, win.gameObject, Child<LoseScreen>(prefabs, "LoseScreen").gameObject };
	}

	/// <summary>
	/// An inactive child keeps everything under it out of the hierarchy, and so out of Start,
	/// clicks and Print.
	/// </summary>
	static GameObject Child (GameObject parent, string name, bool active = true)
	{
		GameObject child = new GameObject(name);
		child.transform.parent = parent.transform;
		child.SetActive(active);
		return child;
	}

	static T Child<T> (GameObject parent, string name, bool active = true) where T : Component, new()
	{
		return Child(parent, name, active).AddComponent<T>();
	}

	public static GameObject Screen ()
	{
		// The controller destroys the old panel, which detaches it, before it adds the new one, so
		// the showing screen is the first child.
		return GameNavigationController.Instance.transform.GetChild(0).gameObject;
	}

	/// <summary>
	/// `wait SECONDS`, or a handler of the screen that shows, with an ingredient's id where it takes
	/// an object: as NGUI does, a click on a hidden object or one whose collider is off does nothing.
	/// </summary>
	public static void Command (string line)
	{
		// Repeated spaces are dropped, so "wait  2" still splits into two words.
		string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		// The invariant culture reads 1.5 as one and a half, whatever the machine's locale.
		if (words.Length == 2 && words[0] == "wait" && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds))
		{
			Engine.Run(seconds);
			return;
		}
		BasePanel panel = Screen().GetComponent<BasePanel>();
		// Only public methods whose names end in Clicked can be called; they are found by
		// reflection on the showing panel's own type.
		var handler = words.Length > 0 && words[0].EndsWith("Clicked") ? panel.GetType().GetMethod(words[0]) : null;
		GameObject item = words.Length == 2 ? panel.transform.Find(words[1])?.gameObject : null;
		// A line is rejected when there is no such handler, when the word count doesn't match the
		// handler's parameters (a bare handler takes none, one with an id takes one), or when the
		// id names no child that has a collider.
		if (handler == null || handler.GetParameters().Length != words.Length - 1 || (words.Length == 2 && (item == null || item.GetComponent<Collider>() == null)))
		{
			Console.WriteLine("unknown command: " + line);
			return;
		}
		// A click on a hidden ingredient, or one whose collider is disabled, is dropped without
		// any message.
		if (item == null || (item.activeInHierarchy && item.GetComponent<Collider>().enabled))
		{
			handler.Invoke(panel, item == null ? null : new object[] { item });
			// One frame lets a newly shown screen run its Start before Print reads it.
			Engine.Run(0);
		}
	}

	/// <summary>
	/// The ingredient ids of the order that shows, in the order to pick them.
	/// </summary>
	public static string[] Order (GameplayCareerMode career)
	{
		int set = Array.FindIndex(career.optionSets, optionSet => optionSet.activeSelf);
		if (set < 0)
		{
			return new string[0];
		}
		Transform cupcake = career.optionSets[set].transform.Find("cupcake");
		// For set n, the first n + 2 layers of its cupcake are read by name, so set 1 gives three
		// ids.
		return Enumerable.Range(0, set + 2).Select(layer => cupcake.GetChild(layer).gameObject.name).ToArray();
	}

	static IEnumerable<Transform> Children (Transform parent)
	{
		return Enumerable.Range(0, parent.childCount).Select(parent.GetChild);
	}

	/// <summary>
	/// Labels print depth first, a parent before the labels inside it; an empty label is skipped
	/// but its children are still searched.
	/// </summary>
	static void PrintLabels (Transform parent)
	{
		foreach (Transform child in Children(parent))
		{
			UILabel label = child.GetComponent<UILabel>();
			if (label != null && child.gameObject.activeInHierarchy && !string.IsNullOrEmpty(label.text))
			{
				Console.WriteLine(child.gameObject.name + ": " + label.text);
			}
			PrintLabels(child);
		}
	}

	public static void Print ()
	{
		GameObject screen = Screen();
		Console.WriteLine("== " + screen.name + " ==");
		PrintLabels(screen.transform);
		GameplayCareerMode career = screen.GetComponent<GameplayCareerMode>();
		if (career != null)
		{
			Console.WriteLine("order: " + string.Join(" ", Order(career)));
			// These are the layers already on the cupcake being built, each given by its texture's
			// name.
			Console.WriteLine("layers: " + string.Join(" ", Children(career.Cupcake.transform).Select(layer => layer.GetComponent<UITexture>().mainTexture.name)));
			Console.WriteLine("hand on: " + string.Join(" ", career.itemsColliders.Where(item => item.transform.Find("hand").gameObject.activeSelf).Select(item => item.gameObject.name)));
			// The clock prints with two decimals, 1.00 when full.
			Console.WriteLine("clock: " + career.clockFiller.fillAmount.ToString("0.00", CultureInfo.InvariantCulture));
		}
		NewItem newItem = screen.GetComponent<NewItem>();
		if (newItem != null)
		{
			Console.WriteLine("picture: " + newItem.unlockedItem.mainTexture.name);
		}
	}
}
