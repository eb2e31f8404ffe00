using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Small helpers the scripts share: sounds, random numbers, pause, labels and frame sync.
/// </summary>
public class Methods {

	// The latest count started on each label; an older count on the same label stops.
	static Dictionary<TextMesh, int> textCounts = new Dictionary<TextMesh, int>();

	public static void playSound(AudioSource source)
	{
		if(source != null)
			source.Play();
	}

	public static void stopSound(AudioSource source)
	{
		if(source != null)
			source.Stop();
	}

	/// <summary>
	/// Both ends included: getRandomNumber(17, 20) gives 17, 18, 19 or 20.
	/// </summary>
	public static int getRandomNumber(int min, int max)
	{
		return Random.Range(min, max + 1);
	}

	public static GameObject getPlayer()
	{
		return GameObject.FindGameObjectWithTag("Player");
	}

	public static void pauseGame()
	{
		Time.timeScale = 0f;
	}

	public static void resumeGame()
	{
		Time.timeScale = 1f;
	}

	public static bool isPaused()
	{
		return Time.timeScale == 0f;
	}

	public static void UpdateText(TextMesh txt, string value)
	{
		// A label set directly stops a count still running on it.
		int count;
		textCounts.TryGetValue(txt, out count);
		textCounts[txt] = count + 1;
		txt.text = value;
	}

	/// <summary>
	/// Counts the label from one number to another over the given seconds, as a coroutine on mb.
	/// It runs on unscaled time, so it also finishes while the game is paused.
	/// </summary>
	public static void AnimateText(MonoBehaviour mb, TextMesh txt, float from, float to, float seconds)
	{
		int count;
		textCounts.TryGetValue(txt, out count);
		textCounts[txt] = ++count;
		mb.StartCoroutine(countText(txt, from, to, seconds, count));
	}

	private static IEnumerator countText(TextMesh txt, float from, float to, float seconds, int count)
	{
		float t = 0f;
		while(t < seconds)
		{
			if(textCounts[txt] != count)
				yield break;
			txt.text = ((int)Mathf.Lerp(from, to, t / seconds)).ToString();
			yield return null;
			t += Time.unscaledDeltaTime;
		}
		if(textCounts[txt] == count)
			txt.text = ((int)to).ToString();
	}

	/// <summary>
	/// Where current lies between min and max, from 0 to 1.
	/// </summary>
	public static float getPercentage(float min, float max, float current)
	{
		if(max == min)
			return 0f;
		return (current - min) / (max - min);
	}

	/// <summary>
	/// The movement loops yield this after WaitForEndOfFrame: null resumes them on the next frame,
	/// so each loop moves once a frame.
	/// </summary>
	public static object _sync(MonoBehaviour mb)
	{
		return null;
	}
}
