/*
 * Moves an object along a Caminho by steering toward the target node alvo and switching to that
 * node's proximo once within distanciaMinima. Setting reverso walks backward by searching the
 * path's nodes for the one whose proximo is the current target. At the start of the chain it falls
 * back to walking forward. At the end it can stop, destroy itself or restart from the first node,
 * depending on the flags. Other code can pause it, read its target or force it onto a node.
 */
using UnityEngine;

public class CaminhoSeguidor : MonoBehaviour {
	public enum CaminhoSeguidorDirecao {
		Frente,
		Tras
	};

	public GameObject caminho;
	public float velocidade = 1f;
	public float distanciaMinima = 0.3f;
	public float distanciaAtual = Mathf.Infinity;
	
	private GameObject proximo;
	private GameObject alvo;
	private bool chegouFim = false;
	
	public bool olharCamera = false;
	public bool reverso = false;
	private bool reversoAnterior = false;
	public bool pausado = false;
	public float fatorLateral = 0;
	
	public bool destruirNoFinal = false;
	public bool checarHorarioMundo = false;
	
	void Awake () {
		// Without a path the component disables itself, so Update never runs.
		if (caminho == null) {
			enabled = false;
			alvo = null;
		} else if (caminho.GetComponent<Caminho>().autoConectar) {
			// atualiza coisa de comeco
			alvo = caminho.GetComponent<Caminho>().primeiro;
		}
		
		// Checked once at wake: unless MundoAtual's horario is Noite, Funcoes.DesativarLampadas is
		// called on this object.
		if (checarHorarioMundo) {
			if (GameObject.FindGameObjectWithTag("MundoAtual").GetComponent<MundoAtual>().horario != MundoAtual.HorarioTipo.Noite) {
				Funcoes.DesativarLampadas(gameObject);
			}
		}
	}
	
	void Update () {
		// itens sem auto conectar vem null, entao atualiza qnd precisar
		if (caminho != null) {
			// Whenever alvo is null and the path auto-connects, including the frame after reaching
			// the end, the target resets to the first node and that frame does no movement.
			if (alvo == null && caminho.GetComponent<Caminho>().autoConectar) {
				alvo = caminho.GetComponent<Caminho>().primeiro;
				return;
			}
		}
		
		// quando pausado, nao faz mais nada
		if (pausado) {
			return;
		}
		
		// A direction change is handled once, when reverso differs from the last value seen. If no
		// node precedes the target, reverso is cleared and the follower keeps going forward.
		if (reverso != reversoAnterior) {
			if (reverso) {
				alvo = EncontrarAnterior;
				if (alvo == null) {
					alvo = EncontrarProximo;
					reverso = false;
				}
			} else {
				alvo = EncontrarProximo;
			}
			reversoAnterior = reverso;
		}
		
		if (alvo == null) {
			return;
		}
			
		var direction = alvo.transform.position - transform.position;
		// fatorLateral shifts the heading along world X: a target 4 units ahead with fatorLateral
		// 1 gives direction (1,0,4) and veers right.
		if (fatorLateral != 0) {
			if (fatorLateral > 0) {
				direction += Vector3.right*(fatorLateral);
			} else {
				direction += Vector3.left*(-fatorLateral);
			}
		}

		if (direction != Vector3.zero)
		{
			// Turns gradually toward the heading, then keeps only the yaw, so the object moves
			// flat even toward higher or lower nodes. It then advances velocidade units per
			// second.
			gameObject.transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(direction), 10*Time.deltaTime);
			gameObject.transform.eulerAngles = new Vector3(0, transform.eulerAngles.y, 0); 
			
			transform.Translate(Vector3.forward * (Time.deltaTime*velocidade));
		}
		
		// seguimento de no
		distanciaAtual = Vector3.Distance(transform.position, alvo.transform.position);

		if (!reverso) {
			// On reaching the target it moves to that node's proximo. At a node with no proximo it
			// marks the end, drops the target and, if destruirNoFinal is set, destroys itself.
			if (distanciaAtual <= distanciaMinima) {
				if (alvo.GetComponent<CaminhoNo>().proximo != null) {
					alvo = alvo.GetComponent<CaminhoNo>().proximo;
					chegouFim = false;
				} else {
					chegouFim = true;
					
					alvo = null;
					
					if (destruirNoFinal) {
						Destroy(gameObject);
					}
				}
			}
			
			// With reposicionarNoFim set, the follower teleports to the first node and aims at the
			// node after it, so the first leg is not walked.
			if (chegouFim && caminho.GetComponent<Caminho>().reposicionarNoFim) {
				gameObject.transform.position = caminho.GetComponent<Caminho>().primeiro.transform.position;
				alvo = caminho.GetComponent<Caminho>().primeiro;
				if (alvo.GetComponent<CaminhoNo>() != null) {
					alvo = alvo.GetComponent<CaminhoNo>().proximo;
				}
				chegouFim = false;
			}
		} else {
			// reverso
			if (distanciaAtual <= distanciaMinima) {
				var anterior = EncontrarAnterior;
				
				if (anterior != null) {
					alvo = anterior;
					chegouFim = false;
				} else {
					reverso = false;
					alvo = EncontrarProximo;
				}
			}
		}
	}
	
	public bool ChegouNoFim {
		get
		{
			return chegouFim;
		}
	}
	
	/// <summary>
	/// Scans the path's nodes for one whose proximo is alvo and returns the first match. It returns
	/// null when alvo is the first node or has no predecessor.
	/// </summary>
	public GameObject EncontrarAnterior  {
		get
		{
			// encontra no anterior do p/ lab
			foreach (CaminhoNo no in caminho.GetComponent<Caminho>().nos) {
				if (no.proximo != null && no.proximo.gameObject == alvo) {
					return no.gameObject;
				}
			}
			
			return null;
		}
	}
	
	/// <summary>
	/// Two-step lookup like EncontrarAnterior, but keeps the last match in each scan. It returns
	/// null if either step finds nothing.
	/// </summary>
	public GameObject EncontrarAnteriorAnterior  {
		get
		{
			GameObject anterior = null;
			GameObject anteriorDoAnterior = null;
			
			// encontra no anterior do p/ lab
			foreach (CaminhoNo no in caminho.GetComponent<Caminho>().nos) {
				if (no.proximo != null && no.proximo.gameObject == alvo) {
					anterior = no.gameObject;
				}
			}
			
			if (anterior != null) {
				// encontra no anterior do p/ lab
				foreach (CaminhoNo no in caminho.GetComponent<Caminho>().nos) {
					if (no.proximo != null && no.proximo.gameObject == anterior) {
						anteriorDoAnterior = no.gameObject;
					}
				}
				return anteriorDoAnterior;
			}
			
			return null;
		}
	}
	
	
	/// <summary>
	/// Null when there is no target or the target is the last node.
	/// </summary>
	public GameObject EncontrarProximo  {
		get
		{
			if (alvo != null) {
				return alvo.GetComponent<CaminhoNo>().proximo;
			}
			return null;
		}
	}
	
	public GameObject EncontrarMaisPerto {
		get
		{
			var melhorDistancia = Mathf.Infinity;
			GameObject no = null;
			// Measures from a point 2 units along world Z from the follower and returns the
			// closest node to it. It returns null for an empty node list.
			var posicao = gameObject.transform.position + Vector3.forward*2;
			
			foreach (CaminhoNo item in caminho.GetComponent<Caminho>().nos) {
				var distancia = Vector3.Distance(posicao, item.transform.position);
				if (distancia < melhorDistancia) {
					melhorDistancia = distancia;
					no = item.gameObject;
				}
			}
			
			return no;
		}
	}
	
	public GameObject NoAtual {
		get
		{
			return alvo;
		}
	}
	
	public void Reiniciar() {
		alvo = caminho.GetComponent<Caminho>().primeiro;
		chegouFim = false;
	}
	
	// desenha linhas em edicao
	void OnDrawGizmos() {
		if (alvo != null) {
			Gizmos.color = Color.green;
			Gizmos.DrawLine(transform.position,alvo.transform.position);
		}
	}
	
	// forca um no como alvo
	public bool forcarNo(GameObject n) {
		// Sets the target and snaps the follower onto it. A null node is refused and leaves the
		// state unchanged.
		if (n == null) {
			return false;
		}
		
			alvo = n;
			gameObject.transform.position = alvo.transform.position;
			return true;

	}
	
	public bool forcarNo(CaminhoSeguidorDirecao d) {
		// This local hides the alvo field, so the field changes only through forcarNo(GameObject).
		GameObject alvo;
		
		if (d == CaminhoSeguidorDirecao.Tras) {
			alvo = EncontrarAnterior;

			if (alvo != null) {
				var distancia = Vector3.Distance(gameObject.transform.position,alvo.transform.position);
				// 1 unidade de distancia eh o que faz o seguidor andar na mesma posicao (vibrar)
				if (distancia < 1) {
					Debug.Log("Distancia de " + gameObject.name + " para " + alvo.name + " eh de " + Vector3.Distance(gameObject.transform.position,alvo.transform.position));
					Debug.Log(gameObject.name + " iria voltar para " + alvo.name + " , mas eh melhor recalibrar pois ia ficar muito perto");
					// If the previous node is too close, it skips one further back. When none
					// exists, alvo is null and the call returns false without moving.
					alvo = EncontrarAnteriorAnterior;
					if (alvo != null) Debug.Log("Distancia de " + gameObject.name + " para " + alvo.name + " eh de " + Vector3.Distance(gameObject.transform.position,alvo.transform.position));
				}
			}
		} else {
			alvo = EncontrarProximo;
		}
		
		if (alvo != null) {
			forcarNo(alvo);
			return true;
		}
		
		return false;

	}
}
