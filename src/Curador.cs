/*
 * Every tempoEntreCura ticks of the timer, a Demonita enemy looks for nearby Demonita allies and
 * heals the first one that needs it by percentualRecuperacao. That ally gets temporary healing
 * particles attached to it.
 */
using UnityEngine;

public class Curador : MonoBehaviour {
	
	public int tempoEntreCura;
	public float distanciaMaxima=1f;
	public int percentualRecuperacao=10;
	public GameObject particulaCurador, particulaCurando, particulaChao;
	GameObject alvo;
	Estruturas.Temporizador timer;
	
	void Start() {
		// Update reads the timer on every frame, so it must exist first; Unity runs Start before
		// the first Update.
		timer = new Estruturas.Temporizador();
	}
	
	void Update() {
		timer.Atualizar();
		if (timer.TempoAtingido(tempoEntreCura)){
			// The timer restarts before the search, so the next attempt waits a full interval even
			// when no ally is healed.
			timer.Reiniciar();
			
			Funcoes.AtivarParticulas(particulaCurador);
			switch(this.gameObject.GetComponent<Inimigo>().tipo)
			{
			case Inimigo.InimigoTipo.Demonita:
				foreach (GameObject inimigo in Funcoes.EncontrarGameObjectsProximo(this.gameObject,Inimigo.InimigoTipo.Demonita,distanciaMaxima)) {
					if (inimigo.GetComponent<Inimigo>().PrecisaCurar) {
						Debug.DrawLine(this.gameObject.transform.position,inimigo.transform.position,Color.green);
						
						if(particulaCurando != null) {
							GameObject particulaCopia = (GameObject)Instantiate(particulaCurando,Funcoes.ChaoParaParticulas(inimigo),inimigo.transform.rotation);
							// Parenting the copy to the target makes it follow the target until it
							// is destroyed after 3 seconds.
							particulaCopia.transform.parent = inimigo.transform;
							Funcoes.AtivarParticulas(particulaCopia);
							Destroy (particulaCopia,3);
						}
						
						if(particulaChao != null) {
							GameObject particulaCopia = (GameObject)Instantiate(particulaChao,Funcoes.ChaoParaParticulas(inimigo),inimigo.transform.rotation);
							particulaCopia.transform.parent = inimigo.transform;
							Funcoes.AtivarParticulas(particulaCopia);
							Destroy (particulaCopia,3);
						}
						
						Funcoes.DesativarParticulas(particulaCurador);
						
						inimigo.GetComponent<Inimigo>().RecuperarEnergia(percentualRecuperacao);
						// Returning here heals at most one ally per interval. particulaCurador is
						// switched off only after a heal.
						return;
					} else {
						Debug.DrawLine(this.gameObject.transform.position,inimigo.transform.position,Color.gray);
					}
				}
				break;
			}
			
		} else {
			
		}
	}
}
