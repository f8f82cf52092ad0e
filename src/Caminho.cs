/*
 * Describes a path made of CaminhoNo nodes linked through each node's proximo, with a priority
 * that only sets its editor gizmo colour. On wake it gathers the nodes. If autoAlinharChao is set
 * and a Chao-tagged object exists, it lifts the path to 0.55 above that object and zeroes each
 * node's local height.
 */
using UnityEngine;

public class Caminho : MonoBehaviour {
	public enum CaminhoPrioridade {
		baixo,
		medio,
		alto
	};
	
	public GameObject primeiro;
	public GameObject ultimo;
	public CaminhoNo[] nos;
	public CaminhoPrioridade prioridade;
	
	public bool autoConectar = true;
	public bool autoAlinharChao = true;
	public bool reposicionarNoFim = false;
	
	public bool inverterNoFim = false;
	
	public float distanciaChao;
	
	// inutilizado por hoje
	public bool emUso = false;
	
	void Awake() {
		// Also picks up a CaminhoNo on this object itself, not just on its descendants.
		nos = gameObject.GetComponentsInChildren<CaminhoNo>();

		if (autoAlinharChao && GameObject.FindGameObjectWithTag("Chao") != null) {
			var chao = GameObject.FindGameObjectWithTag("Chao").transform.position.y;
			gameObject.transform.position = new Vector3(
				gameObject.transform.position.x,
				chao + 0.55f,
				gameObject.transform.position.z
			);
			
			// Only local Y is zeroed, so nodes keep their X/Z layout but all sit at the path's own
			// height.
			foreach (var no in nos) {
				no.gameObject.transform.localPosition = new Vector3(
					no.gameObject.transform.localPosition.x, 0,
					no.gameObject.transform.localPosition.z
				);
			}
		}
	}
	
	void OnDrawGizmos() {
		var chao = GameObject.FindGameObjectWithTag("Chao");
		
		// Looks only at direct children tagged Caminho, each expected to carry a CaminhoNo.
		foreach (Transform corpo in transform) {
			if (corpo.CompareTag("Caminho")) {
				var cor = Color.gray;
				switch (prioridade) {
				case CaminhoPrioridade.baixo:
					cor = Color.green;
					break;
				case CaminhoPrioridade.medio:
					cor = Color.yellow;
					break;
				case CaminhoPrioridade.alto:
					cor = Color.red;
					break;
				}
				
				Gizmos.color = cor;
				Gizmos.DrawCube(corpo.position, new Vector3(0.1f,0.1f,0.1f));
				
				if (corpo.GetComponent<CaminhoNo>().proximo != null) {
					Gizmos.DrawLine(corpo.position,corpo.GetComponent<CaminhoNo>().proximo.transform.position);
				}
				
				if (chao != null) {
					// This is the node's height above the floor minus 0.45. The lower marker is
					// green only for values above 0.2 up to 0.21: a node at floor+0.655 gives
					// 0.205 and shows green.
					distanciaChao = (corpo.position.y-0.45f)-chao.transform.position.y;
					if (distanciaChao <= 0.2f || distanciaChao > 0.21f) {
						Gizmos.color = Color.red;
					} else {
						Gizmos.color = Color.green;
					}
				}
				
				Debug.DrawLine(corpo.position, new Vector3(corpo.position.x,corpo.position.y-0.5f,corpo.position.z));
				Gizmos.DrawCube(new Vector3(corpo.position.x,corpo.position.y-0.45f,corpo.position.z), new Vector3(0.1f,0.1f,0.1f));
			}
		}
	}
}
