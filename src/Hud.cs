/*
 * Each GUI pass draws the in-game HUD: the base energy bar, an FPS readout, the wave counter, the
 * potion and coin counts, two special-attack buttons with their potion cost, and edge arrows
 * toward off-screen enemies, coins and potions. Start builds small solid-colour textures that
 * OnGUI stretches into bars and backgrounds. OnGUI looks up the objects tagged "Base" and
 * "MundoAtual" by tag on every call and caches nothing between frames. If base energy is zero,
 * below zero or the base is missing, nothing is drawn at all.
 */
using UnityEngine;

public class Hud : MonoBehaviour
{
	// Barra de Energia da Base
	private Texture2D barraEnergiaFundo;
	private Texture2D barraEnergiaFrente;
	/// <summary>
	/// The bar colours are copied into textures once in Start, so changing them later does not
	/// recolour the bar.
	/// </summary>
	public Color corFrente = Color.green;
	public Color corFundo = new Color(165 / 255f, 165 / 255f, 165 / 255f);

	public Texture2D tela;
	public Texture2D botaoEspecial1;
	public Texture2D botaoEspecial1D;
	public Texture2D botaoEspecial2;
	public Texture2D botaoEspecial2D;
	public Texture2D iconeMoeda;
	public Texture2D iconePocao;
	private Texture2D fundoPocao;

	public GUISkin guiSkin;
	Vector2 itemDimensao = Vector2.zero;
	Rect itemr = new Rect();
	bool menuContexto = false;
	bool menuClicado = false;
	int contador = 0;
	Vector3 posicao = new Vector3();
	Vector2 posicaoBarra = new Vector2();

	public Texture2D setasMoeda;
	public Texture2D setasPocao;
	public Texture2D setasInimigos;

	void Start()
	{
		itemDimensao.x = 64;
		itemDimensao.y = 64;
		// Each texture is a single pixel that DrawTexture stretches to any rect; Apply is what
		// makes the SetPixel colour visible.
		barraEnergiaFundo = new Texture2D(1, 1);
		barraEnergiaFundo.SetPixel(0, 0, this.corFundo);
		barraEnergiaFundo.Apply();
		barraEnergiaFrente = new Texture2D(1, 1);
		barraEnergiaFrente.SetPixel(0, 0, this.corFrente);
		barraEnergiaFrente.Apply();
		fundoPocao = new Texture2D(1, 1);
		fundoPocao.SetPixel(0, 0, Color.black);
		fundoPocao.Apply();
	}

	// Mostrar Barra de Energia da Base
	void OnGUI()
	{
		// The bar is 64 px wide at 100 energy.
		float divisorBarraEnergia = 64;
		float barraAltura = 16;
		// A missing base counts as 0 energy, which leads to the early return below.
		float energiaBase = (GameObject.FindGameObjectWithTag("Base") != null) ? GameObject.FindGameObjectWithTag("Base").GetComponent<Base>().energia : 0;
		if (energiaBase < 0)
		{
			energiaBase = 0;
		}
		// Energy scales linearly, e.g. 40 gives 64 * 0.4 = 25.6 px; anything above 100 is capped
		// at the full 64 px.
		float energiaAtual = (energiaBase > 100) ? divisorBarraEnergia : divisorBarraEnergia * (energiaBase / 100);
		// Returning here also skips the buttons and arrows, so the HUD vanishes completely at zero
		// energy.
		if (energiaBase == 0)
		{
			//GameOver.
			return;
		}
		GUI.depth = 0;
		// FPS comes from the last frame time only, e.g. a deltaTime of 0.02 shows 50.
		GUI.Label(new Rect(Screen.width - 30, 50, 70, 30), Mathf.Round(1.0f / Time.deltaTime).ToString()); // Frames por Segundo

		// The overlay uses a fixed 800x600 rect, and the fixed label coordinates below line up
		// with it rather than with the screen size.
		GUI.DrawTexture(new Rect(0, 0, 800, 600), tela);
		posicaoBarra.x = 45;
		posicaoBarra.y = 12;
		// (64 * 100) / 100 is the full width, so the grey back is always full and the green front
		// drawn over it shows the fraction.
		GUI.DrawTexture(new Rect(posicaoBarra.x, posicaoBarra.y, (divisorBarraEnergia * 100) / 100, barraAltura), barraEnergiaFundo);
		GUI.DrawTexture(new Rect(posicaoBarra.x, posicaoBarra.y, energiaAtual, barraAltura), barraEnergiaFrente);

		// A missing Carteira reads as 0, but OndaGestor, AtaqueEspecial and MundoAtual are read
		// with no null check, so the MundoAtual object must carry them.
		int pocoes = (GameObject.FindGameObjectWithTag("MundoAtual").GetComponent<Carteira>() == null) ? 0 : GameObject.FindGameObjectWithTag("MundoAtual").GetComponent<Carteira>().PocoesDisponiveis;
		int saldo = (GameObject.FindGameObjectWithTag("MundoAtual").GetComponent<Carteira>() == null) ? 0 : GameObject.FindGameObjectWithTag("MundoAtual").GetComponent<Carteira>().SaldoDisponivel;
		int wave = GameObject.FindGameObjectWithTag("MundoAtual").GetComponent<OndaGestor>().Indice;
		int waves = GameObject.FindGameObjectWithTag("MundoAtual").GetComponent<OndaGestor>().quantidade;
		// The wave index is capped at the total, e.g. Indice 11 with quantidade 10 shows "10 -
		// 10".
		if (wave > waves)
		{
			wave = waves;
		}

		GUI.Label(new Rect(725, 10, 100, 100), wave + " - " + waves, guiSkin.GetStyle("Label"));
		GUI.Label(new Rect(160, 10, 100, 100), pocoes.ToString(), guiSkin.GetStyle("Label"));
		GUI.Label(new Rect(270, 10, 100, 100), saldo.ToString(), guiSkin.GetStyle("Label"));

		// Botão do Especial do Meteoro
		if (GameObject.FindGameObjectWithTag("MundoAtual").GetComponent<AtaqueEspecial>().podeUsarEspecial(AtaqueEspecial.AtaqueEspecialTipo.Meteoro) == true)
		{
			if (pocoes < GameObject.FindGameObjectWithTag("MundoAtual").GetComponent<AtaqueEspecial>().CustoEspecial1)
			{
				// This is the second column from the right, placed just above the cost strip of
				// height IconeDimensao.
				GUI.Label(new Rect(Screen.width - (Constantes.IconeLargura * 2), Screen.height - (Constantes.IconeAltura + Constantes.IconeDimensao), Constantes.IconeLargura, Constantes.IconeAltura), botaoEspecial1D);
			}
			else
			{
				if (GUI.Button(new Rect(Screen.width - (Constantes.IconeLargura * 2), Screen.height - (Constantes.IconeAltura + Constantes.IconeDimensao), Constantes.IconeLargura, Constantes.IconeAltura), botaoEspecial1))
				{
					GameObject.FindGameObjectWithTag("MundoAtual").GetComponent<AtaqueEspecial>().tipo = AtaqueEspecial.AtaqueEspecialTipo.Meteoro;
					GameObject.FindGameObjectWithTag("MundoAtual").GetComponent<AtaqueEspecial>().Atacar();
				}
			}
		}
		else
		{
			GUI.Label(new Rect(Screen.width - (Constantes.IconeLargura * 2), Screen.height - (Constantes.IconeAltura + Constantes.IconeDimensao), Constantes.IconeLargura, Constantes.IconeAltura), botaoEspecial1D);
		}

		guiSkin.label.fontSize = 11;
		// The cost text colour compares MundoAtual.pocoesColetadas, which is not the Carteira
		// count used to enable the button above.
		guiSkin.label.normal.textColor = (GameObject.FindGameObjectWithTag("MundoAtual").GetComponent<MundoAtual>().pocoesColetadas >= GameObject.FindGameObjectWithTag("MundoAtual").GetComponent<AtaqueEspecial>().CustoEspecial1) ? Color.white : Color.gray;
		
		// The black strip goes under a square potion icon on its left, and the cost text starts
		// halfway across the column.
		GUI.DrawTexture(new Rect(Screen.width - (Constantes.IconeLargura * 2), Screen.height - (Constantes.IconeDimensao), Constantes.IconeLargura, Constantes.IconeDimensao), fundoPocao);
		GUI.DrawTexture(new Rect(Screen.width - (Constantes.IconeLargura * 2), Screen.height - (Constantes.IconeDimensao), Constantes.IconeDimensao, Constantes.IconeDimensao), iconePocao);
		GUI.Label(new Rect(Screen.width - (Constantes.IconeLargura * 2) + Constantes.IconeLargura / 2, Screen.height - (Constantes.IconeDimensao), Constantes.IconeLargura, Constantes.IconeDimensao), GameObject.FindGameObjectWithTag("MundoAtual").GetComponent<AtaqueEspecial>().CustoEspecial1.ToString(), guiSkin.GetStyle("Label"));
		// ---

		// Botão do Especial da Tempestade de Gelo
		if (GameObject.FindGameObjectWithTag("MundoAtual").GetComponent<AtaqueEspecial>().podeUsarEspecial(AtaqueEspecial.AtaqueEspecialTipo.TempestadeGelo) == true)
		{
			if (pocoes < GameObject.FindGameObjectWithTag("MundoAtual").GetComponent<AtaqueEspecial>().CustoEspecial2)
			{
				GUI.Label(new Rect(Screen.width - (Constantes.IconeLargura * 1), Screen.height - (Constantes.IconeAltura + Constantes.IconeDimensao), Constantes.IconeLargura, Constantes.IconeAltura), botaoEspecial2D);
			}
			else
			{
				if (GUI.Button(new Rect(Screen.width - (Constantes.IconeLargura * 1), Screen.height - (Constantes.IconeAltura + Constantes.IconeDimensao), Constantes.IconeLargura, Constantes.IconeAltura), botaoEspecial2))
				{
					GameObject.FindGameObjectWithTag("MundoAtual").GetComponent<AtaqueEspecial>().tipo = AtaqueEspecial.AtaqueEspecialTipo.TempestadeGelo;
					GameObject.FindGameObjectWithTag("MundoAtual").GetComponent<AtaqueEspecial>().Atacar();
				}
			}
		}
		else
		{
			GUI.Label(new Rect(Screen.width - (Constantes.IconeLargura * 1), Screen.height - (Constantes.IconeAltura + Constantes.IconeDimensao), Constantes.IconeLargura, Constantes.IconeAltura), botaoEspecial2D);
		}

		guiSkin.label.fontSize = 11;
		guiSkin.label.normal.textColor = (GameObject.FindGameObjectWithTag("MundoAtual").GetComponent<MundoAtual>().pocoesColetadas >= GameObject.FindGameObjectWithTag("MundoAtual").GetComponent<AtaqueEspecial>().CustoEspecial2) ? Color.white : Color.gray;
		
		GUI.DrawTexture(new Rect(Screen.width - (Constantes.IconeLargura * 1), Screen.height - (Constantes.IconeDimensao), Constantes.IconeLargura, Constantes.IconeDimensao), fundoPocao);
		GUI.DrawTexture(new Rect(Screen.width - (Constantes.IconeLargura * 1), Screen.height - (Constantes.IconeDimensao), Constantes.IconeDimensao, Constantes.IconeDimensao), iconePocao);
		GUI.Label(new Rect(Screen.width - (Constantes.IconeLargura * 1) + Constantes.IconeLargura / 2, Screen.height - (Constantes.IconeDimensao), Constantes.IconeLargura, Constantes.IconeDimensao), GameObject.FindGameObjectWithTag("MundoAtual").GetComponent<AtaqueEspecial>().CustoEspecial2.ToString(), guiSkin.GetStyle("Label"));
		// ---

		guiSkin.label.fontSize = 0;
		// guiSkin is a shared asset and style changes persist across frames, so the size and
		// colour are reset after the cost labels.
		guiSkin.label.normal.textColor = Color.white;


		// --- Setas INIMIGOS
		GameObject[] go = GameObject.FindGameObjectsWithTag("Inimigo");
		foreach ( GameObject gos in go )
		{
			Vector3 screpos = Camera.main.WorldToScreenPoint( gos.transform.position );
			float middleH = Screen.height/2f;
			float middleW = Screen.width/2f;
			float size = 16;
			// A point straight above or below the centre divides by zero, which gives an infinite
			// slope, so the top and bottom branches place it at x = middleW.
			float slope = ( screpos.y- middleH )/( screpos.x - middleW );
			// Top and bottom are tested before right and left, so a point past a corner is snapped
			// by its y value first.
			if( screpos.y > Screen.height )
			{
				screpos.y = Screen.height;
				screpos.x = ( Screen.height - middleH )/slope + middleW;
			}
			else if ( screpos.y < 0 )
			{
				// The bottom and right edges are pulled in by the icon size so the 16 px arrow
				// stays on screen.
				screpos.y = size;
				screpos.x = -middleH/slope + middleW;
			}
			else if ( screpos.x > Screen.width )
			{
				screpos.x = Screen.width - size;
				screpos.y = slope * ( screpos.x - middleW ) + middleH;
			}
			else if ( screpos.x < 0 )
			{
				screpos.x = 0;
				screpos.y = middleH - slope * middleW;
			}
			else
			{
				// na tela: sem seta
				continue;
			}

			// Screen points grow upward while GUI rects grow downward, hence Screen.height - y.
			Rect r = new Rect( screpos.x, Screen.height - screpos.y, size, size );
			GUI.DrawTexture (r, setasInimigos, ScaleMode.StretchToFill, true, 0);
		}
		// --- Setas MOEDAS
		GameObject[] goMoeda = GameObject.FindGameObjectsWithTag("Moeda");
		foreach ( GameObject gos in goMoeda )
		{
			Vector3 screpos = Camera.main.WorldToScreenPoint( gos.transform.position );
			float middleH = Screen.height/2f;
			float middleW = Screen.width/2f;
			float size = 16;
			float slope = ( screpos.y- middleH )/( screpos.x - middleW );
			if( screpos.y > Screen.height )
			{
				screpos.y = Screen.height;
				screpos.x = ( Screen.height - middleH )/slope + middleW;
			}
			else if ( screpos.y < 0 )
			{
				screpos.y = size;
				screpos.x = -middleH/slope + middleW;
			}
			else if ( screpos.x > Screen.width )
			{
				screpos.x = Screen.width - size;
				screpos.y = slope * ( screpos.x - middleW ) + middleH;
			}
			else if ( screpos.x < 0 )
			{
				screpos.x = 0;
				screpos.y = middleH - slope * middleW;
			}
			else
			{
				// na tela: sem seta
				continue;
			}

			Rect r = new Rect( screpos.x, Screen.height - screpos.y, size, size );
			GUI.DrawTexture (r, setasMoeda, ScaleMode.StretchToFill, true, 0);
		}
		// --- Setas POÇÕES
		GameObject[] goPocao = GameObject.FindGameObjectsWithTag("Pocao");
		foreach ( GameObject gos in goPocao )
		{
			Vector3 screpos = Camera.main.WorldToScreenPoint( gos.transform.position );
			float middleH = Screen.height/2f;
			float middleW = Screen.width/2f;
			float size = 16;
			float slope = ( screpos.y- middleH )/( screpos.x - middleW );
			if( screpos.y > Screen.height )
			{
				screpos.y = Screen.height;
				screpos.x = ( Screen.height - middleH )/slope + middleW;
			}
			else if ( screpos.y < 0 )
			{
				screpos.y = size;
				screpos.x = -middleH/slope + middleW;
			}
			else if ( screpos.x > Screen.width )
			{
				screpos.x = Screen.width - size;
				screpos.y = slope * ( screpos.x - middleW ) + middleH;
			}
			else if ( screpos.x < 0 )
			{
				screpos.x = 0;
				screpos.y = middleH - slope * middleW;
			}
			else
			{
				// na tela: sem seta
				continue;
			}

			Rect r = new Rect( screpos.x, Screen.height - screpos.y, size, size );
			GUI.DrawTexture (r, setasPocao, ScaleMode.StretchToFill, true, 0);
		}


	}
}
