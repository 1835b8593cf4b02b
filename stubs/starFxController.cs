// Stand-in for starFxController (a star-effect asset): when enabled, after `delay` seconds it shows
// its first `ea` children (the stars) and hides the rest.
using System.Collections;
using UnityEngine;

public class starFxController : MonoBehaviour
{
	public int ea;
	public float delay;

	void OnEnable ()
	{
		StartCoroutine(ShowStars());
	}

	IEnumerator ShowStars ()
	{
		yield return new WaitForSeconds(delay);
		for (int i = 0; i < transform.childCount; i++)
			transform.GetChild(i).gameObject.SetActive(i < ea);
	}
}
