/*
 * A GuiWindow subclass that adds nothing of its own.
 */
using UnityEngine;

public class Gui_InitGame : GuiWindow {



}
