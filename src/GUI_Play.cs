/*
 * A GuiWindow subclass that adds nothing to the inherited open and close behaviour.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GUI_Play : GuiWindow {

}
