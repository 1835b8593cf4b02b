/*
 * Pressing T runs a coroutine that screenshots the current prop, then spawns each prefab in turn
 * at the first prop's starting pose, screenshots it, waits two seconds and destroys it.
 */
using UnityEngine;
using System.Collections;

public class SnapShotCreatorSimple : MonoBehaviour
{
	public GameObject propPosition;
	public GameObject[] gameObjects;
	public Vector3 StartingPosition;
	public Vector3 StartingRotation;
	public string directory;

	public void Start()
	{
		StartingPosition = propPosition.transform.position;
		StartingRotation = propPosition.transform.eulerAngles;
	}

	public IEnumerator TakeScreenShots()
	{

		Application.CaptureScreenshot(directory+propPosition.name);
		for (int i = 0; i < gameObjects.Length; i++)
		{
			propPosition.transform.position = Vector3.zero;
			GameObject go = Instantiate(gameObjects[i],StartingPosition,Quaternion.Euler(StartingRotation));
			Debug.Log(go);
			propPosition = go;
			Application.CaptureScreenshot(directory + propPosition.name +".png");
			Debug.Log("Screen shot taken  ::" +propPosition.name +".png" );
			// CaptureScreenshot writes at frame end, so the wait keeps the copy alive until after
			// that.
			yield return new WaitForSeconds(2);
			Destroy(propPosition.gameObject);
		}
	}

	public void Update()
	{
		if(Input.GetKeyDown(KeyCode.T))
			StartCoroutine(TakeScreenShots());
	}
}
