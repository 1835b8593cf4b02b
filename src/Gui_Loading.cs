using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

/// <summary>
/// GuiManager opens this by object name containing "Loading", not by type.
/// </summary>
public class Gui_Loading : GuiWindow {

	// Use this for initialization
	void Start () {
	}

	// Update is called once per frame
	void Update () {
	
	}
}
