/*
 * Base for UI panels shown and hidden through a CanvasGroup on the same object. Opening sets alpha
 * and enables input, and closing zeroes alpha and disables raycasts and interaction.
 */
using UnityEngine;
public abstract class GuiWindow : MonoBehaviour {
	public CanvasGroup canvas;
	
	public void Awake ()
	{
		canvas = GetComponent<CanvasGroup>();
	}
	
	public void Open ()
	{
		Debug.Log("Opening the " + gameObject.name);
		canvas.alpha = 1;
		canvas.blocksRaycasts = true;
		canvas.interactable = true;
	}
	
	//Sometimes we want this translucent
	public void Open (float alpha)
	{
		canvas.alpha = alpha;
		canvas.blocksRaycasts = true;
		canvas.interactable = true;
	}

	public void Close ()
	{
		canvas.alpha = 0;
		canvas.blocksRaycasts = false;
		canvas.interactable = false;
	}
}
