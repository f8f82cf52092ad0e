/*
 * Keeps the list of enemies and bosses inside a tower's trigger range and assigns the parent
 * Torre's targets. Entries are added in OnTriggerEnter only if the Torre can attack at the enemy's
 * localizacao, and they are removed on exit or once destroyed. Every entry, and the exit of a
 * target, re-runs target selection. The primary target favours bosses and skips invisible ones;
 * ice towers also skip frozen targets and targets another tower holds. Multi-target towers then
 * pick up to two more distinct targets. The Area must be a child of an object with a Torre.
 */
using UnityEngine;
using System.Collections.Generic;
using Mundo;

public class Area : MonoBehaviour 
{
	
	public List<GameObject> alvos;
	public GameObject alvoEscolhido;
	public GameObject alvoEscolhido2;
	public GameObject alvoEscolhido3;
	
	void Awake () 
	{
		alvos = new List<GameObject>();
	}
	
	public GameObject alvoAtual {
		get{
			return this.gameObject.transform.parent.gameObject.GetComponent<Torre>().alvo;
		}
	}
	
	private GameObject alvoAtual2 {
		get{
			return this.gameObject.transform.parent.gameObject.GetComponent<Torre>().alvo2;
		}
	}
	
	private GameObject alvoAtual3 {
		get{
			return this.gameObject.transform.parent.gameObject.GetComponent<Torre>().alvo3;
		}
	}
	
	// Use this for initialization
	void Start () {
		alvos = new List<GameObject>();
		
		// Excludes the collider of the object tagged Bruxinha, so that character never enters the
		// target list.
		Physics.IgnoreCollision(this.collider, GameObject.FindGameObjectWithTag("Bruxinha").GetComponent<Bruxinha>().rigidbody.collider);
	}
	
	// Update is called once per frame
	void Update () 
	{
		//PASSO 1 - REMOVER OS ALVOS QUE JA FORAM DESTRUIDOS !
		if(alvos.Count>0){
			
			// Null entries are gathered first and removed afterwards, because removing from a list
			// while enumerating it with foreach throws. Destroyed objects compare equal to null in
			// Unity.
			List<GameObject> remocoes = new List<GameObject>();
			foreach(GameObject g in alvos){
				if(g==null){
					remocoes.Add(g);
				}
			}
			
			foreach(GameObject g in remocoes){
				alvos.Remove(g);
			}
		}
	}
	
	
	
	
	
	void OnTriggerEnter(Collider other) 
	{
		if(other.CompareTag("Inimigo") && !alvos.Contains(other.gameObject))
		{
			if (this.gameObject.transform.parent.gameObject.GetComponent<Torre>().PodeAtacarNaLocalizacao(other.gameObject.GetComponent<Inimigo>().localizacao))
				alvos.Add(other.gameObject);
		}
		
		if(other.CompareTag("Chefao") && !alvos.Contains(other.gameObject))
		{
			if (this.gameObject.transform.parent.gameObject.GetComponent<Torre>().PodeAtacarNaLocalizacao(other.gameObject.GetComponent<Chefao>().localizacao))
				alvos.Add(other.gameObject);
		}
		
		
		//ATUALIZA SEMPRE QUE ENTRA UM NOVO ALVO !!!
		if (alvos.Count>0){
			alvoEscolhido = escolherAlvo();
			
			if(this.gameObject.transform.parent.gameObject.GetComponent<Torre>().alvo!=alvoEscolhido){
				this.gameObject.transform.parent.gameObject.GetComponent<Torre>().alvo = alvoEscolhido;
			}
			
			if(this.gameObject.transform.parent.gameObject.GetComponent<Torre>().MultiplosAlvos){
				// Order matters here. alvo is written first, so escolherAlvo2 excludes the new
				// primary target, and alvo2 is written before escolherAlvo3 reads it. For example,
				// alvos [A, B, C] with A chosen and no earlier alvo3 gives alvo2 B and alvo3 C.
				alvoEscolhido2 = escolherAlvo2();
				
				if(this.gameObject.transform.parent.gameObject.GetComponent<Torre>().alvo2!=alvoEscolhido2){
					this.gameObject.transform.parent.gameObject.GetComponent<Torre>().alvo2 = alvoEscolhido2;
				}
				
				alvoEscolhido3 = escolherAlvo3();
				if(this.gameObject.transform.parent.gameObject.GetComponent<Torre>().alvo3!=alvoEscolhido3){
					this.gameObject.transform.parent.gameObject.GetComponent<Torre>().alvo3 = alvoEscolhido3;
				}
			}
		}
	}
	
	void OnTriggerExit(Collider other) 
	{
		if(other.CompareTag("Inimigo") || other.CompareTag("Chefao"))
		{
			if (alvos.Contains(other.gameObject)) //no caso de a area ter ido para um caminho
			{
				if(alvoEscolhido==other.gameObject)
				{
					this.gameObject.transform.parent.gameObject.GetComponent<Torre>().alvo = null;
					alvoEscolhido = null;
				}
				
				alvos.Remove(other.gameObject);
				
				// A target that left is replaced by another enemy still inside the area.
				if(alvoEscolhido==null)
					this.gameObject.transform.parent.gameObject.GetComponent<Torre>().alvo = alvoEscolhido = escolherAlvo();
				if(alvoEscolhido2==other.gameObject)
					this.gameObject.transform.parent.gameObject.GetComponent<Torre>().alvo2 = alvoEscolhido2 = escolherAlvo2();
				if(alvoEscolhido3==other.gameObject)
					this.gameObject.transform.parent.gameObject.GetComponent<Torre>().alvo3 = alvoEscolhido3 = escolherAlvo3();
			}
		}
	}
	
	private GameObject escolherAlvo(){
		GameObject ret = null;
		
		if (alvos.Count==0){
			ret = null;
		}
		else if (alvos.Count==1){
			ret = alvos[0];
		}
		else 
		{
			// With several candidates any boss overrides the current pick, so the last boss in
			// list order wins; without a boss the first non-null entry is kept. For example, [A,
			// Boss1, B, Boss2] gives Boss2. An invisible pick then becomes null rather than
			// falling back to another candidate.
			foreach(GameObject g in alvos){
				if (g!=null){
					//PRIORIDADE PARA CHEFES !
					if (g.GetComponent<Chefao>()!=null) ret = g;
					
					//SE NENHUM PRIORIDADE, PEGA QUALQUER UM.
					if (ret==null) ret = g;
				}
			}
		}
		
		//IGNORA ALVOS INVISIVEIS
		if(ret!=null && ret.GetComponent<Inimigo>()!=null && ret.GetComponent<Inimigo>().invisivel) ret = null;


		//ALVOS DA ARVORE DO GELO SO PODEM SER ATINGIDOS POR ELA
		if(gameObject.transform.parent.gameObject.GetComponent<Torre>().tipo==Torre.TorreTipo.gelo){
			// For ice towers, a target that another tower already has, or one that is frozen, also
			// becomes null without a replacement, so the ice tower can end up with no target.
			if(ret!=null && AlvoEscolhidoPorOutraTorre(ret)){
				//so escolhe o alvo se aquele alvo for atingido somente por essa torre, e en caso de outra torre tentar colocar novamente, essa
				//torre deixa de ter como alvo e outra torre passa a atingir esse mesmo alvo.
				ret = null;
			}
		
			//IGNORA ALVOS CONGELADOS
			if(ret!=null && ret.GetComponent<Inimigo>()!=null && ret.GetComponent<Inimigo>().congelado) ret = null;
		}
		
		return ret;
	}
	
	private bool AlvoEscolhidoPorOutraTorre(GameObject g){
		if(g==null)	return false;
		
		GameObject[] torres = GameObject.FindGameObjectsWithTag("Torre");
		foreach(GameObject t in torres){
			if(t.GetComponent<Torre>().alvo!=null){
				if(t.GetComponent<Torre>().alvo.Equals(g))
				{
					// Any tower but the one this area belongs to counts as another tower.
					if(t.gameObject!=this.gameObject.transform.parent.gameObject){
						return true;
					}
				}
				
			}
		}
		
		return false;
	}
	
	private GameObject escolherAlvo2(){
		GameObject ret = null;
		
		// Returns null with fewer than two candidates; otherwise it returns the first non-null
		// entry that is neither alvo nor alvo3.
		if (alvos.Count<=1){
			ret = null;
		}
		else {
			foreach(GameObject g in alvos){
				if (g!=null){
					if (g!= alvoAtual && g!= alvoAtual3 && ret==null)
						ret = g;
				}
			}
		}
		
		//IGNORA ALVOS INVISIVEIS
		if(ret!=null && ret.GetComponent<Inimigo>()!=null && ret.GetComponent<Inimigo>().invisivel) ret = null;
		
		
		return ret;
	}
	
	private GameObject escolherAlvo3(){
		GameObject ret = null;
		
		// Mirrors escolherAlvo2 but excludes alvo and alvo2.
		if (alvos.Count<=1){
			ret = null;
		}
		else {
			foreach(GameObject g in alvos){
				if (g!=null){
					if (g!= alvoAtual && g!= alvoAtual2 && ret==null)
						ret = g;
				}
			}
		}
		
		//IGNORA ALVOS INVISIVEIS
		if(ret!=null && ret.GetComponent<Inimigo>()!=null && ret.GetComponent<Inimigo>().invisivel) ret = null;
		
		
		return ret;
	}
}
