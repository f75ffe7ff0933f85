/*
 * Plays a voice from a URL through an assigned AudioSource, caching downloaded bytes under
 * persistentDataPath/voices by file name and reusing that cache later. PlayUrl starts the load,
 * and Process must then be called repeatedly until the load is done and the source is idle. At
 * that point it plays the clip and saves the bytes.
 */
using UnityEngine;
using System.IO;

sealed public class MP3Player
{
	static readonly MP3Player _inst;
	static MP3Player()
	{
		_inst = new MP3Player ();
	}

	private MP3Player() 
	{ 

	}

	public static MP3Player inst
	{ 
		get
		{ 
			return _inst; 
		} 
	}

	string _curUrl;
	string _curLocalCachePath;
	WWW _curLoader;
	public AudioSource CurPlayer;

	/// <summary>
	/// Set by PlayUrl and cleared once the clip starts, so each request plays at most once.
	/// </summary>
	bool _callPlay;

	public void PlayUrl(string url)
	{
		_callPlay = true;
		_curUrl = url;
		_curLocalCachePath = Url2LocalPath (url);
		if (CurPlayer != null) 
			CurPlayer.Stop ();
		if(File.Exists(_curLocalCachePath))
		{
			_curUrl = "file:///" + _curLocalCachePath;
		}
		// An earlier load is disposed so only the latest request can play.
		if (_curLoader != null) 
		{
				_curLoader.Dispose ();
				_curLoader = null;
		}
		_curLoader = new WWW (_curUrl);
		Process ();
	}

	public void Process()
	{
		if (!_callPlay)
			return;
		if (_curLoader == null || !_curLoader.isDone)
			return;
		// Waits while the source is still playing.
		if (CurPlayer == null || CurPlayer.isPlaying)
			return;
		CurPlayer.clip = _curLoader.GetAudioClip ();
		CurPlayer.Play ();
		_callPlay = false;
		// The path is already absolute, so Path.Combine inside keeps it; an existing cache file is
		// not rewritten.
		FileIOUtil.SaveBinaryFile (_curLocalCachePath, _curLoader.bytes);
	}

	private bool HasLocalSound(string url)
	{
		var localPath = Url2LocalPath (url);
		return File.Exists (localPath);
	}

	private string Url2LocalPath(string url, bool toUrl = false)
	{
		var fileName = Path.GetFileName (url);
		var dirPath = Path.Combine (Application.persistentDataPath, "voices");
		dirPath = Path.Combine (dirPath, fileName);
		if (toUrl)
			dirPath = "file:///" + dirPath;
		return dirPath;
	}
}
