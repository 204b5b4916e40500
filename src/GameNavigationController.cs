using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Shows one screen at a time, made afresh from its prefab, over a stack of states; starting it
/// shows the main menu, which starts the game.
/// </summary>
public class GameNavigationController : MonoBehaviour
{
	public enum GameState { MainMenu, CareerMode, ItemUnlocked, WinScreen, LoseScreen }

	public static GameNavigationController Instance;

	// One screen prefab for each GameState, in its order.
	public GameObject[] panels;

	Stack<GameState> states = new Stack<GameState>();

	GameObject currentPanel;

	void Awake ()
	{
		Instance = this;
	}

	void Start ()
	{
		PushPanel(GameState.MainMenu);
	}

	public void PushPanel (GameState state)
	{
		states.Push(state);
		ShowPanel(state);
	}

	public void PopMenuToState (GameState state)
	{
		while (states.Peek() != state)
		{
			states.Pop();
		}
		ShowPanel(state);
	}

	void ShowPanel (GameState state)
	{
		if (currentPanel != null)
		{
			Destroy(currentPanel);
		}
		currentPanel = NGUITools.AddChild(gameObject, panels[(int)state]);
	}
}
