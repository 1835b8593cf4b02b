using UnityEngine;

public static class GameConfig
{
	// Pausing stops scaled time, so WaitForSeconds and Time.deltaTime stand still until resumed.
	public static void setPaused (bool paused)
	{
		Time.timeScale = paused ? 0 : 1;
	}
}
