/*
 * Keeps a singleton list of GuiWindow objects and switches between them by matching part of their
 * GameObject names. OpenWindow closes every window, then opens each match and records the last
 * match as current. OpenScoreWindow relies on that current window to pass the star count to
 * Gui_Score.
 */
using System.Collections.Generic;
using UnityEngine;

public class GuiManager : MonoBehaviour {

	public List<GuiWindow> windows;
	public static GuiManager Instance;
	public GuiWindow currentWindowOpen;

	public void Start () {
		Instance = this;
		windows.AddRange(FindObjectsOfType<GuiWindow>());
	}
	
	public void OpenWindow (string window)
	{
		foreach (var w in windows) {
			w.Close();
			// Contains matches substrings, so "Play" would also match a window named "PlayerInfo".
			if (w.name.Contains(window)) {
				w.Open();
				currentWindowOpen = w;
			}
		}
	}
	
	public void CloseWindow (string windowName)
	{
		foreach (var w in windows) {
			if (w.name.Contains(windowName))
			{
					w.Close();
			}
		}
	}

	public void OpenPlayWindow ()
	{
		OpenWindow("Play");
	}
	
	public void OpenPauseWindow ()
	{
		OpenWindow("Pause");
	}
	
	public void OpenScoreWindow (int stars)
	{
		OpenWindow("Score");
		// This assumes the window last matched for "Score" has a Gui_Score component.
		currentWindowOpen.GetComponent<Gui_Score>().ShowStars(stars);
	}
	
	public void OpenLoadingWindow ()
	{
		OpenWindow("Loading");
	}
	public void OpenTutorialWindow ()
	{
		OpenWindow("Tutorial");
	}


}
