using UnityEngine;

/// <summary>
/// The shot button: while held, currentForce runs from 0 up to 1 and back down; on release the
/// ball is fired with that force.
/// </summary>
public class PowerBarController : MonoBehaviour
{
	public delegate void FireBall(float force);
	public event FireBall onFireBall;

	public float currentForce;
	public float speed = 1f; // force units per second
	bool pressed;
	int direction = 1;

	void Update ()
	{
		if (!pressed)
		{
			return;
		}
		currentForce += direction * speed * Time.deltaTime;
		// Bounces at the ends.
		if (currentForce >= 1)
		{
			currentForce = 1;
			direction = -1;
		}
		else if (currentForce <= 0)
		{
			currentForce = 0;
			direction = 1;
		}
	}

	// Button down.
	public void PressShot ()
	{
		currentForce = 0;
		direction = 1;
		pressed = true;
	}

	// Button up.
	public void ReleaseShot ()
	{
		pressed = false;
		if (onFireBall != null)
		{
			onFireBall(currentForce);
		}
	}
}
