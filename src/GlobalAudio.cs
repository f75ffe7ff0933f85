/*
 * Keeps one persistent audio source for the win, lose and start sounds, and gives the button click
 * clip to FairyGUI for every button.
 */
using UnityEngine;

public class GlobalAudio : MonoBehaviour
{
	public static GlobalAudio Inst{private set; get;}
	public AudioClip ButtonClick;
	public AudioClip Win;
	public AudioClip Lose;
	public AudioClip Start;

	AudioSource player;

	// Use this for initialization
	public void Awake () {
		// A later instance returns here with no player, so its play methods do nothing and Inst
		// stays the first one.
		if (Inst != null) 
		{
			Debug.Log ("GlobalAudio重复创建");
			return;
		}
		Inst = this;
		player = GetComponent<AudioSource> ();
		if (player == null)
			player = gameObject.AddComponent<AudioSource> ();
		FairyGUI.UIConfig.buttonSound = ButtonClick;
		// Kept across scene loads so Inst stays valid.
		DontDestroyOnLoad (gameObject);
	}

	public void PlayWin()
	{
		PlayClip (Win);
	}

	public void PlayLose()
	{
		PlayClip (Lose);
	}

	public void PlayStart()
	{
		if (player == null)
			return;
		// Stop cuts a playing win or lose clip, and PlayOneShot plays Start without replacing the
		// source's clip.
		player.Stop ();
		player.PlayOneShot (Start);
	}

	void PlayClip(AudioClip clip)
	{
		if (player == null)
			return;
		player.Stop ();
		player.clip = clip;
		player.Play ();
	}
}
