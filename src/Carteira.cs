/*
 * Holds the player's money and potion count for a level. On wake, levels whose name contains teste
 * or chefao get a fixed grant. Otherwise the starting balance is the current world's saldoInicial
 * adjusted by a percentage picked from which Loja items are bought. An emergency balance is used
 * when that yields zero and checarJogo is off.
 */
using UnityEngine;

public class Carteira : MonoBehaviour {
	private int saldo = 0;
	private int pocoes = 0;
	
	void Awake() {
		if (Application.loadedLevelName.ToLower().Contains("teste") || Application.loadedLevelName.ToLower().Contains("chefao")) {
			Debug.Log("Esta e uma fase de testes, entao a carteira vai se auto creditar");
			saldo = 3000;
			pocoes = 50;
		} else {
			if (GameObject.FindGameObjectWithTag("Jogo") != null) {
				var percentual = 0;
				
				if (GameObject.FindGameObjectWithTag("Jogo") != null) {
					// Item 1 is checked after item 2, so owning both gives 25, not 10.
					if (GameObject.FindGameObjectWithTag("Jogo").GetComponent<Loja>().Comprado(2)) {
						percentual = 10;
					}
					if (GameObject.FindGameObjectWithTag("Jogo").GetComponent<Loja>().Comprado(1)) {
						percentual = 25;
					}
				}
				
				if (GameObject.FindGameObjectWithTag("Jogo").GetComponent<Jogo>().mundoAtual != null) {
					saldo = Funcoes.recalcularPercentual(GameObject.FindGameObjectWithTag("Jogo").GetComponent<Jogo>().mundoAtual.saldoInicial, percentual);
				}
			} else {
				Debug.LogError("Carteira nao tem saldo pois nao achei o objeto Jogo");
				saldo = 0;
			}
			
			if (saldo == 0) {
				// Requires a MundoAtual component on this same object.
				if (!gameObject.GetComponent<MundoAtual>().checarJogo) {
					// saldo de emergencia
					saldo = 20000;
				} else {
					if (GameObject.FindGameObjectWithTag("Jogo") != null) {
						if (GameObject.FindGameObjectWithTag("Jogo").GetComponent<Jogo>().mundoAtual != null) {
						Debug.LogError("Carteira nao tem saldo pois o mundo " + GameObject.FindGameObjectWithTag("Jogo").GetComponent<Jogo>().mundoAtual.nome + " nao tem saldo configurado !");
						}
					}
				}
			}
		}
	}
	
	public bool PodeComprar(int v) {
		// A balance exactly equal to the price counts as enough.
		return (saldo >= v) ? true : false;
	}
	
	public void Creditar(int v) {
		saldo += v;
	}
	
	public void Debitar(int v) {
			// No lower bound is applied here, so a debit larger than the balance leaves it
			// negative.
			saldo -= v;
	}
	
	public void AdicionarPocao() {
		pocoes += 1;
	}
	
	public void DebitarPocao(int p) {
			// Clamps at zero: 3 potions minus 5 leaves 0.
			if (pocoes - p < 0) {
				pocoes = 0;
			} else {
				pocoes = pocoes - p;
			}
	}
	
	public int SaldoDisponivel {
		get
		{
			return saldo;
		}
	}
	
	public int PocoesDisponiveis {
		get
		{
			return pocoes;
		}
	}
}
