/*
 * Star shop drawn with IMGUI while ligado is set. It lays items out in rows of five, colours each
 * by whether it is bought, affordable or blocked by its prerequisite, and lets the player select
 * one to see its description. Unlock buys the selected item, Undo returns every purchase through
 * Resetar, and Done turns the shop off and goes back to the map. Other code asks whether an item
 * is bought through Comprado by index. Available stars are recomputed each frame as Jogo's earned
 * stars minus its used stars.
 */
using UnityEngine;
using System.Collections;

public class Loja : MonoBehaviour
{
    public bool ligado;
    public Texture2D lojaFundo;
    public Texture2D botaoDesabilitado;
    public Texture2D botaoHabilitado;
    public Texture2D botaoUtilizado;
    public Texture2D botaoDependencia;
    public Texture2D estrela;
    public GUISkin guiSkin;
    public GUISkin guiBotao;
    public Estruturas.LojaItem[] items;

    private int estrelasDisponiveis;
    /// <summary>
    /// Index of the item the player last clicked; -1 means none, which disables Unlock and hides
    /// the detail panel.
    /// </summary>
    private int escolhido = -1;

    // Use this for initialization
    void Start()
    {
        for (int i = 0; i < items.Length; i++)
        {
            // Each item learns its own position, matching the index used by Comprado and by
            // escolhido.
            items[i].indice = i;
        }
    }

    // Update is called once per frame
    void Update()
    {
        estrelasDisponiveis = GameObject.FindGameObjectWithTag("Jogo").GetComponent<Jogo>().estrelas - GameObject.FindGameObjectWithTag("Jogo").GetComponent<Jogo>().estrelasUsadas;

        if (ligado)
        {
            // Runs every frame while ligado is set, so the current screen stays the shop until
            // Done clears ligado.
            GameObject.FindGameObjectWithTag("Jogo").GetComponent<Jogo>().telaAtual = Jogo.JogoTelaAtual.loja;
        }
    }

    void OnGUI()
    {
        if (!ligado)
            return;

        // x is the fixed left margin; y is the horizontal position of the current icon and yd the
        // vertical one.
        float x = 30;
        float y = x;

        float yd = 20;
        float ye = 64;

        bool podeComprar = false;
        bool podeDesfazer = false;
        int estrelasTotal = 0;

        //desenha o background
        GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), lojaFundo);

        Texture2D t = botaoDesabilitado;
        Texture2D d = botaoDesabilitado;

        y = x;
        //desenha os icones

        for (int i = 0; i < items.Length; i++)
        {
            Texture2D txtIcone = items[i].icone;
            estrelasTotal += items[i].estrelas;
            //se o indice é divisivel por 5, criar nova linha
            if ((i % 5) == 0)
            {
                // Example: item 6 lands in row 2, column 2, so y is 30 plus one
                // IconeLarguraComMargem and yd is 20 plus one IconeAlturaComMargem.
                y = x;

                if (i > 0)//a primeira coluna não precisa de espaçamento extra
                {
                    yd += Constantes.IconeAlturaComMargem;
                }
            }
            else
            {
                y = y + Constantes.IconeLarguraComMargem;
            }

            // A bought item shows as used and enables Undo. Otherwise an affordable item is
            // enabled, unless it depends on the previous item and that one is not bought.
            if (items[i].Comprado)
            {
                t = botaoUtilizado;
                podeDesfazer = true;
            }
            else if (estrelasDisponiveis >= items[i].estrelas)
            {
                t = botaoHabilitado;

                if (items[i].anteriorPreRequisito && !items[i - 1].Comprado)
                    t = botaoDesabilitado;
            }
            else
            {
                podeComprar = false;
                t = botaoDesabilitado;
            }

            if (txtIcone == null)
                txtIcone = botaoDesabilitado;

            // The state texture is the clickable button, and the item icon is drawn over the same
            // rect as a label; a missing icon falls back to the disabled texture.
            if (GUI.Button(new Rect(y, yd, Constantes.IconeAltura, Constantes.IconeLargura), t, guiSkin.button))
            {
                GameObject.FindGameObjectWithTag("Jogo").GetComponent<EfeitoSonoro>().Tocar(EfeitoSonoro.EfeitoSonoroTipo.botaoConfirmar);
                escolhido = i;
            }
            GUI.Label(new Rect(y, yd, Constantes.IconeAltura, Constantes.IconeLargura), txtIcone, guiSkin.button);

            if (items[i].anteriorPreRequisito)
            {
                // The dependency marker sits just left of the icon, vertically centred.
                GUI.Label(new Rect(y - 16, yd + Constantes.IconeAltura / 2 - 8, 16, 16), botaoDependencia);
            }

            if (escolhido == i)
                d = t;

            GUI.Label(new Rect(y + 16, yd + Constantes.IconeAltura - 12, 24, 24), estrela);
            GUI.Label(new Rect(y + 32, yd + Constantes.IconeAltura - 12, 30, 20), items[i].estrelas.ToString(), guiSkin.textArea);
        }

        y = Screen.width - ((Constantes.BotaoLargura * 2) + 20);

        // Unlock is decided again for the selected item only, using the same prerequisite and cost
        // rules as the icon colours.
        if (escolhido == -1)
        {
            podeComprar = false;
        }
        else if (items[escolhido].anteriorPreRequisito && !items[escolhido - 1].Comprado)
        {
            podeComprar = false;
        }
        else
        {
            podeComprar = estrelasDisponiveis >= items[escolhido].estrelas && !items[escolhido].Comprado;
        }

        GUI.Label(new Rect(630, 90, 110, 80), estrelasDisponiveis.ToString(), guiBotao.box);
        GUI.Label(new Rect(10, 10, 200, 300), "Requerido: " + estrelasTotal.ToString());
        GUI.Label(new Rect(10, 20, 200, 300), "Estrelhas em Jogo.estrelas:" + GameObject.FindGameObjectWithTag("Jogo").GetComponent<Jogo>().estrelas);

        if (escolhido >= 0)
        {
            x = 520;
            y = 200;
            GUI.Label(new Rect(x, y, 256, 256), botaoHabilitado);
            GUI.Label(new Rect(x, y, 256, 256), items[escolhido].icone);
            GUI.Label(new Rect(60, 370, 425, 180), items[escolhido].descricao, guiBotao.label);
        }

        x = Screen.width - (Constantes.BotaoLarguraComMargem * 3);
        if (podeComprar)
        {
            if (GUI.Button(new Rect(x, Screen.height - Constantes.BotaoAlturaComMargem, Constantes.BotaoLargura, Constantes.BotaoAltura), "Unlock", guiBotao.button))
            {
                items[escolhido].Comprar();
                // Lowered locally so the rest of this GUI pass sees the new amount; Update
                // recomputes it from Jogo on the next frame.
                estrelasDisponiveis -= items[escolhido].estrelas;
                GameObject.FindGameObjectWithTag("Jogo").GetComponent<EfeitoSonoro>().Tocar(EfeitoSonoro.EfeitoSonoroTipo.botaoComprar);
            }
        }
        else
        {
            GUI.Label(new Rect(x, Screen.height - Constantes.BotaoAlturaComMargem, Constantes.BotaoLargura, Constantes.BotaoAltura), "Unlock", guiBotao.toggle);
        }

        x = Screen.width - (Constantes.BotaoLarguraComMargem * 2);
        if (podeDesfazer)
        {
            if (GUI.Button(new Rect(x, Screen.height - Constantes.BotaoAlturaComMargem, Constantes.BotaoLargura, Constantes.BotaoAltura), "Undo", guiBotao.button))
            {
                // Undo is all or nothing: every item is returned, not only the last purchase.
                Resetar();
                GameObject.FindGameObjectWithTag("Jogo").GetComponent<EfeitoSonoro>().Tocar(EfeitoSonoro.EfeitoSonoroTipo.botaoDesfazer);
            }
        }
        else
        {
            GUI.Label(new Rect(x, Screen.height - Constantes.BotaoAlturaComMargem, Constantes.BotaoLargura, Constantes.BotaoAltura), "Undo", guiBotao.toggle);
        }

        x = Screen.width - (Constantes.BotaoLarguraComMargem);

        yd += ye;

        if (GUI.Button(new Rect(x, Screen.height - Constantes.BotaoAlturaComMargem, Constantes.BotaoLargura, Constantes.BotaoAltura), "Done", guiBotao.button))
        {
            // Clears ligado so Update stops forcing the shop screen once the map loads.
            GameObject.FindGameObjectWithTag("Jogo").GetComponent<Loja>().ligado = false;
            GameObject.FindGameObjectWithTag("Jogo").GetComponent<Jogo>().telaAtual = Jogo.JogoTelaAtual.mapa;
            StartCoroutine(tocarEfeitoCarregarLevel(EfeitoSonoro.EfeitoSonoroTipo.botaoCancelar, "mapa"));
        }
    }

    public void Resetar()
    {
        for (int i = 0; i < items.Length; i++)
        {
            items[i].Devolver();
        }
    }

    /// <summary>
    /// An index outside the items array reads as not bought, so callers can ask for items the shop
    /// does not have.
    /// </summary>
    public bool Comprado(int indice)
    {
        if (indice < 0 || indice >= items.Length)
            return false;

        return items[indice].Comprado;
    }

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
