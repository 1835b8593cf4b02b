using UnityEngine;

/// <summary>
/// Scales the AudioSource on this object: it plays at its starting volume times volScalar.
/// </summary>
public class AudioVolume : MonoBehaviour
{
	public float volScalar = 1;
	AudioSource source;
	float startVolume;

	void Start ()
	{
		source = GetComponent<AudioSource>();
		startVolume = source.volume;
	}

	void Update ()
	{
		source.volume = startVolume * volScalar;
	}
}
