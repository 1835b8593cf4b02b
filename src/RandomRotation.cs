using UnityEngine;

public class RandomRotation : MonoBehaviour
{
	float roty;
	float rotx;
	float rotz;

	float speed = 5f;

	// Use this for initialization
	void Start ()
	{
		// Each axis gets a fixed rate between -10 and 10; times speed, that is at most 50 degrees
		// per second.
		rotx = Random.Range(-10f, 10f);
		roty = Random.Range(-10f, 10f);
		rotz = Random.Range(-10f, 10f);
	}
	
	// Update is called once per frame
	void Update ()
	{
		transform.Rotate(new Vector3(rotx * speed * Time.deltaTime, roty * speed * Time.deltaTime, rotz * speed * Time.deltaTime));
	}
}
