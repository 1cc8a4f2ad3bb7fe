/*
 * A full-screen mask that fades its sprite alpha up from 0 over one second, fires Transit, then
 * fades back down over one second, fires Finish and deactivates itself. Activating the object
 * restarts the cycle, because OnEnable records the start time and launches FadeIn.
 */
using UnityEngine;
using System;
using System.Collections;

public class GSMaskBlack : MonoBehaviour {
	const float kFadeInTime = 1.0f;
	const float kFadeOutTime = 1.0f;
	public UISprite mask;

	public Action Transit;
	public Action Finish;
	
	float startTime;

	public void Show() {
		gameObject.SetActive(true);
	}

	void OnEnable() {
		startTime = Time.time;
		StartCoroutine(FadeIn());
	}

	IEnumerator FadeIn() {
		while (Time.time < startTime + kFadeInTime) {
			mask.color = new Color(mask.color.r,
			                       mask.color.g,
			                       mask.color.b,
			                       (Time.time - startTime) / kFadeInTime);
			yield return null;
		}

		// Reset so that FadeOut measures its second from the moment the fade-in ends.
		startTime = Time.time;

		if (Transit != null) Transit();
		StartCoroutine(FadeOut());
	}

	IEnumerator FadeOut() {
		while (Time.time < startTime + kFadeOutTime) {
			mask.color = new Color(mask.color.r,
			                       mask.color.g,
			                       mask.color.b,
			                       1 - (Time.time - startTime) / kFadeOutTime);
			yield return null;
		}
		
		startTime = Time.time;
		
		if (Finish != null) Finish();
		gameObject.SetActive(false);
	}
}
