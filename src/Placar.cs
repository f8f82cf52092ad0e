/*
 * Shows the end-of-level score board. Inicializar turns the base's remaining energy into one to
 * three stars and records them for the current world. It also hides tower levels, takes control
 * away from the witch and starts two LeanTween moves on the board rectangle. When the second move
 * completes, somPlacarFundo plays a sound and sets placarFundoTerminou. From then on OnGUI draws
 * the stars and starts the coroutine that loads the map scene five seconds later. OnGUI draws
 * nothing until Inicializar has run.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Placar : MonoBehaviour
{
	public GUISkin guiSkin;
	public Texture2D estrelaHabilitada;
	public Texture2D estrelaDesabilitada;
	/// <summary>
	/// Rebuilt for each of the three stars on every OnGUI call, so it only holds the last star's
	/// rectangle.
	/// </summary>
	private LTRect estrelaRect;
	private float estrelaSize = 64f;
	public int estrelas;
	private LTRect pontosRect;
	/// <summary>
	/// Set by voltarParaMapa so the return to the map is scheduled only once.
	/// </summary>
	private bool terminou;
	public AudioClip placarBateu;
	public AudioClip placarPontuando;
	public Texture2D placarFundo;
	private LTRect placarFundoRect;
	/// <summary>
	/// Stays false until the second board tween finishes; OnGUI draws the stars only after that.
	/// </summary>
	private bool placarFundoTerminou;
	private Hashtable htb;
	private bool inicializado;

	public void Inicializar()
	{
		// Requires scene objects tagged Base, Jogo, MundoAtual, Torre and Bruxinha;
		// FindGameObjectWithTag returns null for a missing tag and the chained GetComponent call
		// then throws.
		int energia = GameObject.FindGameObjectWithTag("Base").GetComponent<Base>().energia;
		// Energy 96 gives three stars, 95 or 50 gives two, and 49 gives one.
		if (energia > 95)
		{
			this.estrelas = 3;
		}
		else if (energia >= 50)
		{
			this.estrelas = 2;
		}
		else
		{
			this.estrelas = 1;
		}
		GameObject.FindGameObjectWithTag("Jogo").GetComponent<Jogo>().adicionarEstrelas(GameObject.FindGameObjectWithTag("MundoAtual").GetComponent<MundoAtual>().nome, this.estrelas);
		foreach (GameObject torre in GameObject.FindGameObjectsWithTag("Torre"))
		{
			torre.GetComponent<Torre>().torreNivelVisivel = false;
		}
		this.inicializado = true;
		this.placarFundoTerminou = false;
		this.terminou = false;
		GameObject.FindGameObjectWithTag("Bruxinha").GetComponent<Bruxinha>().controlavel = false;
		// The board starts two board-widths past the right edge of the screen and is centred
		// vertically.
		this.placarFundoRect = new LTRect(Screen.width + this.placarFundo.width * 2f, 0.5f * Screen.height - this.placarFundo.height * 0.5f, this.placarFundo.width, this.placarFundo.height);
		Vector2 destinoFora = new Vector2(1f * Screen.width + this.placarFundo.width, this.placarFundoRect.rect.y);
		this.htb = new Hashtable();
		this.htb.Add("ease", LeanTweenType.easeOutBounce);
		this.htb.Add("delay", 1f);
		// The first move starts after 1 s and takes 1 s. It goes to one board-width past the right
		// edge, so the board is still off screen.
		LeanTween.move(this.placarFundoRect, destinoFora, 1f, this.htb);
		Vector2 destinoCentro = new Vector2(0.5f * Screen.width - this.placarFundo.width * 0.5f, 0.5f * Screen.height - this.placarFundo.height * 0.5f);
		this.htb = new Hashtable();
		this.htb.Add("ease", LeanTweenType.easeOutBounce);
		this.htb.Add("onCompleteTarget", base.gameObject);
		this.htb.Add("onComplete", "somPlacarFundo");
		this.htb.Add("delay", 5f);
		// The second move waits 5 s and slides the board to the centre of the screen. Both moves
		// drive the same LTRect, and their delays keep them apart: the first runs from 1 to 2 s,
		// the second from 5 to 6 s. On completion LeanTween calls somPlacarFundo on this object by
		// name.
		LeanTween.move(this.placarFundoRect, destinoCentro, 1f, this.htb);
	}

	private void Update()
	{
		if (!this.inicializado)
		{
			return;
		}
	}

	private void OnGUI()
	{
		if (!this.inicializado)
		{
			return;
		}
		GUI.DrawTexture(this.placarFundoRect.rect, this.placarFundo);
		if (this.placarFundoTerminou)
		{
			Rect position = new Rect(this.placarFundoRect.rect.x + 20f, this.placarFundoRect.rect.yMin + 64f * 2f, this.placarFundoRect.rect.width - 20f, 64f);
			for (int i = 1; i <= 3; i++)
			{
				// Stars sit 264, 328 and 392 px right of the board's left edge, with their bottom
				// edge 10 px above the board's bottom.
				this.estrelaRect = new LTRect(i * this.estrelaSize + this.placarFundoRect.rect.x + 200f, this.placarFundoRect.rect.y + this.placarFundoRect.rect.height - (10f + this.estrelaSize), this.estrelaSize, this.estrelaSize);
				Texture2D textura;
				// Star 1 is always lit, and star i is lit when estrelas is at least i. For
				// example, two stars draw lit, lit, dark.
				if (i != 1)
				{
					if (i != 2)
					{
						if (i != 3)
						{
							textura = this.estrelaDesabilitada;
						}
						else if (this.estrelas >= 3)
						{
							textura = this.estrelaHabilitada;
						}
						else
						{
							textura = this.estrelaDesabilitada;
						}
					}
					else if (this.estrelas >= 2)
					{
						textura = this.estrelaHabilitada;
					}
					else
					{
						textura = this.estrelaDesabilitada;
					}
				}
				else
				{
					textura = this.estrelaHabilitada;
				}
				GUI.DrawTexture(this.estrelaRect.rect, textura);
				this.guiSkin.label.fontSize = 24;
				// voltarParaMapa sets terminou before its first yield, so StartCoroutine runs that
				// line at once. The remaining loop iterations and later OnGUI calls then see true,
				// and only one coroutine starts.
				if (!this.terminou)
				{
					base.StartCoroutine(this.voltarParaMapa());
				}
			}
		}
		GUI.matrix = Matrix4x4.identity;
	}

	private void somPlacarFundo()
	{
		this.tocarSom(this.placarBateu);
		this.placarFundoTerminou = true;
	}

	private void tocarSom(AudioClip a)
	{
		this.tocarSom(a, false);
	}

	private void tocarSom(AudioClip a, bool l)
	{
		// Needs an AudioSource on the same object. Replacing its clip cuts off any sound still
		// playing.
		base.gameObject.GetComponent<AudioSource>().loop = l;
		base.gameObject.GetComponent<AudioSource>().clip = a;
		base.gameObject.GetComponent<AudioSource>().Play();
	}

	private IEnumerator voltarParaMapa()
	{
		this.terminou = true;
		// WaitForSeconds counts scaled time, so this delay follows Time.timeScale.
		yield return new WaitForSeconds(5f);
		Application.LoadLevel("mapa");
		yield return null;
	}
}
