using UnityEngine;

public class SwarmCenter : MonoBehaviour
{

	public float speed;

	// Use this for initialization
	void Start ()
	{
		// A random starting yaw between 0 and 360 degrees.
		transform.Rotate(new Vector3(0,Random.Range(0f,360f),0));
	}
	
	// Update is called once per frame
	void Update ()
	{
		// speed is in degrees per second. For example, 30 makes a full turn in 12 seconds.
		transform.Rotate(new Vector3(0,speed*Time.deltaTime,0));
	}
}
