/*
 * Draws the title screen with IMGUI on each GUI event: a full-screen background, play and about
 * buttons that play a sound and then load the mapa or sobre scene, a social button that opens a
 * web page, a quit button on Android only, and drifting clouds. Start marks the menu as the
 * current screen and restores the time scale to 1.
 */
using System.Collections;
using UnityEngine;

public class Menu : MonoBehaviour
{
    private float x = 0;
    private float y = 0;
    private Rect rect = new Rect();
    public GUISkin guiSkin;
    public Texture2D menuFundo;
    public Texture2D menuJogar;
    public Texture2D menuSobre;
    public Texture2D menuFechar;
    public Texture2D menuSocialFacebook;
    public Estruturas.Textura2DAnimada[] nuvens;

    private void Start()
    {
        GameObject.FindGameObjectWithTag("Jogo").GetComponent<Jogo>().telaAtual = Jogo.JogoTelaAtual.menu;
        GameObject.FindGameObjectWithTag("Jogo").GetComponent<Jogo>().timeScale = 1;
        Time.timeScale = 1;
    }

    private void OnGUI()
    {
        //define as dimensões do background
        rect = new Rect(0, 0, Screen.width, Screen.height);
        GUI.DrawTexture(rect, menuFundo);

        //Botão Jogar
        x = (Screen.width / 2) - Constantes.BotaoMenuDimensao;
        y = Screen.height - (Constantes.BotaoMenuDimensao / 2);
        rect = new Rect(x, y, Constantes.BotaoMenuDimensao, Constantes.BotaoMenuDimensao / 2);
        if (GUI.Button(rect, menuJogar, guiSkin.button))
        {
            StartCoroutine(tocarEfeitoCarregarLevel(EfeitoSonoro.EfeitoSonoroTipo.botaoIniciar, "mapa"));
        }

        //Botão Sobre
        x = Screen.width / 2;
        rect = new Rect(x, y, Constantes.BotaoMenuDimensao, Constantes.BotaoMenuDimensao / 2);
        if (GUI.Button(rect, menuSobre, guiSkin.button))
        {
            StartCoroutine(tocarEfeitoCarregarLevel(EfeitoSonoro.EfeitoSonoroTipo.botaoIniciar, "sobre"));
        }

        x = 0;
        y = 0;
        rect = new Rect(x, y, Constantes.BotaoMundoDimensao, Constantes.BotaoMundoDimensao);
        if (GUI.Button(rect, menuSocialFacebook, guiSkin.button))
        {
            Application.OpenURL("http://www.facebook.com/examplegamepage");
        }

        //Botão Fechar
        if (Application.platform == RuntimePlatform.Android)
        {
            x = Screen.width - Constantes.BotaoMundoDimensao;
            y = 0;
            rect = new Rect(x, y, Constantes.BotaoMundoDimensao, Constantes.BotaoMundoDimensao);
            if (GUI.Button(rect, menuFechar, guiSkin.button))
            {
                Application.Quit();
            }
        }

        // OnGUI runs once per GUI event; the clouds advance only on the pass that draws, once a
        // frame.
        foreach (Estruturas.Textura2DAnimada n in nuvens)
        {
            if (Event.current.type == EventType.Repaint)
                n.Atualizar();

            //desenha a nuvem
            GUI.DrawTexture(new Rect(n.posicao.x, n.posicao.y, n.textura.width, n.textura.height), n.textura);
        }
    }

    /// <summary>
    /// Plays the sound first and waits the standard sound time, so the sound is heard before
    /// LoadLevel replaces the scene.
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
