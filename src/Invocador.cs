/*
 * Makes a path-following enemy summon others in rounds. While contarTempo is on, the Temporizador
 * counts game seconds; once tempoEspera is reached, Update schedules quantidade calls to
 * InstanciarInimigo with Invoke, tempoEntreInimigos seconds apart, and one call to
 * InimigoAndarNovamente a second after the last. With pararParaInvocar, the CaminhoSeguidor is
 * paused for the whole round and ground particles play for that time. Each summoned enemy takes
 * the prefab from the object tagged "Onda", gets inimigoTipo and the summoner's path, and starts
 * at the summoner's current node.
 */
using UnityEngine;

public class Invocador : MonoBehaviour {
	public Inimigo.InimigoTipo inimigoTipo;
	private CaminhoSeguidor inimigoCaminho;
	public int quantidade;
	public int tempoEspera;
	public int tempoEntreInimigos;
	
	/// <summary>
	/// Spawns made in the current round; reset when a round starts and used only to name the
	/// instances.
	/// </summary>
	int contador;
	
	public GameObject particularInvocador;
	public GameObject particulaInvocado;
	public GameObject particulaNascimentoInvocado;
	public GameObject particulaNascimentoInvocador;
	
	public bool pararParaInvocar;
	
	/// <summary>
	/// Off from the start of a round until InimigoAndarNovamente, so a new round can't begin while
	/// one is still scheduled.
	/// </summary>
	private bool contarTempo = true;
	
	private Estruturas.Temporizador timer = new Estruturas.Temporizador();
	
	// Use this for initialization
	void Start () {
		inimigoCaminho = gameObject.GetComponent<CaminhoSeguidor>();
	}
	
	// Update is called once per frame
	void Update () {
		
		// These checks run every frame; if any fails, it only logs an error and never summons.
		if (inimigoTipo == Inimigo.InimigoTipo._invalido) {
			Debug.LogError("Invocador nao tem tipo de inimigo definido !");
			return;
		}
		
		if (tempoEspera <= 0) {
			Debug.LogError("Invocador nao tem tempo de espera configurado !");
			return;
		}
		
		if (tempoEntreInimigos <= 0) {
			Debug.LogError("Invocador nao tem tempo de espera entre inimigos definindo !");
			return;
		}
		
		if (contarTempo) {
			timer.Atualizar();
			
			// Resetting here makes the next wait start from zero once counting resumes.
			if (timer.TempoAtingido(tempoEspera)) {
				timer.Reiniciar();
				
				contador = 0;
				contarTempo = false;
				
				if (pararParaInvocar) {
					gameObject.GetComponent<CaminhoSeguidor>().pausado = true;
					
					// particula do invocador parar antes de invocar
					if (particulaNascimentoInvocador != null) {
						GameObject instanciaNascimento = Instantiate(particulaNascimentoInvocador, Funcoes.ChaoParaParticulas(gameObject), gameObject.transform.rotation) as GameObject;
						instanciaNascimento.transform.parent = gameObject.transform;
						if (instanciaNascimento.GetComponent<LampadaIntensidade>() != null) {
							// The effects last as long as the round. With quantidade 3 and
							// tempoEntreInimigos 2, the spawns come at 2, 4 and 6 s and walking
							// resumes at 7 s, so the light and the object last 7 s.
							instanciaNascimento.GetComponent<LampadaIntensidade>().tempoDuracao = 1f * (quantidade * tempoEntreInimigos + 1);
						}
						Funcoes.AtivarParticulas(instanciaNascimento);
						Destroy(instanciaNascimento, 1f * (quantidade * tempoEntreInimigos + 1));
					}
					
					// particula de criar os inimigos
					if (particulaNascimentoInvocado != null) {
						GameObject instancia = Instantiate(particulaNascimentoInvocado, Funcoes.ChaoParaParticulas(gameObject.GetComponent<CaminhoSeguidor>().NoAtual), gameObject.transform.rotation) as GameObject;
						instancia.transform.parent = gameObject.transform;
						
						if (instancia.GetComponent<LampadaIntensidade>() != null) {
							instancia.GetComponent<LampadaIntensidade>().tempoDuracao = 1f * (quantidade * tempoEntreInimigos + 1);
						}
						
						Funcoes.AtivarParticulas(instancia);
						Destroy(instancia, 1f * (quantidade * tempoEntreInimigos + 1));
					}
				}
				
				// i starts at 1, so even the first spawn waits tempoEntreInimigos seconds.
				for (int i = 1; i <= quantidade; ++i) {
					Invoke("InstanciarInimigo", i * tempoEntreInimigos);
				}
				
				// invocador comeca andar novamente apos invocar todos os inimigos
				Invoke("InimigoAndarNovamente", quantidade * tempoEntreInimigos + 1);
			}
		}
	}
	
	private void InimigoAndarNovamente () {
		if (pararParaInvocar) {
			gameObject.GetComponent<CaminhoSeguidor>().pausado = false;
		}
		// The timer was reset when the round began, so the next round comes tempoEspera seconds
		// from here.
		contarTempo = true;
	}
	
	private void InstanciarInimigo () {
		GameObject inimigoPrefab = GameObject.FindGameObjectWithTag("Onda").GetComponent<Onda>().inimigo;
		GameObject instancia = Instantiate(inimigoPrefab, gameObject.transform.position, gameObject.transform.rotation) as GameObject;
		
		contador ++;
		instancia.name = "z-sub-inimigo-invocado-" + contador;
		instancia.GetComponent<Inimigo>().tipo = inimigoTipo;
		instancia.GetComponent<Inimigo>().invocado = true;
		instancia.GetComponent<Inimigo>().Inicializar();
		
		instancia.GetComponent<CaminhoSeguidor>().caminho = inimigoCaminho.caminho;
		// The new enemy follows the path from where the summoner stands, not from its start.
		instancia.GetComponent<CaminhoSeguidor>().forcarNo(gameObject.GetComponent<CaminhoSeguidor>().NoAtual);
		instancia.GetComponent<CaminhoSeguidor>().enabled = true;
		
		// tocar a particula dele
		if (particulaInvocado != null) {
			GameObject particulaInvocado1 = Instantiate(particulaInvocado, instancia.transform.position,
			                                                     instancia.transform.rotation) as GameObject;
			// LampadaIntensidade fades this new light over 1.2 s, then removes itself and the
			// light; the object itself goes at 3 s.
			particulaInvocado1.AddComponent<Light>();
			particulaInvocado1.AddComponent<LampadaIntensidade>();
			particulaInvocado1.GetComponent<LampadaIntensidade>().autoDestruir = true;
			particulaInvocado1.GetComponent<LampadaIntensidade>().tempoDuracao = 1.2f;
			Funcoes.AtivarParticulas(particulaInvocado1);
			Destroy(particulaInvocado1, 3f);
		}
	}
}
