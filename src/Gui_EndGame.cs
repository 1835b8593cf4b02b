using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// All showing and hiding comes from GuiWindow's Open and Close.
/// </summary>
public class Gui_EndGame : GuiWindow {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
