/*
 * Plays a sprite sequence on an Image each time the object is enabled and restarts the sequence
 * when IsRepeatable is set. Disabling the object stops playback.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class ImagePlayer : MonoBehaviour
{
	public Image image;
	public bool IsRepeatable = false;
	public float frameRate;
	public Sprite[] sprites;

	void OnEnable()
	{
		StartCoroutine(PlayNextFile());
	}

	void OnDisable()
	{
		StopAllCoroutines();
	}

	public IEnumerator PlayNextFile()
	{
		for(int i = 0; i < sprites.Length; i++)
		{
			image.sprite = sprites[i];
			// With a frameRate of 10, each sprite stays for 0.1 s. A frameRate of 0 gives an
			// infinite wait, so the first sprite stays.
			yield return new WaitForSeconds(1 / frameRate);
		}

		if (IsRepeatable)
			StartCoroutine(PlayNextFile());
	}
}
