/*
 * Drives the game's screens and outlives scene loads. Update watches telaAtual, switches the music
 * once per change and recounts earned and spent stars on the map and shop screens. OnGUI draws a
 * bottom-left toolbar whose buttons depend on the screen, and it opens the JanelaModal on the
 * MundoAtual-tagged object for confirmations. The esperando flags record which question is
 * pending, so janelaRetorno, which the dialog calls through SendMessage, can act on the answer.
 */
using UnityEngine;

public class Jogo : MonoBehaviour {
	/// <summary>
	/// Horizontal cursor for toolbar layout, reset to 0 on every OnGUI pass.
	/// </summary>
	private float x;
    #region Enumeracoes
    public enum JogoTelaAtual{
        _invalido,
        menu,
        mapa,
        guia,
        partida,
        gameover,
		sobre,
		loja
    };
    #endregion
    
    #region Variaveis
	/// <summary>
	/// Pending-question flags, each set when its dialog opens and read by janelaRetorno to decide
	/// what the answer means.
	/// </summary>
	private bool esperandoResetar = false;
	private bool esperandoGameOver = false;
	private bool esperandoHome = false;
	private bool carregouMenu = false;
	/// <summary>
	/// Sound on or off, saved under the config key tocarSom and mirrored into AudioListener.volume
	/// as 1 or 0.
	/// </summary>
	private bool tocarSom = false;
	/// <summary>
	/// Set per screen in OnGUI: the home button shows on map and partida, restart and speed only on
	/// partida.
	/// </summary>
	private bool botaoJogoHomeExibir = false;
	private bool botaoJogoRestartExibir = false;
	/// <summary>
	/// Whether the config button has expanded the toolbar; collapsed while a level loads.
	/// </summary>
	private bool expandido = false;
	private Texture2D imagem;
	private Rect rect = new Rect();
	public GUISkin guiSkin;
	public Texture2D botaoConfig;
	public Texture2D botaoConfigDesligado;
	public Texture2D botaoJogoHome;
	public Texture2D botaoJogoRestart;
	public Texture2D botaoJogoSom;
	public Texture2D botaoJogoSomDesligado;
	public Texture2D botaoAcelerar;
	public Texture2D botaoAcelerar2x;
	public Texture2D botaoAcelerar3x;
	public Texture2D gameOverTexture;
	public AudioClip botaoClicado;
	public Jogo.JogoTelaAtual telaAtual;
	/// <summary>
	/// Starts at the enum default _invalido, so the first Update sees a change whenever telaAtual
	/// holds any other screen.
	/// </summary>
	private Jogo.JogoTelaAtual telaAnterior;
	public Estruturas.Mundo mundoAtual;
	public string botaoJogoHomeNomeMapa = "mapa";
	/// <summary>
	/// Game speed, cycled 1, 2, 3 by the speed button; JanelaModal restores Time.timeScale from
	/// this value after closing.
	/// </summary>
	public float timeScale = 1; // tempo do jogo
	public Texture2D loadingTexture;
	private bool loading = false;
	public int estrelas = 0;
	public int estrelasUsadas = 0;
	#endregion
	
	// Use this for initialization
	void Awake () {
		
		// Keeps this object, with its music, shop and world components, across
		// Application.LoadLevel calls.
		DontDestroyOnLoad(transform.gameObject);
		
		// garantir que comcou no menu
		if(!carregouMenu){
			// Loads the menu when the scene has no MundoAtual-tagged object, or when that object's
			// checarJogo is true.
			if(GameObject.FindGameObjectWithTag("MundoAtual") != null){
				if(GameObject.FindGameObjectWithTag("MundoAtual").GetComponent<MundoAtual>().checarJogo){
					Application.LoadLevel("menu");
					carregouMenu = true;
				}
			}else{
				Application.LoadLevel("menu");
				carregouMenu = true;
			}
		}
		
		// Defaults to 1 when nothing is saved, so sound starts on.
		if(Funcoes.configLer("tocarSom", 1) == 1){
			tocarSom = true;
		}
		AudioListener.volume = (tocarSom?1:0);
	}
	
	// Update is called once per frame
	void Update () {
		// mudando de estado
		if(telaAtual != telaAnterior){
			// Recorded first so the switch runs once per transition rather than every frame.
			// gameover reuses the Guia music, partida stops the music and _invalido changes
			// nothing.
			telaAnterior = telaAtual;
			switch(telaAtual){
				case Jogo.JogoTelaAtual.guia:
					GameObject.FindGameObjectWithTag("Jogo").GetComponent<EfeitoMusical>().Tocar(EfeitoMusical.EfeitoMusicalTipo.Guia);
				break;
				case Jogo.JogoTelaAtual.gameover:
					GameObject.FindGameObjectWithTag("Jogo").GetComponent<EfeitoMusical>().Tocar(EfeitoMusical.EfeitoMusicalTipo.Guia);
				break;
				case Jogo.JogoTelaAtual.loja:
					GameObject.FindGameObjectWithTag("Jogo").GetComponent<EfeitoMusical>().Tocar(EfeitoMusical.EfeitoMusicalTipo.Loja);
				break;
				case Jogo.JogoTelaAtual.mapa:
					GameObject.FindGameObjectWithTag("Jogo").GetComponent<EfeitoMusical>().Tocar(EfeitoMusical.EfeitoMusicalTipo.Mapa);
				break;
				case Jogo.JogoTelaAtual.menu:
					GameObject.FindGameObjectWithTag("Jogo").GetComponent<EfeitoMusical>().Tocar(EfeitoMusical.EfeitoMusicalTipo.Menu);
				break;
				case Jogo.JogoTelaAtual.sobre:
					GameObject.FindGameObjectWithTag("Jogo").GetComponent<EfeitoMusical>().Tocar(EfeitoMusical.EfeitoMusicalTipo.Sobre);
				break;
				case Jogo.JogoTelaAtual.partida:
					GameObject.FindGameObjectWithTag("Jogo").GetComponent<EfeitoMusical>().Parar();
				break;
			}
		}
		
		// loading is rewritten every frame from Application.isLoadingLevel, so a value set by
		// ShowLoading or HideLoading holds only until the next Update.
		if(Application.isLoadingLevel){
			expandido = false;
			loading = true;
		}else{
			loading = false;
		}
		
		// verificar se mapa esta aberto
		if(telaAtual == Jogo.JogoTelaAtual.mapa){
			// Sums Estrelas over every world in MundoGestor.mundos; worlds holding 3, 2 and 0 give
			// 5.
			estrelas = 0;
			foreach(Estruturas.Mundo mundo in GameObject.FindGameObjectWithTag("Jogo").GetComponent<MundoGestor>().mundos){
				estrelas += mundo.Estrelas;
			}
		}
		
		if(telaAtual == Jogo.JogoTelaAtual.mapa || telaAtual == Jogo.JogoTelaAtual.loja){
			// Adds the estrelas cost of each shop item with Comprado set.
			estrelasUsadas = 0;
			for(int i = 0; i < GameObject.FindGameObjectWithTag("Jogo").GetComponent<Loja>().items.Length; ++i){
				if(GameObject.FindGameObjectWithTag("Jogo").GetComponent<Loja>().items[i].Comprado){
					estrelasUsadas += GameObject.FindGameObjectWithTag("Jogo").GetComponent<Loja>().items[i].estrelas;
				}
			}
		}
	}
	
    // exibidor de loading
    public void ShowLoading(){
        loading = true;
    }
    
    public void HideLoading(){
        loading = false;
		expandido = false;
    }
	
	void OnGUI(){
		// Depth 0 sets where this toolbar sits in the draw order among OnGUI scripts.
		GUI.depth = 0;
		
        // guia, sobre and loja return before the toolbar is drawn. Menu keeps only the config and
        // sound buttons.
        switch(telaAtual){
            case JogoTelaAtual.menu:
				esperandoGameOver = false;
                botaoJogoHomeExibir = false;
                botaoJogoRestartExibir = false;
            break;
            case JogoTelaAtual.guia:
				esperandoGameOver = false;
            return;
            case JogoTelaAtual.sobre:
				esperandoGameOver = false;
            return;
			case JogoTelaAtual.loja:
				esperandoGameOver = false;
			return;
            case JogoTelaAtual.mapa:
				esperandoGameOver = false;
                botaoJogoHomeExibir = true;
                botaoJogoRestartExibir = false;
            break;
            case JogoTelaAtual.partida:
				esperandoGameOver = false;
                botaoJogoHomeExibir = true;
                botaoJogoRestartExibir = true;
            break;
            case JogoTelaAtual.gameover:
				esperandoGameOver = true;
				// Runs on every OnGUI pass while in gameover; exibir's early return keeps the
				// dialog from restarting its sound.
				GUI.DrawTexture(new Rect(0,0,Screen.width,Screen.height),gameOverTexture,ScaleMode.StretchToFill);
            
				GameObject.FindGameObjectWithTag("MundoAtual").GetComponent<JanelaModal>().titulo = "Game Over";
                GameObject.FindGameObjectWithTag("MundoAtual").GetComponent<JanelaModal>().texto = "Do you want to try again ?";
                GameObject.FindGameObjectWithTag("MundoAtual").GetComponent<JanelaModal>().botao1Texto = "Yes";
                GameObject.FindGameObjectWithTag("MundoAtual").GetComponent<JanelaModal>().botao2Texto = "No";
				GameObject.FindGameObjectWithTag("MundoAtual").GetComponent<JanelaModal>().exibir();
            
            return;  // nao mostra nada quando esta no estado gameover
        }
        
        // The loading image covers the screen and hides the toolbar.
        if(loading){
            GUI.DrawTexture(new Rect(0,0,Screen.width,Screen.height),loadingTexture,ScaleMode.StretchToFill);
            return;
        }
        
        // Each drawn button advances x by BotaoJogoMargem. Expanded in partida with margin M, the
        // buttons sit at 0, M, 2M, 3M and 4M: config, home, sound, restart, speed.
        x = 0;
                
		rect = new Rect(x, Screen.height - Constantes.BotaoJogoDimensao, Constantes.BotaoJogoDimensao, Constantes.BotaoJogoDimensao);
		// The texture shows the current expanded state; a click toggles it.
		if(GUI.Button(rect, (expandido ? botaoConfigDesligado : botaoConfig), guiSkin.button))
        {
			expandido = !expandido;
        }
        x += Constantes.BotaoJogoMargem;
		
		
		if(expandido){
            // home button
            if(botaoJogoHomeExibir){
                rect = new Rect(x, Screen.height - Constantes.BotaoJogoDimensao, Constantes.BotaoJogoDimensao, Constantes.BotaoJogoDimensao);
                if(GUI.Button(rect, botaoJogoHome, guiSkin.button))
                {
                	// From the map, home loads the menu directly; elsewhere a confirmation is
                	// asked first and handled in janelaRetorno.
                	if(GameObject.FindGameObjectWithTag("Jogo").GetComponent<Jogo>().telaAtual == Jogo.JogoTelaAtual.mapa){
                        Application.LoadLevel("menu");
                    }else{
                        esperandoHome = true;
                        GameObject.FindGameObjectWithTag("MundoAtual").GetComponent<JanelaModal>().titulo = "Back to map";
                        GameObject.FindGameObjectWithTag("MundoAtual").GetComponent<JanelaModal>().texto = "Do you really want to exit this level ?";
                        GameObject.FindGameObjectWithTag("MundoAtual").GetComponent<JanelaModal>().botao1Texto = "Yes";
                        GameObject.FindGameObjectWithTag("MundoAtual").GetComponent<JanelaModal>().botao2Texto = "No";
                        GameObject.FindGameObjectWithTag("MundoAtual").GetComponent<JanelaModal>().exibir();
                    }
                }
                x += Constantes.BotaoJogoMargem;
            }
			
			// botao som
			if(tocarSom){
				imagem = botaoJogoSom;
			}else{
				imagem = botaoJogoSomDesligado;
			}
            rect = new Rect(x, Screen.height - Constantes.BotaoJogoDimensao, Constantes.BotaoJogoDimensao, Constantes.BotaoJogoDimensao);
			if(GUI.Button(rect, imagem, guiSkin.button))
			{
				// The click sound plays before the toggle, then the new state is applied to the
				// listener and saved.
				tocarSomClicado();
				tocarSom = !tocarSom;
				AudioListener.volume = (tocarSom?1:0);
				
				if(tocarSom){
					Funcoes.configSalvar("tocarSom", 1);
				}else{
					Funcoes.configSalvar("tocarSom", 0);
				}
			}
			x += Constantes.BotaoJogoMargem;
            
			// botao restart nivel
            if(botaoJogoRestartExibir){
                rect = new Rect(x, Screen.height - Constantes.BotaoJogoDimensao, Constantes.BotaoJogoDimensao, Constantes.BotaoJogoDimensao);
                if(GUI.Button(rect, botaoJogoRestart, guiSkin.button))
                {
                    esperandoResetar = true;
                    GameObject.FindGameObjectWithTag("MundoAtual").GetComponent<JanelaModal>().titulo = "Restart level";
                    GameObject.FindGameObjectWithTag("MundoAtual").GetComponent<JanelaModal>().texto = "Do you really want to restart this level ?";
                    GameObject.FindGameObjectWithTag("MundoAtual").GetComponent<JanelaModal>().botao1Texto = "Yes";
                    GameObject.FindGameObjectWithTag("MundoAtual").GetComponent<JanelaModal>().botao2Texto = "No";
                    GameObject.FindGameObjectWithTag("MundoAtual").GetComponent<JanelaModal>().exibir();
                }
                x += Constantes.BotaoJogoMargem;
            }
			
			// tempo do jogo
            if(botaoJogoRestartExibir){
                rect = new Rect(x, Screen.height - Constantes.BotaoJogoDimensao, Constantes.BotaoJogoDimensao, Constantes.BotaoJogoDimensao);
				Texture2D imagemF;
				// Any speed other than 2 or 3 shows the 1x texture.
				if(GameObject.FindGameObjectWithTag("Jogo").GetComponent<Jogo>().timeScale == 1){
					imagemF = botaoAcelerar;
				}else if(GameObject.FindGameObjectWithTag("Jogo").GetComponent<Jogo>().timeScale == 2){
					imagemF = botaoAcelerar2x;
				}else if(GameObject.FindGameObjectWithTag("Jogo").GetComponent<Jogo>().timeScale == 3){
					imagemF = botaoAcelerar3x;
				}
				else{
					imagemF = botaoAcelerar;
				}
				
                if(GUI.Button(rect, imagemF, guiSkin.button))
                {
					// Cycles 1 to 2 to 3 and back to 1; any value of 3 or more wraps to 1.
					// Time.timeScale takes the new speed at once.
					float f = GameObject.FindGameObjectWithTag("Jogo").GetComponent<Jogo>().timeScale;
					if(f >= 3){
						f = 1;
					}else{
						f++;
					}
					GameObject.FindGameObjectWithTag("Jogo").GetComponent<Jogo>().timeScale = f;
					Time.timeScale = f;
                }
                x += Constantes.BotaoJogoMargem;
			}
		}
	}
	
	/// <summary>
	/// Checks home, reset and game-over in that order. The home and reset flags clear on any
	/// answer; the game-over flag clears only on botao1 or botao2.
	/// </summary>
	public void janelaRetorno(JanelaModal.JanelaDialogoRetorno x){
		if(esperandoHome){
			esperandoHome = false;
			if(x == JanelaModal.JanelaDialogoRetorno.botao1){
				Application.LoadLevel(botaoJogoHomeNomeMapa);
			}
		}
		Debug.Log("janelaRetorno: esperandoGameOver="+esperandoGameOver+",esperandoHome="+esperandoHome+",esperandoResetar="+esperandoResetar+",x="+x);
		if(esperandoResetar){
			esperandoResetar = false;
			if(x == JanelaModal.JanelaDialogoRetorno.botao1){
				
				// Restart sets the screen to partida, shows loading, then reloads the scene named
				// by mundoAtual.nome.
				GameObject.FindGameObjectWithTag("Jogo").GetComponent<Jogo>().telaAtual = Jogo.JogoTelaAtual.partida;
				GameObject.FindGameObjectWithTag("Jogo").GetComponent<Jogo>().ShowLoading();
				Application.LoadLevel(GameObject.FindGameObjectWithTag("Jogo").GetComponent<Jogo>().mundoAtual.nome);
			}
		}
		if(esperandoGameOver){
			if(x == JanelaModal.JanelaDialogoRetorno.botao1){
				esperandoGameOver = false;
				GameObject.FindGameObjectWithTag("Jogo").GetComponent<Jogo>().telaAtual = Jogo.JogoTelaAtual.partida;
				GameObject.FindGameObjectWithTag("Jogo").GetComponent<Jogo>().ShowLoading();
				Application.LoadLevel(GameObject.FindGameObjectWithTag("Jogo").GetComponent<Jogo>().mundoAtual.nome);
			}else if(x == JanelaModal.JanelaDialogoRetorno.botao2){
				esperandoGameOver = false;
				// Answering No after game over returns to the map scene.
				GameObject.FindGameObjectWithTag("Jogo").GetComponent<Jogo>().telaAtual = Jogo.JogoTelaAtual.mapa;
				Application.LoadLevel("mapa");
			}
		}
	}
	
	/// <summary>
	/// Plays only when the AudioSource is idle, so quick repeated clicks don't restart the clip.
	/// </summary>
	void tocarSomClicado(){
        // tocar[ som no click dos botoes
		if(!audio.isPlaying){
			gameObject.GetComponent<AudioSource>().clip = botaoClicado;
			gameObject.GetComponent<AudioSource>().Play();
		}
	}
	
	/// <summary>
	/// Each world whose nome equals mundoNome keeps the higher star count and is marked Jogado. A
	/// stored 2 with a call of 1 stays 2 but still becomes Jogado. An unmatched name changes
	/// nothing.
	/// </summary>
	public void adicionarEstrelas(string mundoNome, int estrelas){
		Debug.Log("adicionarEstrelas foi chamado");
		foreach(Estruturas.Mundo m in GameObject.FindGameObjectWithTag("Jogo").GetComponent<MundoGestor>().mundos){
			if(m.nome.Equals(mundoNome)){
				if(estrelas > m.Estrelas){
					m.Estrelas = estrelas;
				}
				m.Jogado = true;
				Debug.Log("adicionarEstrelas definiu o mundo "+m.nome+" com "+estrelas+" estrelas");
			}
		}
	}
}
