using UnityEngine;

/// <summary>
/// Put this on the AudioSource that voices play through; without it Process is never polled.
/// </summary>
public class SoundTicker : MonoBehaviour
{
	public SoundTicker(){}

	void Awake()
	{
		MP3Player.inst.CurPlayer = GetComponent<AudioSource> ();
	}

	// Update is called once per frame
	void Update () {
		MP3Player.inst.Process ();
	}
}
