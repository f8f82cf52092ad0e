/*
 * World-selection screen. Start resets the shared Jogo state for the map. Update names unnamed
 * worlds, tracks which world is under the mouse for a hover sound, and unlocks worlds from their
 * played flags. OnGUI draws each world from MundoGestor as a locked label or a star-marked button.
 * Picking a world stores it on Jogo as mundoAtual and loads the scene named after it; the bottom
 * buttons open the guide or the shop.
 */
using UnityEngine;
using System.Collections;

public class Mapa : MonoBehaviour
{
    public const int BOTAO_MAPA = 80;
    public const int ULTIMO_MAPA_LIBERADO = 5;

    public Texture2D fundo;
    public Texture2D travado;
    public Texture2D marcador;
    public Texture2D marcador1;
    public Texture2D marcador2;
    public Texture2D marcador3;
    public GUISkin guiSkin;
    public AudioClip botaoAcima;
    public AudioClip botaoClicado;
    public Texture2D botaoGuide;
    public Texture2D botaoShop;

    private Estruturas.Mundo mundoselecionado;

    // Use this for initialization
    void Start()
    {
        GameObject.FindGameObjectWithTag("Jogo").GetComponent<Jogo>().telaAtual = Jogo.JogoTelaAtual.mapa;
        GameObject.FindGameObjectWithTag("Jogo").GetComponent<Jogo>().botaoJogoHomeNomeMapa = "menu";
        GameObject.FindGameObjectWithTag("Jogo").GetComponent<Jogo>().mundoAtual = null;
        GameObject.FindGameObjectWithTag("Jogo").GetComponent<Jogo>().timeScale = 1;
        Time.timeScale = 1;
        mundoselecionado = null;
    }

    void Update()
    {
        int index = 0;
        // The m.rect read here was set during the previous OnGUI pass.
        foreach (Estruturas.Mundo m in GameObject.FindGameObjectWithTag("Jogo").GetComponent<MundoGestor>().mundos)
        {
            if (m.nome == null || m.nome.Equals(string.Empty))
            {
                // Generated names follow the mundoN pattern that EncontrarMundo looks up below.
                m.nome = "mundo" + index;
            }

            // GUI rects count y from the top, the mouse from the bottom.
            if (m.rect.Contains(new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y)))
            {
                // The sound plays only when the hovered world changes and the source is idle, so
                // moving within one world does not restart it.
                if (mundoselecionado != m)
                {
                    mundoselecionado = m;

                    if (!(audio.isPlaying))
                    {
                        gameObject.GetComponent<AudioSource>().clip = botaoAcima;
                        gameObject.GetComponent<AudioSource>().Play();
                    }
                }
            }

            //defini os mundos jogados que podem ser definidos como liberado
            //onde index representa a numeração dos mundos, então o valor 0 é o mundo 1
            //e o valor 5 o mundo 6...
            //ATENÇÃO PARA OS NOMES DOS MUNDOS NO GAME OBJECT JOGO
            //EDITAR DE ACORDO COM A QUANTIDADE DE MAPAS FORNECIDOS

            if (index > 0 && index <= ULTIMO_MAPA_LIBERADO)
            {
                // With ULTIMO_MAPA_LIBERADO at 5, index values 1 to 5 are checked, building the
                // keys mundo0 to mundo4; m is unlocked when the world under that key has been
                // played.
                string chave = "mundo" + (index - 1);
                if (GameObject.FindGameObjectWithTag("Jogo").GetComponent<MundoGestor>().EncontrarMundo(chave).Jogado)
                    m.liberado = true;
            }
            index++;
        }
    }

    /// <summary>
    /// Restores a fresh progress state: only the first world in the list stays unlocked, and all
    /// played flags and stars are cleared.
    /// </summary>
    private void ResetarJogo()
    {
        int x = 0;
        foreach (Estruturas.Mundo m in GameObject.FindGameObjectWithTag("Jogo").GetComponent<MundoGestor>().mundos)
        {
            m.liberado = (x == 0);
            m.Jogado = false;
            m.Estrelas = 0;
            x++;
        }
    }

    void OnGUI()
    {
        GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), fundo);

        Texture2D b;

        foreach (Estruturas.Mundo m in GameObject.FindGameObjectWithTag("Jogo").GetComponent<MundoGestor>().mundos)
        {
            b = travado;
            m.rect = new Rect(m.x, m.y + 36, 200, 200);

            if (!m.liberado)
            {
                // Locked worlds are drawn as labels, so they cannot be clicked.
                m.rect = new Rect(m.x, m.y, Constantes.BotaoMundoDimensao, Constantes.BotaoMundoDimensao);
                GUI.Label(m.rect, b, guiSkin.label);
            }
            else
            {
                // The marker shows earned stars; 0 or any count above 3 falls to the plain marker.
                switch (m.Estrelas)
                {
                    case 1: b = marcador1; break;
                    case 2: b = marcador2; break;
                    case 3: b = marcador3; break;
                    default: b = marcador; break;
                }
                m.rect = new Rect(m.x, m.y, Constantes.BotaoMundoDimensao, Constantes.BotaoMundoDimensao);

                if (GUI.Button(m.rect, b, guiSkin.button))
                {
                    GameObject.FindGameObjectWithTag("Jogo").GetComponent<EfeitoSonoro>().Tocar(EfeitoSonoro.EfeitoSonoroTipo.botaoOk);
                    if (GameObject.FindGameObjectWithTag("Jogo") != null)
                    {
                        Debug.Log(m.torresLiberadas.ToString());

                        GameObject.FindGameObjectWithTag("Jogo").GetComponent<Jogo>().telaAtual = Jogo.JogoTelaAtual.partida;
                        GameObject.FindGameObjectWithTag("Jogo").GetComponent<Jogo>().ShowLoading();
                        GameObject.FindGameObjectWithTag("Jogo").GetComponent<Jogo>().mundoAtual = m;
                        GameObject.FindGameObjectWithTag("Jogo").GetComponent<Jogo>().mundoAtual.torresLiberadas.Clonar(m);
                    }
                    // The world's scene loads at once, without the sound delay the other buttons
                    // use, and depends on m.nome matching a scene name.
                    Application.LoadLevel(m.nome);
                }
            }
        }

        //Botão Guia de volta ao Menu e direta
        float xGuia = Screen.width / 2;
        // Two 80-pixel buttons are centred as a pair: guide spans from 80 left of centre to the
        // centre, and shop from the centre to 80 right.
        xGuia = xGuia - BOTAO_MAPA;
        if (GUI.Button(new Rect(xGuia, Screen.height - BOTAO_MAPA, BOTAO_MAPA, BOTAO_MAPA), botaoGuide, guiSkin.button))
        {
            StartCoroutine(tocarEfeitoCarregarLevel(EfeitoSonoro.EfeitoSonoroTipo.botaoOk, "guia"));
        }
        //Botão shop de acesso a loja
        xGuia = xGuia + BOTAO_MAPA;
        if (GUI.Button(new Rect(xGuia, Screen.height - BOTAO_MAPA, BOTAO_MAPA, BOTAO_MAPA), botaoShop, guiSkin.button))
        {
            // Loja lives on the Jogo object; turning it on here makes it draw in the loja scene
            // and mark the shop as the current screen.
            GameObject.FindGameObjectWithTag("Jogo").GetComponent<Loja>().ligado = true;
            StartCoroutine(tocarEfeitoCarregarLevel(EfeitoSonoro.EfeitoSonoroTipo.botaoOk, "loja"));
        }
    }

    /// <summary>
    /// Same sound-then-load helper as the other screens: the wait lets the click sound play before
    /// the scene changes.
    /// </summary>
    private IEnumerator tocarEfeitoCarregarLevel(EfeitoSonoro.EfeitoSonoroTipo t, string n)
    {
        //toca o som
        GameObject.FindGameObjectWithTag("Jogo").GetComponent<EfeitoSonoro>().Tocar(t);

        //espera o tempo padrão do som
        yield return new WaitForSeconds(Funcoes.tempoEsperaPadraoSom());

        //carrega o level
        Application.LoadLevel(n);

        yield return null;
    }
}
