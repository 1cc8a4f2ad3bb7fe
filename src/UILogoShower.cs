/*
 * Plays three splash logos one after another, each fading in, staying and fading out, and then
 * loads the main menu. FadeIn and FadeOut share startTime as their clock. Each coroutine resets it
 * when it ends, so the next fade always begins from zero alpha progress.
 */
using System;
using System.Collections;
using UnityEngine;

public class UILogoShower : MonoBehaviour
{
	private const float kFadeTime = 2.0f;
	private const float kShowTime = 2.0f;

	public UITexture logo;

	private Texture CaltavexLogo;
	private Texture callevioLogo;
	private Texture lorberenLogo;
	private UISprite logoSprite;
	private float startTime;

	/// <summary>
	/// Splash order: CALLEVIO, then Caltavex, then Lorberen, then the main menu. Each step chains
	/// the next through a FadeOut callback.
	/// </summary>
	void Start()
	{
		logoSprite = gameObject.GetComponent<UISprite>();
		callevioLogo = Resources.Load<Texture>("UI/MainMenu/CALLEVIOGameLogo");
		CaltavexLogo = Resources.Load<Texture>("UI/MainMenu/CaltavexLogo");
		lorberenLogo = Resources.Load<Texture>("UI/MainMenu/LorberenLogo");
		startTime = Time.time;
		StartFade();
	}

	private void StartFade()
	{
		// The texture in FadeIn's second argument is the logo shown. FadeOut's callback starts the
		// next logo.
		StartCoroutine(FadeIn(FadeOut(FadeCaltavex), callevioLogo));
	}

	private void FadeCaltavex()
	{
		StartCoroutine(FadeIn(FadeOut(FadeLorberen), CaltavexLogo));
	}

	private void FadeLorberen()
	{
		StartCoroutine(FadeIn(FadeOut(GotoMainMenu), lorberenLogo));
	}

	private IEnumerator FadeIn(IEnumerator apply, Texture textureName)
	{
		while (Time.time < startTime + kFadeTime)
		{
			logo.mainTexture = textureName;
			// Alpha rises linearly. For example, 1 second into a 2-second fade gives 0.5.
			logoSprite.color = new Color(logo.color.r, logo.color.g, logo.color.b, (Time.time - startTime) / kFadeTime);
			yield return null;
		}
		yield return new WaitForSeconds(kShowTime);
		startTime = Time.time;
		// The fade-out begins only after the fade-in and the 2-second hold have finished.
		yield return StartCoroutine(apply);
	}

	private IEnumerator FadeOut(Action finish)
	{
		while (Time.time < startTime + kFadeTime)
		{
			logoSprite.color = new Color(logo.color.r, logo.color.g, logo.color.b, 1 - (Time.time - startTime) / kFadeTime);
			yield return null;
		}
		startTime = Time.time;
		if (finish != null)
			finish();
	}

	private void GotoMainMenu()
	{
		SceneManager.Share.GotoNextScene("MainMenu");
	}

	private void OnDestroy()
	{
		CaltavexLogo = null;
		callevioLogo = null;
		lorberenLogo = null;
		// The logo textures are released and unused assets are unloaded when this object is
		// destroyed.
		Resources.UnloadUnusedAssets();
		System.GC.Collect();
	}
}
