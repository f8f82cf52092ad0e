/*
 * Draws an immediate-mode bar over the object's screen position: a one-pixel border, a background
 * strip for the full bar and a foreground strip sized by energia/energiaTotal. Start fixes the
 * pixel size from tamanho and orientacao, then builds three 1x1 textures from the colours. Because
 * the textures are built once, atualizarCor must be called again after a colour changes. Update
 * clamps energia to the range 0 to energiaTotal, and EstaVivo also clamps on read. Callers set the
 * maximum with DefinirEnergiaInicial.
 */
using UnityEngine;
 
public class BarraEnergia : MonoBehaviour 
{
    private Texture2D texturaBorda;
    public TamanhoTipo tamanho;
    private float tamanhoFrente;
    private Texture2D texturaFrente;
    private float tamanhoFundo;
    private Texture2D texturaFundo;
    public OrientacaoTipo orientacao;

    /// <summary>
    /// Integer value; with energiaTotal 100, an energia of 85 fills 85 percent of the bar.
    /// </summary>
    public int energia = 85;
    public int energiaTotal = 100;
    private Rect rect = new Rect();
    private Vector2 offset = new Vector2();
    public Color corBorda = Color.black;
    public Color corFrente = Color.green;
    public Color corFundo = Color.red;
    /// <summary>
    /// Pixel size of the bar; Start replaces these values from tamanho and orientacao.
    /// </summary>
    private int largura = 50;
    private int altura = 5;
	public bool exibir = true;
 
    private void Start()
    {
        if (orientacao == OrientacaoTipo.Horizontal)
        {
            switch (tamanho)
            {
                case TamanhoTipo.Normal:
                    largura = 50;
                    altura = 5;
                    break;
 
                case TamanhoTipo.Pequeno:
                    largura = 25;
                    altura = 5;
                    break;
 
                case TamanhoTipo.Grande:
                    largura = 75;
                    altura = 5;
                    break;
            }
        }
        else
        {
            switch (tamanho)
            {
                case TamanhoTipo.Normal:
                    largura = 5;
                    altura = 50;
                    break;

                case TamanhoTipo.Pequeno:
                    largura = 5;
                    altura = 25;
                    break;

                case TamanhoTipo.Grande:
                    largura = 5;
                    altura = 75;
                    break;
            }
        }
        atualizarCor();
    }
    
    public bool EstaNoMaximo {
        get { return energia >= energiaTotal; }
    }
	
	/// <summary>
	/// Reading this property clamps a negative energia to 0 before testing it, so it is true only
	/// when energia is at least 1.
	/// </summary>
	public bool EstaVivo {
		get { 
			if (energia < 0) energia = 0;
			return energia > 0; 
		}
	}
 
    private void Update()
    {
        if (energia > energiaTotal)
            energia = energiaTotal;

        if (energia < 0)
            energia = 0;
    }
 
    private void OnGUI()
    {
		if (!exibir) return;
		
        if (orientacao == OrientacaoTipo.Horizontal)
        {
            tamanhoFundo = largura;
            if(energia > 0)
            {
                // Casting to float before dividing keeps integer division from rounding the
                // fraction to 0; 85 of 100 on a Normal horizontal bar gives 42.5 pixels.
                tamanhoFrente = tamanhoFundo * (energia / (float)energiaTotal);
                // Catches an overfilled value set after this frame's Update, keeping the
                // foreground within the background.
                if (energia > energiaTotal)
                {
                    tamanhoFrente = largura;
                }
            }
            else
            {
                tamanhoFrente = 0;
            }
 
            offset.x = -25;
            offset.y = -20;
 
            // WorldToScreenPoint measures y from the bottom while GUI rects measure it from the
            // top, hence the flip; the offset then shifts the bar 25 pixels left and 20 up from
            // the pivot.
            Vector3 xy = Camera.main.WorldToScreenPoint(gameObject.transform.position);
            xy.y = Screen.height - xy.y;
            xy.x += offset.x;
            xy.y += offset.y;
 
            // The border is drawn first, one pixel larger on every side, and the background and
            // foreground are drawn over it.
            rect = new Rect(xy.x - 1, xy.y - 1, tamanhoFundo + 2, altura + 2);
            GUI.DrawTexture(rect, texturaBorda);
 
            rect = new Rect(xy.x, xy.y, tamanhoFundo, altura);
            GUI.DrawTexture(rect, texturaFundo);
            if (tamanhoFrente > 0)
            {
                rect = new Rect(xy.x, xy.y, tamanhoFrente, altura);
                GUI.DrawTexture(rect, texturaFrente);
            }
        }
        else
        {
            tamanhoFundo = altura;
            if(energia > 0)
            {
                tamanhoFrente = tamanhoFundo * (energia / (float)energiaTotal);
                if (energia > energiaTotal)
                {
                    tamanhoFrente = altura;
                }
            }
            else
            {
                tamanhoFrente = 0;
            }
 
            offset.x = -25;
            offset.y = -40;
 
            Vector3 xy = Camera.main.WorldToScreenPoint(gameObject.transform.position);
            xy.y = Screen.height - xy.y;
            xy.x += offset.x;
            xy.y += offset.y;
 
            rect = new Rect(xy.x - 1, xy.y - 1, largura + 2, tamanhoFundo + 2);
            GUI.DrawTexture(rect, texturaBorda);
 
            rect = new Rect(xy.x, xy.y, largura, tamanhoFundo);
            GUI.DrawTexture(rect, texturaFundo);
            if (tamanhoFrente > 0)
            {
                // The rect starts at the bottom edge (y + altura) with a negative height, so the
                // fill extends upward from the bottom.
                rect = new Rect(xy.x, xy.y + altura, largura, -tamanhoFrente);
                GUI.DrawTexture(rect, texturaFrente);
            }
        }
    }
 
    public void atualizarCor()
    {
        // Each call allocates three new 1x1 textures, in place of the ones from the last call;
        // Apply uploads the pixel so that GUI.DrawTexture shows the colour.
        Destroy(texturaBorda);
        Destroy(texturaFundo);
        Destroy(texturaFrente);
        texturaBorda = new Texture2D(1, 1);
        texturaBorda.SetPixel(0, 0, corBorda);
        texturaBorda.Apply();
 
        texturaFundo = new Texture2D(1, 1);
        texturaFundo.SetPixel(0, 0, corFundo);
        texturaFundo.Apply();
 
        texturaFrente = new Texture2D(1, 1);
        texturaFrente.SetPixel(0, 0, corFrente);
        texturaFrente.Apply();
    }
	
	/// <summary>
	/// Sets both the maximum and the current value, so the unit starts full.
	/// </summary>
	public void DefinirEnergiaInicial(int v) {
		energiaTotal = v;
		energia = v;
	}
 
    public enum TamanhoTipo
    {
        Normal, Pequeno, Grande
    }
 
    public enum OrientacaoTipo
    {
        Horizontal, Vertical
    }
}
