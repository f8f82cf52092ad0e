/*
 * Makes an invisible trigger that acts on enemies and the boss according to tipo. Perimeter start
 * zones attach configured summoning, healing and teleport components and set the boss's perimeter
 * flag, and perimeter end zones remove the summoner and clear that flag. Invisibility zones set or
 * clear an enemy's flag once on entry. Smoke zones reassert invisibility every physics step inside
 * and clear it on exit. Particle assets are read from the object tagged MundoAtual, which must
 * carry MundoAtual and ParticulasGestor components.
 */
using UnityEngine;

public class Utility : MonoBehaviour {
	public enum UtilityTipo { PerimetroInicio, PerimetroFim, InvisivelInicio, InvisivelFim, Fumaca }
	public UtilityTipo tipo;
	
	/// <summary>
	/// Only the renderer is removed, so the collider still raises trigger events while the zone
	/// stays unseen.
	/// </summary>
	void Awake() {
		Destroy(GetComponent<MeshRenderer>());
	}
	
	void OnTriggerEnter(Collider other) {
		switch (tipo) {
			case UtilityTipo.PerimetroInicio:
					if (other.gameObject.CompareTag("Inimigo")) {
						// Objects tagged Inimigo must carry an Inimigo component, since it is read
						// without a null test. A summoner is added at most once, only when
						// habilidade differs from its default, and only for the types in the
						// switch.
						if ((other.gameObject.GetComponent<Inimigo>().habilidade != Inimigo.InimigoHabilidadeTipo.Nenhum) && (other.gameObject.GetComponent<Invocador>() == null)) {
							switch (other.gameObject.GetComponent<Inimigo>().tipo) {
								case Inimigo.InimigoTipo.Arpixa:
									// Arpixa summons three Morcego, with tempoEspera and
									// tempoEntreInimigos both 5, and stops while summoning.
									other.gameObject.AddComponent<Invocador>();
									other.gameObject.GetComponent<Invocador>().tempoEspera = 5;
									other.gameObject.GetComponent<Invocador>().tempoEntreInimigos = 5;
									other.gameObject.GetComponent<Invocador>().quantidade = 3;
									other.gameObject.GetComponent<Invocador>().inimigoTipo = Inimigo.InimigoTipo.Morcego;
									other.gameObject.GetComponent<Invocador>().pararParaInvocar = true;
									other.gameObject.GetComponent<Invocador>().particulaNascimentoInvocador = GameObject.FindGameObjectWithTag("MundoAtual").GetComponent<ParticulasGestor>().chao.chaoInvocando;
									// The same ground particle marks both the summoner and each
									// summoned enemy.
									other.gameObject.GetComponent<Invocador>().particulaNascimentoInvocado = other.gameObject.GetComponent<Invocador>().particulaNascimentoInvocador;
									other.gameObject.GetComponent<Invocador>().particulaInvocado = GameObject.FindGameObjectWithTag("MundoAtual").GetComponent<ParticulasGestor>().onomatopeias.banf;
									break;
							}
						}
						
						if ((other.gameObject.GetComponent<Inimigo>().curador != Inimigo.InimigoCuradorTipo.Nenhum) && (other.gameObject.GetComponent<Curador>() == null)) {
							switch (other.gameObject.GetComponent<Inimigo>().tipo) {
								// Demonita becomes a healer with tempoEntreCura 10,
								// percentualRecuperacao 25 and distanciaMaxima 5, and shows the
								// enemy's own looping particle on itself.
								case Inimigo.InimigoTipo.Demonita:
									other.gameObject.AddComponent<Curador>();
									other.gameObject.GetComponent<Curador>().tempoEntreCura = 10;
									other.gameObject.GetComponent<Curador>().percentualRecuperacao = 25;
									other.gameObject.GetComponent<Curador>().distanciaMaxima = 5;
									other.gameObject.GetComponent<Curador>().particulaCurando = GameObject.FindGameObjectWithTag("MundoAtual").GetComponent<MundoAtual>().particulaCurador;
									other.gameObject.GetComponent<Curador>().particulaChao = GameObject.FindGameObjectWithTag("MundoAtual").GetComponent<ParticulasGestor>().chao.chaoCurando;
									other.gameObject.GetComponent<Curador>().particulaCurador = other.gameObject.GetComponent<Inimigo>().particulaLooping;
									break;
							}
						}
						
						if (other.gameObject.GetComponent<Inimigo>().teletransportavel && (other.gameObject.GetComponent<Teleportador>() == null)) {
							other.gameObject.AddComponent<Teleportador>();
							other.gameObject.GetComponent<Teleportador>().particulaSaida = GameObject.FindGameObjectWithTag("MundoAtual").GetComponent<MundoAtual>().particulaTeletransporte;
							other.gameObject.GetComponent<Teleportador>().particulaChegada = GameObject.FindGameObjectWithTag("MundoAtual").GetComponent<MundoAtual>().particulaTeletransporte;
						}
					}
					if (other.gameObject.CompareTag("Chefao")) {
						other.gameObject.GetComponent<Chefao>().perimetroAtingido = true;
					}
				break;
			case UtilityTipo.PerimetroFim:
					if (other.gameObject.CompareTag("Inimigo")) {
						// Only the summoner is removed here, so the Curador and Teleportador
						// components added at the start perimeter stay on the enemy.
						if ((other.gameObject.GetComponent<Inimigo>().habilidade != Inimigo.InimigoHabilidadeTipo.Nenhum) && (other.gameObject.GetComponent<Invocador>() != null)) {
							Destroy(other.gameObject.GetComponent<Invocador>());
						}
					}
					if (other.gameObject.CompareTag("Chefao")) {
						other.gameObject.GetComponent<Chefao>().perimetroAtingido = false;
					}
				break;
			case UtilityTipo.InvisivelInicio:
					// These zones change the flag only on entry, so an enemy stays hidden from an
					// InvisivelInicio zone until it enters an InvisivelFim zone.
					if (other.gameObject.CompareTag("Inimigo")) {
						other.gameObject.GetComponent<Inimigo>().invisivel = true;
					}
				break;
			case UtilityTipo.InvisivelFim:
					if (other.gameObject.CompareTag("Inimigo")) {
						other.gameObject.GetComponent<Inimigo>().invisivel = false;
					}
				break;
		}
	}
	
	/// <summary>
	/// The null checks matter because either tag may sit on an object that has an Inimigo, a Chefao
	/// or both.
	/// </summary>
	void OnTriggerExit(Collider other) {
		switch (tipo) {
			case UtilityTipo.Fumaca:
				if (other.gameObject.CompareTag("Inimigo") || other.gameObject.CompareTag("Chefao")) {
					if (other.gameObject.GetComponent<Inimigo>() != null) {
						other.gameObject.GetComponent<Inimigo>().invisivel = false;
					}
					if (other.gameObject.GetComponent<Chefao>() != null) {
						other.gameObject.GetComponent<Chefao>().invisivel = false;
					}
				}
				break;
		}
	}
	/// <summary>
	/// Setting the flag on every stay step keeps the object hidden inside smoke even if other code
	/// clears the flag meanwhile.
	/// </summary>
	void OnTriggerStay(Collider other) {
		switch (tipo) {
			case UtilityTipo.Fumaca:
				if (other.gameObject.CompareTag("Inimigo") || other.gameObject.CompareTag("Chefao")) {
					if (other.gameObject.GetComponent<Inimigo>() != null) {
						other.gameObject.GetComponent<Inimigo>().invisivel = true;
					}
					if (other.gameObject.GetComponent<Chefao>() != null) {
						other.gameObject.GetComponent<Chefao>().invisivel = true;
					}
				}
				break;
		}
	}
}
