/*
 * Ground trap of either poison or fire type, chosen by tipo. Awake destroys the particle objects
 * of the unused type and schedules the trap's own shutdown. Any enemy or boss entering the trigger
 * gets a ParticulaAtachada parented to it and configured for the trap's type; that component
 * carries the damage.
 */
using UnityEngine;
using Estruturas;
using Mundo;

public class Armadilha : MonoBehaviour {
	
	public ArmadilhaItem veneno;
	public ArmadilhaItem lava;
	
	public ParticulaAtachada.ParticulaAtachadaTipo tipo;
	
	/// <summary>
	/// With 10, the smoke stops at 7 s, the floor effect at 8 s, and the trap is destroyed at 10 s.
	/// </summary>
	private int tempoDuracao = 10;
	
	void Awake(){
		switch(tipo){
			case ParticulaAtachada.ParticulaAtachadaTipo.Fogo:
			
				Destroy(veneno.chao);
				Destroy(veneno.fumaca);
			break;
			
			case ParticulaAtachada.ParticulaAtachadaTipo.Veneno:
			
				Destroy(lava.chao);
				Destroy(lava.fumaca);
			break;
		}
		
		Invoke("desligarFumaca", tempoDuracao-3);
		Invoke("desligarChao", tempoDuracao-2);
		Destroy(gameObject, tempoDuracao);
	}
	
	private void desligarChao(){
		switch(tipo){
			case ParticulaAtachada.ParticulaAtachadaTipo.Fogo:
				
				Funcoes.DesativarParticulas(lava.chao);
			break;
			
			case ParticulaAtachada.ParticulaAtachadaTipo.Veneno:
				
				Funcoes.DesativarParticulas(veneno.chao);
			break;
		}
	}
	
	private void desligarFumaca(){
		switch(tipo){
			case ParticulaAtachada.ParticulaAtachadaTipo.Fogo:
				
				Funcoes.DesativarParticulas(lava.fumaca);
			break;
			
			case ParticulaAtachada.ParticulaAtachadaTipo.Veneno:
				
				Funcoes.DesativarParticulas(veneno.fumaca);
			break;
		}
	}
	
	void OnTriggerEnter(Collider other) {
		if(other.CompareTag("Inimigo") || other.CompareTag("Chefao")){
			
			GameObject g = (GameObject)Instantiate(GameObject.FindGameObjectWithTag("MundoAtual").GetComponent<MundoAtual>().particulaAtachada, other.transform.position, other.transform.rotation);
			g.GetComponent<ParticulaAtachada>().tipo = tipo;
			
			switch(tipo){
				// Poison lasts 12 and deals 3 every 3; fire lasts 8 and deals 5 every 4, in
				// whatever units ParticulaAtachada uses.
				case ParticulaAtachada.ParticulaAtachadaTipo.Veneno:
					g.GetComponent<ParticulaAtachada>().tempoDuracao = 12;
					g.GetComponent<ParticulaAtachada>().tempoParaDano = 3;
					g.GetComponent<ParticulaAtachada>().dano = 3;
				break;
				
				case ParticulaAtachada.ParticulaAtachadaTipo.Fogo:
					g.GetComponent<ParticulaAtachada>().tempoDuracao = 8;
					g.GetComponent<ParticulaAtachada>().tempoParaDano = 4;
					g.GetComponent<ParticulaAtachada>().dano = 5;
				break;
			}
			
			// Parenting makes the effect move with the enemy, slightly below its origin. Each
			// entry adds a new effect, so re-entering stacks another one.
			g.transform.parent = other.transform;
			g.transform.localPosition = new Vector3(0,-.1f,0);
			g.SetActive(true);
			// Inicializar is called only after tipo and the timing fields are set.
			g.GetComponent<ParticulaAtachada>().Inicializar();
			
		}
	}
}
