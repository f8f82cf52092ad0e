// A arte do jogo falta: cada textura, clipe e skin e um substituto em branco com o nome do campo
// que preenche ("campo.subcampo" dentro das estruturas). Tambem cria os objetos das cenas.
using System;
using System.Reflection;
using UnityEngine;

public static class Arte
{
	public static Texture2D Textura(string nome)
	{
		Texture2D t = new Texture2D(64, 64);
		t.name = nome;
		return t;
	}

	public static AudioClip Som(string nome)
	{
		AudioClip c = new AudioClip();
		c.name = nome;
		return c;
	}

	public static GameObject Objeto(string nome, string tag, Vector3 posicao)
	{
		GameObject g = new GameObject(nome);
		g.tag = tag;
		g.transform.position = posicao;
		return g;
	}

	public static GameObject Filho(GameObject pai, string nome, Vector3 posicaoLocal)
	{
		GameObject g = new GameObject(nome);
		g.transform.parent = pai.transform;
		g.transform.localPosition = posicaoLocal;
		return g;
	}

	// Adiciona o componente e preenche a arte que lhe falta.
	public static T Com<T>(GameObject g) where T : Component
	{
		T c = g.AddComponent<T>();
		Preencher(c, "");
		return c;
	}

	private static void Preencher(object o, string prefixo)
	{
		foreach (FieldInfo f in o.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
		{
			if (f.DeclaringType.Assembly == typeof(GameObject).Assembly || f.IsInitOnly)
				continue;
			object v = f.GetValue(o);
			string nome = prefixo + f.Name;
			if (v == null)
			{
				if (f.FieldType == typeof(Texture2D) || f.FieldType == typeof(Texture))
					f.SetValue(o, Textura(nome));
				else if (f.FieldType == typeof(AudioClip))
					f.SetValue(o, Som(nome));
				else if (f.FieldType == typeof(GUISkin))
					f.SetValue(o, new GUISkin());
			}
			else if (!(v is UnityEngine.Object) && f.FieldType.IsClass && f.FieldType.IsDefined(typeof(SerializableAttribute), false))
			{
				Preencher(v, nome + ".");
			}
		}
	}
}
