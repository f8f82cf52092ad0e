/*
 * A modal message window drawn with immediate-mode GUI. Exibir resets it so OnGUI grows the window
 * from the screen centre, and the game is frozen through Time.timeScale while it is active. The
 * text, optional image and close button appear only once the window reaches full size. Closing by
 * button or Escape restores the time scale from the Jogo object, or to 1, and sends popupFechado
 * to gameObjectClient.
 */
using System;
using UnityEngine;

public class Popup : MonoBehaviour
{
	private float larguraJanela = 512f;
	private float alturaJanela = 256f;
	public Texture2D fundoTela;
	public Texture2D fundoJanela;
	private float borda = 48f;
	public Texture2D botaoFechar;
	private float botaoAltura = 32f;
	private float botaoLargura = 64f;
	public GUISkin guiSkin;
	public GameObject gameObjectClient;
	public string texto;
	public Texture2D imagem;
	private bool ativo;
	private float velocidade = 5f;
	private float larguraContador;
	private float alturaContador;
	private bool abrindo = true;
	private bool pronto;
	/// <summary>
	/// When set, Update closes and reopens the window and clears the flag.
	/// </summary>
	public bool teste;

	public void Exibir()
	{
		this.ativo = true;
		this.larguraContador = 0f;
		this.alturaContador = 0f;
		this.abrindo = true;
		this.pronto = false;
	}

	public void Esconder()
	{
		this.ativo = false;
	}

	private void Update()
	{
		if (this.teste)
		{
			this.Esconder();
			this.teste = false;
			this.Exibir();
		}
		// Escape closes the window only while it is shown.
		if (this.ativo && Input.GetKeyDown(KeyCode.Escape))
		{
			this.Fechar();
		}
	}

	public bool Ativo
	{
		get
		{
			return this.ativo;
		}
	}

	private void OnGUI()
	{
		if (!this.ativo)
		{
			return;
		}
		// A time scale of 0 stops time-based movement while the window is visible; Fechar restores
		// it.
		if (Time.timeScale != 0f)
		{
			Time.timeScale = 0f;
		}
		GUI.DrawTexture(new Rect(0f, 0f, Screen.width, Screen.height), this.fundoTela);
		GUI.DrawTexture(new Rect(0f, 0f, Screen.width, Screen.height), this.fundoTela);
		// The window grows on every OnGUI call, which can happen several times per frame: width by
		// 10, height by 5, keeping the 2:1 shape of 512x256. After 51 calls it is 510x255. On call
		// 52 the width reaches 520, and the window snaps to full size.
		this.larguraContador += this.velocidade * 2f;
		this.alturaContador += this.velocidade;
		Rect areaJanela = default(Rect);
		if (this.larguraContador >= this.larguraJanela || this.alturaContador >= this.alturaJanela)
		{
			areaJanela = new Rect((Screen.width / 2) - this.larguraJanela / 2f, (Screen.height / 2) - this.alturaJanela / 2f, this.larguraJanela, this.alturaJanela);
			this.pronto = true;
		}
		else
		{
			areaJanela = new Rect((Screen.width / 2) - this.larguraContador / 2f, (Screen.height / 2) - this.alturaContador / 2f, this.larguraContador, this.alturaContador);
		}
		GUI.Label(areaJanela, this.fundoJanela);
		if (!this.pronto)
		{
			return;
		}
		Rect areaConteudo = new Rect(areaJanela.xMin + this.borda, areaJanela.yMin + this.borda, areaJanela.width - this.borda, areaJanela.height - this.borda * 1f);
		// Each period becomes two line breaks, so "A.B" shows A, a blank line, then B.
		GUI.Label(areaConteudo, this.texto.Replace(".", "\n\n"), this.guiSkin.label);
		if (this.imagem != null)
		{
			areaConteudo = new Rect(areaJanela.xMin + 100f, areaJanela.yMin + this.borda + 100f, 256f, 256f);
			GUI.DrawTexture(areaConteudo, this.imagem);
		}
		// The 32x32 close button sits 64 px in from the right edge and 16 px below the top.
		if (GUI.Button(new Rect(areaJanela.xMax - this.botaoAltura * 2f, areaJanela.yMin + this.botaoAltura / 2f, this.botaoAltura, this.botaoAltura), this.botaoFechar, this.guiSkin.button))
		{
			this.Fechar();
		}
	}

	private void Fechar()
	{
		// Without a Jogo object, the game falls back to normal speed.
		if (GameObject.FindGameObjectWithTag("Jogo") == null)
		{
			Time.timeScale = 1f;
		}
		else
		{
			Time.timeScale = GameObject.FindGameObjectWithTag("Jogo").GetComponent<Jogo>().timeScale;
		}
		this.ativo = false;
		if (this.gameObjectClient != null)
		{
			this.gameObjectClient.SendMessage("popupFechado");
		}
	}
}
