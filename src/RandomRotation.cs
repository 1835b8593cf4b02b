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
	}
	
	// Update is called once per frame
	void Update ()
	{
		transform.rotation = Quaternion.Euler(new Vector3(rotx * speed * Time.deltaTime, roty * speed * Time.deltaTime, rotz * speed * Time.deltaTime));
	}
}
