// Stand-in replacement for the LeanTween tweening helper, written for this project: only the calls
// the game's scripts make (move of a GameObject or of an LTRect, with the "ease", "delay",
// "onComplete" and "onCompleteTarget" options), driven frame by frame in scaled time.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public enum LeanTweenType
{
	linear,
	easeOutBounce
}

/// <summary>A rectangle that a tween can move (used by GUI code that draws at rect).</summary>
public class LTRect
{
	public Rect rect;

	public LTRect(float x, float y, float width, float height)
	{
		rect = new Rect(x, y, width, height);
	}
}

public class LeanTween
{
	private class Tween
	{
		public GameObject objeto;       // moves transform.position, or
		public LTRect retangulo;        // moves rect.x, rect.y
		public Vector3 de;
		public Vector3 para;
		public float tempo;
		public float atraso;
		public float passado;
		public bool iniciado;
		public bool terminado;
		public LeanTweenType ease = LeanTweenType.linear;
		public GameObject alvoFim;
		public string mensagemFim;
	}

	private static readonly List<Tween> tweens = new List<Tween>();
	private static GameObject motor;

	public static void move(GameObject gameObject, Vector3 to, float time)
	{
		if (gameObject == null)
			return;
		Tween t = new Tween();
		t.objeto = gameObject;
		t.para = to;
		t.tempo = time;
		Adicionar(t, null);
	}

	public static void move(LTRect ltRect, Vector2 to, float time, Hashtable optional)
	{
		if (ltRect == null)
			return;
		Tween t = new Tween();
		t.retangulo = ltRect;
		t.para = new Vector3(to.x, to.y, 0f);
		t.tempo = time;
		Adicionar(t, optional);
	}

	private static void Adicionar(Tween t, Hashtable opcoes)
	{
		if (opcoes != null)
		{
			if (opcoes.ContainsKey("ease") && opcoes["ease"] is LeanTweenType)
				t.ease = (LeanTweenType)opcoes["ease"];
			if (opcoes.ContainsKey("delay") && opcoes["delay"] != null)
				t.atraso = Convert.ToSingle(opcoes["delay"]);
			if (opcoes.ContainsKey("onCompleteTarget"))
				t.alvoFim = opcoes["onCompleteTarget"] as GameObject;
			if (opcoes.ContainsKey("onComplete"))
				t.mensagemFim = opcoes["onComplete"] as string;
		}
		if (t.alvoFim == null)
			t.alvoFim = t.objeto;

		// The driver lives outside the scenes; if it is gone, the old tweens went with it.
		if (motor == null)
		{
			tweens.Clear();
			motor = new GameObject("~LeanTween");
			motor.AddComponent<LeanTweenMotor>();
			UnityEngine.Object.DontDestroyOnLoad(motor);
		}
		tweens.Add(t);
	}

	/// <summary>Advances every tween by dt seconds; called by the driver once a frame.</summary>
	internal static void Atualizar(float dt)
	{
		Tween[] atuais = tweens.ToArray();
		foreach (Tween t in atuais)
		{
			if (t.terminado)
				continue;
			if (!Vivo(t))
			{
				t.terminado = true;
				continue;
			}

			float passo = dt;
			if (!t.iniciado)
			{
				t.atraso -= passo;
				if (t.atraso > 0f)
					continue;
				passo = -t.atraso;
				Iniciar(t);
			}

			t.passado += passo;
			float k = t.tempo > 0f ? t.passado / t.tempo : 1f;
			if (k > 1f)
				k = 1f;
			Aplicar(t, Facilitar(t.ease, k));

			if (k >= 1f)
			{
				t.terminado = true;
				if (!string.IsNullOrEmpty(t.mensagemFim) && t.alvoFim != null)
					t.alvoFim.SendMessage(t.mensagemFim);
			}
		}
		tweens.RemoveAll(delegate(Tween t) { return t.terminado; });
	}

	private static bool Vivo(Tween t)
	{
		if (t.retangulo != null)
			return true;
		return t.objeto != null;
	}

	// The start point is taken when the delay ends; a newer move of the same thing replaces the
	// running ones, so the latest call wins.
	private static void Iniciar(Tween t)
	{
		t.iniciado = true;
		if (t.retangulo != null)
			t.de = new Vector3(t.retangulo.rect.x, t.retangulo.rect.y, 0f);
		else
			t.de = t.objeto.transform.position;

		foreach (Tween outro in tweens)
		{
			if (outro != t && outro.iniciado && !outro.terminado &&
				((t.retangulo != null && outro.retangulo == t.retangulo) ||
				 (t.retangulo == null && outro.retangulo == null && outro.objeto == t.objeto)))
				outro.terminado = true;
		}
	}

	private static void Aplicar(Tween t, float f)
	{
		float x = t.de.x + (t.para.x - t.de.x) * f;
		float y = t.de.y + (t.para.y - t.de.y) * f;
		if (t.retangulo != null)
		{
			Rect r = t.retangulo.rect;
			t.retangulo.rect = new Rect(x, y, r.width, r.height);
		}
		else
		{
			float z = t.de.z + (t.para.z - t.de.z) * f;
			t.objeto.transform.position = new Vector3(x, y, z);
		}
	}

	private static float Facilitar(LeanTweenType ease, float k)
	{
		switch (ease)
		{
			case LeanTweenType.easeOutBounce:
				return Quicar(k);
			default:
				return k;
		}
	}

	// A ball dropped onto the target: a fall taking d, then three bounces, each with half the
	// speed of the one before (so a quarter of the height and half the time).
	private static float Quicar(float k)
	{
		const float perda = 0.5f;
		const int quiques = 3;

		float total = 1f;
		float v = 1f;
		for (int i = 0; i < quiques; i++)
		{
			v *= perda;
			total += 2f * v;
		}
		float d = 1f / total;

		if (k < d)
			return (k / d) * (k / d);

		float inicio = d;
		float velocidade = 1f;
		for (int i = 0; i < quiques; i++)
		{
			velocidade *= perda;
			float duracao = 2f * d * velocidade;
			if (k < inicio + duracao || i == quiques - 1)
			{
				// u runs from -1 to 1 over the bounce; the top is at u = 0
				float u = (k - inicio) / duracao * 2f - 1f;
				if (u > 1f)
					u = 1f;
				float altura = velocidade * velocidade;
				return 1f - altura * (1f - u * u);
			}
			inicio += duracao;
		}
		return 1f;
	}
}

/// <summary>The hidden object that drives LeanTween: it advances the tweens each frame.</summary>
public class LeanTweenMotor : MonoBehaviour
{
	void Update()
	{
		LeanTween.Atualizar(Time.deltaTime);
	}
}
