// Stand-in for bl_CameraOrbit (a camera-orbit asset): the host's drag turns the camera's yaw, keeping
// its starting pitch; after LevelCompleteCamSettings() it also orbits slowly by itself.
using UnityEngine;

public class bl_CameraOrbit : MonoBehaviour
{
	public float speed = 5f;           // degrees per drag unit
	public float autoOrbitSpeed = 20f; // degrees per second
	float pitch, yaw;
	bool autoOrbit;

	void Start ()
	{
		pitch = transform.eulerAngles.x;
		yaw = transform.eulerAngles.y;
	}

	void Update ()
	{
		yaw += Input.GetAxis("Mouse X") * speed;
		if (autoOrbit)
			yaw += autoOrbitSpeed * Time.deltaTime;
		transform.rotation = Quaternion.Euler(pitch, yaw, 0);
	}

	public void LevelCompleteCamSettings ()
	{
		autoOrbit = true;
	}
}
