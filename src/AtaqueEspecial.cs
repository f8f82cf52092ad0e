/*
 * Charges and fires the two special attacks that are paid for in potions. A caller checks
 * podeUsarEspecial, then Atacar debits the cost from the Carteira on the MundoAtual object and
 * sets the atacar flag. The next Update runs the attack for the configured tipo and clears the
 * flag, so each Atacar gives exactly one attack. The meteor attack spawns one meteoro above every
 * Inimigo and Chefao. The ice attack freezes them all and keeps a full-screen texture drawn in
 * OnGUI until an Invoke clears it after the same freeze time.
 */
using UnityEngine;

public class AtaqueEspecial : MonoBehaviour {
	
	public AtaqueEspecial.AtaqueEspecialTipo tipo;
	
	public Texture2D EfeitoGelo, EfeitoMeteoro;
	
	public GameObject meteoro,cubogelo;
	
	public int nivel = 1;
	/// <summary>
	/// Set by Atacar and cleared by the attack method itself, so the attack runs on a single frame
	/// rather than every Update.
	/// </summary>
	private bool atacar = false;
	
	private bool desenharEfeitoGelo = false;
	/// <summary>
	/// Base freeze time in seconds; chuvaGelo adds segundosAdicionais on top, giving a total of 10,
	/// 11 or 13 seconds.
	/// </summary>
	private int duracaoGelo     = 5;
	
	public int CustoEspecial1 {
		get { return 5; }
	}
	
	public int CustoEspecial2 {
		get { return 7; }
	}

	void Start () {
	
	}
	
	void Update () {
		
		if(atacar) {
			switch (this.tipo) {
				case AtaqueEspecial.AtaqueEspecialTipo.Meteoro:
					chuvaMeteoro();
					break;
				
				case AtaqueEspecial.AtaqueEspecialTipo.TempestadeGelo:
					chuvaGelo();
					break;
			}
		}
		
	}
	
	
	
	/// <summary>
	/// Picks the cost for t (5 for Meteoro, 7 for TempestadeGelo) and compares it with the potions
	/// held, without debiting anything; with 6 potions Meteoro is allowed and TempestadeGelo is
	/// not.
	/// </summary>
	public bool podeUsarEspecial(AtaqueEspecial.AtaqueEspecialTipo t) {
		
		int CustoEspecial = 0;
		switch (t) {
				case AtaqueEspecial.AtaqueEspecialTipo.Meteoro:
					CustoEspecial = this.CustoEspecial1;
					break;
				
				case AtaqueEspecial.AtaqueEspecialTipo.TempestadeGelo:
					CustoEspecial = this.CustoEspecial2;
					break;
			}
		
		
		int pocoesDisponiveis = GameObject.FindGameObjectWithTag("MundoAtual").GetComponent<Carteira>().PocoesDisponiveis;
		if (pocoesDisponiveis >= CustoEspecial)
			return true;
		
		return false;
	}
	
	
	
	
	
	void chuvaMeteoro() {
		atacar = false;
		
		//criar um meteoro acima de cada inimigo
		GameObject[] inimigos = GameObject.FindGameObjectsWithTag("Inimigo");
		foreach(GameObject i in inimigos) {
			// The meteor spawns at height 10, directly above the target's current x and z.
			Vector3 vm = i.transform.position; vm.y = 10;
			Instantiate(meteoro, vm, new Quaternion());
		}
		GameObject[] chefoes = GameObject.FindGameObjectsWithTag("Chefao");
		foreach(GameObject i in chefoes) {
			Vector3 vm = i.transform.position; vm.y = 10;
			Instantiate(meteoro, vm, new Quaternion());
		}
	}
	
	void chuvaGelo() {
		
		int segundosAdicionais = 0;
		segundosAdicionais = 5;
		
		//verificar se esse poder foi comprado na loja e aumentar tempo de congeladmento
		if(GameObject.FindGameObjectWithTag("Jogo") != null && GameObject.FindGameObjectWithTag("Jogo").GetComponent<Loja>() != null)
		{   
			if(GameObject.FindGameObjectWithTag("Jogo").GetComponent<Loja>().Comprado(13))
			{
				segundosAdicionais = 6;
			}
			// The checks run in order, so owning item 14 gives 8 extra seconds whether or not 13
			// is owned; owning neither keeps 5.
			if(GameObject.FindGameObjectWithTag("Jogo").GetComponent<Loja>().Comprado(14))
			{
				segundosAdicionais = 8;
			}
		}
		
		
		atacar = false;
		desenharEfeitoGelo = true;
		
		GameObject[] inimigos = GameObject.FindGameObjectsWithTag("Inimigo");
		foreach(GameObject i in inimigos) {
			i.GetComponent<Inimigo>().Congelar(this.duracaoGelo + segundosAdicionais);
		}
		
		GameObject[] chefoes = GameObject.FindGameObjectsWithTag("Chefao");
		foreach(GameObject i in chefoes) {
			i.GetComponent<Chefao>().Congelar(this.duracaoGelo + segundosAdicionais);
		}
		
		// Clears the overlay after the same number of seconds the enemies were frozen for; a new
		// storm restarts that wait.
		CancelInvoke("desligarEfeitoGelo");
		Invoke("desligarEfeitoGelo", this.duracaoGelo + segundosAdicionais);
	}
	
	
	
	private void desligarEfeitoGelo() {
		desenharEfeitoGelo = false;
	}
	
	void OnGUI() {
		if (desenharEfeitoGelo) {
			//Desenhar efeito de fundo
			GUI.depth = 11;
	        GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), this.EfeitoGelo);
			GUI.depth = 0;
		}
	}
	
	/// <summary>
	/// Debits the cost without re-checking the balance, so podeUsarEspecial must be called first.
	/// </summary>
	public void Atacar() {
		
		//debitar o minimo
		switch (this.tipo) {
				case AtaqueEspecial.AtaqueEspecialTipo.Meteoro:
					GameObject.FindGameObjectWithTag("MundoAtual").GetComponent<Carteira>().DebitarPocao(this.CustoEspecial1);
					atacar = true;
					break;
				
				case AtaqueEspecial.AtaqueEspecialTipo.TempestadeGelo:
					GameObject.FindGameObjectWithTag("MundoAtual").GetComponent<Carteira>().DebitarPocao(this.CustoEspecial2);
					atacar = true;
					break;
			}
	}
	
	public enum AtaqueEspecialTipo {
		Meteoro,
		TempestadeGelo
	}
	
}
