/*
 * Writes bytes or text to a path under the app's persistent data folder, creating the parent
 * folder first; an existing file is kept unless the caller forces an overwrite.
 */
using UnityEngine;
using System.IO;

public class FileIOUtil
{
	public FileIOUtil ()
	{
	}

	static public void SaveBinaryFile(string relativePath, byte[] bytes, bool force = false)
	{
		var fullPath = Path.Combine (Application.persistentDataPath, relativePath);
		if (File.Exists (fullPath)) 
		{
			// With force unset, the existing file wins and the new data is dropped; with force
			// set, it is deleted and rewritten.
			if (!force) 
				return;
			File.Delete (fullPath);
		}
		MakeDir4Path (fullPath);
		File.WriteAllBytes (fullPath, bytes);
	}

	static public void SaveTextFile(string relativePath, string text, bool force = false)
	{
		var fullPath = Path.Combine (Application.persistentDataPath, relativePath);
		if (File.Exists (fullPath)) 
		{
			if (!force) 
				return;
			File.Delete (fullPath);
		}
		MakeDir4Path (fullPath);
		File.WriteAllText (fullPath, text);
	}

	/// <summary>
	/// Takes a file path, not a folder, and creates its parent folder if missing; CreateDirectory
	/// also makes any missing intermediate folders.
	/// </summary>
	static public void MakeDir4Path(string localPath)
	{
		var dirPath = Path.GetDirectoryName (localPath);
		if (!Directory.Exists (dirPath)) {
			Directory.CreateDirectory (dirPath);
		}
	}
}
