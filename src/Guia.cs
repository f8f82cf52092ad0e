/*
 * Draws the tower guide screen with Unity's immediate-mode GUI so the player can inspect each
 * tower type. Start tells the object tagged "Jogo" that the current screen is the guide. Each
 * OnGUI call redraws the whole screen: first a scrolling list of tower buttons, where a click
 * stores the type in torreEscolhida and plays a confirm sound. Then comes a details panel whose
 * values come from temporary Torre and Tiro objects built for that type. The Done button runs a
 * coroutine that plays a cancel sound, waits the shared delay and loads the "mapa" level.
 */
using UnityEngine;
using System;
using System.Collections;
using Estruturas;

public class Guia : MonoBehaviour
{
    public Texture2D guiaFundo;
    public Texture2D previaVazia;
    public Texture2D botaoMapa;
    public GUISkin guiBotao;
    public GUISkin guiSkin;

    public Texture2D textoTorres;
    public Texture2D textoInimigos;
    public Texture2D textoChefoes;

    /// <summary>
    /// Per-tower assets set in the Inspector. botaoTorre feeds the list buttons, previaTorre and
    /// nomeTorre the preview and name images, and dicaTorre the tooltip text.
    /// </summary>
    public TorreObjetosTexturas botaoTorre;
    public TorreObjetosTexturas previaTorre;
    public TorreObjetosTexturas nomeTorre;
    public TorreObjetosTextos dicaTorre;
    /// <summary>
    /// The selected tower. It persists between OnGUI calls, so the details panel keeps showing the
    /// last click. The panel shows placeholders while this equals _invalido.
    /// </summary>
    Torre.TorreTipo torreEscolhida;

    /// <summary>
    /// Scroll offset returned by BeginScrollView and passed back in the next frame, so the list
    /// keeps its scrolled position.
    /// </summary>
    private Vector2 posicaoSV = Vector2.zero;

	// Use this for initialization
	void Start ()
    {
        GameObject.FindGameObjectWithTag("Jogo").GetComponent<Jogo>().telaAtual = Jogo.JogoTelaAtual.guia;
	}

    void OnGUI()
    {
        int colunas = 3;
        int quadrado = 64;
        int x = 0;
        int y = 0;
        int outros = quadrado*(Torre.QuantidadeTipos / colunas + Inimigo.QuantidadeTipos / colunas);
        // Placeholder texts shown while no tower is selected; the switch below replaces them with
        // real values.
        string poder = "power";
        string alcance = "range";
        string dps = "time";
        string local = "local";
        string tooltip = "tooltip";

        GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), guiaFundo);

        // A 256 by 256 window at (140, 230) over content 512 tall, with the vertical bar always
        // shown. Coordinates inside it are relative to the content.
        posicaoSV = GUI.BeginScrollView(new Rect(140, 230, 256, 256), posicaoSV, new Rect(0, 0, 230, 512), false, true);


            //esta em um scroll area por isso coloquei posicao em 0 no X e Y
        x = 0;
        GUI.Label(new Rect(x,y, 256, 64), textoTorres);
        // Rows advance by the 64-pixel button size: the heading at y 0, tower rows at 64 and 128,
        // the enemy heading at 192 and the boss heading at 256.
        y += quadrado;

        x = x;
        // GUI.Button returns true only in the frame the click completes, so each branch runs once
        // per click.
        if(GUI.Button(new Rect(x, y, quadrado, quadrado), botaoTorre.arco, guiSkin.button))
        {
            torreEscolhida = Torre.TorreTipo.arco;
            GameObject.FindGameObjectWithTag("Jogo").GetComponent<EfeitoSonoro>().Tocar(EfeitoSonoro.EfeitoSonoroTipo.botaoConfirmar);
        }
        x += quadrado;
        if(GUI.Button(new Rect(x, y, quadrado, quadrado), botaoTorre.canhao, guiSkin.button))
        {
            torreEscolhida = Torre.TorreTipo.canhao;
            GameObject.FindGameObjectWithTag("Jogo").GetComponent<EfeitoSonoro>().Tocar(EfeitoSonoro.EfeitoSonoroTipo.botaoConfirmar);
        }
        x += quadrado;
        if(GUI.Button(new Rect(x, y, quadrado, quadrado), botaoTorre.gelo, guiSkin.button))
        {
            torreEscolhida = Torre.TorreTipo.gelo;
            GameObject.FindGameObjectWithTag("Jogo").GetComponent<EfeitoSonoro>().Tocar(EfeitoSonoro.EfeitoSonoroTipo.botaoConfirmar);
        }
        y += quadrado;

        x = 0;
        if(GUI.Button(new Rect(x, y, quadrado, quadrado), botaoTorre.espada, guiSkin.button))
        {
            torreEscolhida = Torre.TorreTipo.espada;
            GameObject.FindGameObjectWithTag("Jogo").GetComponent<EfeitoSonoro>().Tocar(EfeitoSonoro.EfeitoSonoroTipo.botaoConfirmar);
        }
        x += quadrado;
        if(GUI.Button(new Rect(x, y, quadrado, quadrado), botaoTorre.raio, guiSkin.button))
        {
            torreEscolhida = Torre.TorreTipo.raio;
            GameObject.FindGameObjectWithTag("Jogo").GetComponent<EfeitoSonoro>().Tocar(EfeitoSonoro.EfeitoSonoroTipo.botaoConfirmar);
        }
        x += quadrado;
        if(GUI.Button(new Rect(x, y, quadrado, quadrado), botaoTorre.caldeirao, guiSkin.button))
        {
            torreEscolhida = Torre.TorreTipo.caldeirao;
            GameObject.FindGameObjectWithTag("Jogo").GetComponent<EfeitoSonoro>().Tocar(EfeitoSonoro.EfeitoSonoroTipo.botaoConfirmar);
        }
        y += quadrado;

        x = 0;
        GUI.Label(new Rect(x, y, 256, 64), textoInimigos);
        y += quadrado;
        x = 0;
        GUI.Label(new Rect(x, y, 256, 64), textoChefoes);

        GUI.EndScrollView();


        Texture2D previa=null;
        Texture2D nome=null;
        Torre tt = new Torre();
        #region comtorreEscolhida
        // A level-1 shot, used only to read the damage for the selected tower type.
        Tiro tTiro = new Tiro();
        tTiro.torreNivel = 1;
        if (torreEscolhida != Torre.TorreTipo._invalido)
        {
            switch (torreEscolhida)
            {
                case Torre.TorreTipo.arco:
                    previa = previaTorre.arco;
                    nome = nomeTorre.arco;

                    tTiro.torreTipo = Torre.TorreTipo.arco;
                    tt.tipo = Torre.TorreTipo.arco;
                    // Each case fills the same fields from the tower type: damage from the shot,
                    // seconds between shots and range from the Torre, and the tooltip from
                    // dicaTorre.
                    poder = tTiro.DanoDoTiro().ToString();
                    dps = tt.TempoEsperaEntreTiros.ToString() + " sec.";
                    alcance = tt.Range;
                    tooltip = dicaTorre.arco;
                    break;
                case Torre.TorreTipo.caldeirao:
                    previa = previaTorre.caldeirao;
                    nome = nomeTorre.caldeirao;

                    tTiro.torreTipo = Torre.TorreTipo.caldeirao;
                    tt.tipo = Torre.TorreTipo.caldeirao;
                    poder = tTiro.DanoDoTiro().ToString();
                    dps = tt.TempoEsperaEntreTiros.ToString() + " sec.";
                    alcance = tt.Range;
                    tooltip = dicaTorre.caldeirao;
                    break;
                case Torre.TorreTipo.canhao:
                    previa = previaTorre.canhao;
                    nome = nomeTorre.canhao;

                    tTiro.torreTipo = Torre.TorreTipo.canhao;
                    tt.tipo = Torre.TorreTipo.canhao;
                    poder = tTiro.DanoDoTiro().ToString();
                    dps = tt.TempoEsperaEntreTiros.ToString() + " sec.";
                    alcance = tt.Range;
                    tooltip = dicaTorre.canhao;
                    break;
                case Torre.TorreTipo.espada:
                    previa = previaTorre.espada;
                    nome = nomeTorre.espada;

                    tTiro.torreTipo = Torre.TorreTipo.espada;
                    tt.tipo = Torre.TorreTipo.espada;
                    poder = tTiro.DanoDoTiro().ToString();
                    dps = tt.TempoEsperaEntreTiros.ToString() + " sec.";
                    alcance = tt.Range;
                    tooltip = dicaTorre.espada;
                    break;
                case Torre.TorreTipo.gelo:
                    previa = previaTorre.gelo;
                    nome = nomeTorre.gelo;

                    tTiro.torreTipo = Torre.TorreTipo.gelo;
                    tt.tipo = Torre.TorreTipo.gelo;
                    poder = tTiro.DanoDoTiro().ToString();
                    dps = tt.TempoEsperaEntreTiros.ToString() + " sec.";
                    alcance = tt.Range;
                    tooltip = dicaTorre.gelo;
                    break;
                case Torre.TorreTipo.raio:
                    previa = previaTorre.raio;
                    nome = nomeTorre.raio;

                    tTiro.torreTipo = Torre.TorreTipo.raio;
                    tt.tipo = Torre.TorreTipo.raio;
                    poder = tTiro.DanoDoTiro().ToString();
                    dps = tt.TempoEsperaEntreTiros.ToString() + " sec.";
                    alcance = tt.Range;
                    tooltip = dicaTorre.raio;
                    break;
            } // end switch
            // Builds the attack-location label: "Air", "Ground", "All" when both apply, or empty
            // when the tower can hit neither.
            local = "";
            if (tt.PodeAtacarNaLocalizacao(Inimigo.InimigoLocalizacao.Ar))
            {
                local += "Air";
            }
            if (tt.PodeAtacarNaLocalizacao(Inimigo.InimigoLocalizacao.Terra))
            {
                local += "Ground";
            }
            if (local.Equals("AirGround"))
            {
                local = "All";
            }
        }//end ifs
        #endregion
        else
        {
            // With no selection, only the preview falls back to the empty image. nome stays null
            // and the texts keep their placeholders.
            previa = previaVazia;
        }

        Rect agora;
        agora = new Rect(150, 100, 256, 128);
        // The details panel uses fixed pixel positions. Only the Done button is anchored to the
        // bottom-right corner, through Constantes and the screen size.
        GUI.Label(agora, previa, guiSkin.label);

        agora = new Rect(406, 100, 256, 128);
        GUI.Label(agora, nome, guiSkin.label);

        agora = new Rect(450, 240, 100, 70);
        GUI.Label(agora, local, guiSkin.label);

        agora = new Rect(450, 310, 100, 70);
        GUI.Label(agora, poder, guiSkin.label);

        agora = new Rect(630, 240, 100, 70);
        GUI.Label(agora, alcance, guiSkin.label);

        agora = new Rect(630, 310, 100, 70);
        GUI.Label(agora, dps, guiSkin.label);

        agora = new Rect(440, 380, 260, 100);
        GUI.TextArea(agora, tooltip, guiSkin.label);



        if (GUI.Button(new Rect(Screen.width - Constantes.BotaoLarguraComMargem, Screen.height - Constantes.BotaoAlturaComMargem, Constantes.BotaoLargura,Constantes.BotaoAltura), "Done", guiBotao.button))
        {
            // Loading runs in a coroutine so the cancel sound can start before the scene changes.
            StartCoroutine(tocarEfeitoCarregarLevel(EfeitoSonoro.EfeitoSonoroTipo.botaoCancelar, "mapa"));
        }
    }

    /// <summary>
    /// Plays sound t, waits Funcoes.tempoEsperaPadraoSom seconds (0.4) so the sound is heard, then
    /// loads level n.
    /// </summary>
    IEnumerator tocarEfeitoCarregarLevel(EfeitoSonoro.EfeitoSonoroTipo t, string n)
    {
        GameObject.FindGameObjectWithTag("Jogo").GetComponent<EfeitoSonoro>().Tocar(t);
        yield return new WaitForSeconds(Funcoes.tempoEsperaPadraoSom());
        Application.LoadLevel(n);
        yield return null;
    }
}
