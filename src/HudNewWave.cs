/*
 * Fades a mask band across the middle of the screen in and then out. exibir arms it; the next
 * Update starts one fade-in, whose end waits timeToHide and sets esconder; a later Update then
 * starts the fade-out and disarms. OnGUI draws every frame with the current alpha, so the band is
 * invisible at 0.
 */
using UnityEngine;
using System.Collections;

public class HudNewWave : MonoBehaviour
{
	private int depth;
	private float alpha;
	private bool pronto;
	private bool esconder;
	private bool working;

	private float timeToShow = 2; // 2s
	private float timeToHide = 2; // 2s

	public Texture2D MaskTexture;

	private enum FadeInOutType
	{
		In,
		Out
	}

	public HudNewWave()
	{

	}

	public void exibir()
	{
		// Um aviso novo recomeca o efeito: o anterior nao continua a mudar o alpha
		StopAllCoroutines();
		pronto = true;
		working = false;
		esconder = false;
	}

	void Update()
	{
		if (pronto == false)
		{
			return;
		}

		// Efeito de IN
		if (esconder == false && working == false)
		{
			StartCoroutine(FadeOnGUIAlpha(timeToShow, FadeInOutType.In));
			working = true;
		}

		// Efeito de OUT
		if (esconder == true)
		{
			// The fade-out also lasts timeToShow; timeToHide only sets the pause between the two
			// fades.
			StartCoroutine(FadeOnGUIAlpha(timeToShow, FadeInOutType.Out));
			esconder = false;
			pronto = false;
		}
	}

	void OnGUI()
	{
		GUI.color = new Color(1f, 1f, 1f, alpha);
		GUI.DrawTexture(new Rect(0, Screen.height / 2 - 128, 800, 256), MaskTexture, ScaleMode.StretchToFill, true, 0);
		GUI.depth = 1;
	}

	private IEnumerator FadeOnGUIAlpha(float timer, FadeInOutType fadeType)
	{
		float start = (fadeType == FadeInOutType.In) ? 0f : 1f;
		float end = (fadeType == FadeInOutType.In) ? 1f : 0f;
		float i = 0.0f;
		// With timer 2, i gains 0.5 per second and reaches 1 after about 2 s; Lerp clamps any
		// overshoot, and the 0.5 factor caps alpha at half opacity.
		float step = 1.0f/timer;
		
		while (i < 1.0f)
		{
			i += step * Time.deltaTime;
			alpha = Mathf.Lerp(start, end, i) * 0.5f;
			yield return null;
		}

		// Finalização
		if (fadeType == FadeInOutType.In)
		{
			// Only a completed fade-in schedules the hide, so a fade-out ends with nothing further
			// started.
			StartCoroutine(FadeToHide());
		}
	}

	IEnumerator FadeToHide()
	{
		yield return new WaitForSeconds(timeToHide);
		esconder = true;
	}
}
