using System.Collections;
using System.IO;
using UnityEngine;

/// <summary>
/// Saves a screenshot to a folder under persistentDataPath and remembers its path for sharing.
/// </summary>
public static class ScreenshotHandler {

	public static string savedImagePath;

	// Run as a coroutine: the capture is written at the end of the frame, and only then is the
	// path handed on.
	public static IEnumerator Save(string fileName, string folder) {
		string directory = Path.Combine(Application.persistentDataPath, folder);
		Directory.CreateDirectory(directory);
		string path = Path.Combine(directory, fileName);
		ScreenCapture.CaptureScreenshot(path);
		yield return null;
		savedImagePath = path;
	}
}
