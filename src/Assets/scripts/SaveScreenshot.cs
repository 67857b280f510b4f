/*
 * Captures the screen for sharing. It hides the game-over UI and decorations and shows the logo,
 * then reads the rendered frame into a timestamped PNG in persistentDataPath. Outside the editor
 * it launches an Android send intent with that file, and finally restores the UI.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public class SaveScreenshot : MonoBehaviour {

	/// <summary>
	/// True while a capture runs, so repeated taps cannot start a second coroutine.
	/// </summary>
	bool androidCapture = false;
	public Image buttonShare;
	public string message;
	public GameObject gameOverScreen;
	public GameObject background;
	public GameObject logo;
	public GameObject wc_1,wc_2,wc_3,wc_4;

	public void ButtonShare()
	{
		// Hides the button image so it stays out of the capture. It is re-enabled at the end of
		// the coroutine.
		buttonShare.enabled = false;
		if (!androidCapture)
		{
			StartCoroutine (AndroidShareScreenshot ());
		}
	}

	public IEnumerator AndroidShareScreenshot ()
	{
		androidCapture = true;
		gameOverScreen.SetActive (false);
		background.SetActive (false);
		logo.SetActive (true);
		wc_1.SetActive (false);
		wc_2.SetActive (false);
		wc_3.SetActive (false);
		wc_4.SetActive (false);

		// ReadPixels must run after the frame has rendered, so the UI changes above show in the
		// captured image.
		yield return new WaitForEndOfFrame ();
		Texture2D screenTexture = new Texture2D (Screen.width, Screen.height, TextureFormat.RGB24, true);
		screenTexture.ReadPixels (new Rect (0f, 0f, Screen.width, Screen.height), 0, 0);
		screenTexture.Apply ();
		byte[] dataToSave = screenTexture.EncodeToPNG ();
		// The PNG bytes are already encoded, so the texture is destroyed to free its memory.
		Destroy (screenTexture);
		// The timestamp has one-second resolution, so two captures in the same second write the
		// same file.
		string destination = Path.Combine (Application.persistentDataPath, DateTime.Now.ToString ("yyyy-MM-dd-HHmmss") + ".png");
		File.WriteAllBytes (destination, dataToSave);

		// The Android Java bridge is used only on device. In the editor only the file is written.
		if (!Application.isEditor)
		{
			AndroidJavaClass intentClass = new AndroidJavaClass ("android.content.Intent");
			AndroidJavaObject intentObject = new AndroidJavaObject ("android.content.Intent");
			intentObject.Call<AndroidJavaObject> ("setAction", intentClass.GetStatic<string> ("ACTION_SEND"));
			AndroidJavaClass uriClass = new AndroidJavaClass ("android.net.Uri");

			AndroidJavaObject uriObject = uriClass.CallStatic<AndroidJavaObject> ("parse", "file://" + destination);
			intentObject.Call<AndroidJavaObject> ("putExtra", intentClass.GetStatic<string> ("EXTRA_STREAM"), uriObject);
			intentObject.Call<AndroidJavaObject> ("setType", "text/plain");
			intentObject.Call<AndroidJavaObject> ("putExtra", intentClass.GetStatic<string> ("EXTRA_TEXT"), "I'm playing Reactor game now, 10/10 best game ever  ");
			intentObject.Call<AndroidJavaObject> ("putExtra", intentClass.GetStatic<string> ("EXTRA_SUBJECT"), "I'm playing Reactor game now, 10/10 best game ever  ");
			// This later setType replaces the type set earlier, so the intent carries this one.
			intentObject.Call<AndroidJavaObject>("setType", "image/jpeg");
			AndroidJavaClass unity = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
			AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject> ("currentActivity");
			currentActivity.Call ("startActivity", intentObject);
		}

		// Restoration runs as soon as startActivity returns, not when the share finishes.
		androidCapture = false;
		gameOverScreen.SetActive (true);
		background.SetActive (true);
		logo.SetActive (false);
		buttonShare.enabled = true;
		wc_1.SetActive (true);
		wc_2.SetActive (true);
		wc_3.SetActive (true);
		wc_4.SetActive (true);
	}
}
