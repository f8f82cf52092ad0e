/*
 * Places the main camera on whichever child node tagged CameraTrackerNo has its ativo flag set,
 * and aims it at that node's posicionador. Start activates one node, and each frame
 * PosicionarCamera asks NoAtivo for the active node.
 */
using UnityEngine;
using System.Collections.Generic;

public class CameraTracker : MonoBehaviour {
	
	public GameObject ativo;
	List<GameObject> nos = new List<GameObject>();
	
	// Use this for initialization
	void Start () {
		foreach (Transform corpo in gameObject.GetComponentsInChildren<Transform>()) {
			if (corpo.gameObject.CompareTag("CameraTrackerNo")) {
				nos.Add(corpo.gameObject);					
			}
		}

		// The first tagged node returned by GetComponentsInChildren becomes active. Indexing
		// throws if no child carries the tag.
		Debug.Log("Ativando " + nos[0].name);
		nos[0].GetComponent<CameraTrackerNo>().ativo = true;
	}
	
	// Update is called once per frame
	void Update () {
		PosicionarCamera();
	}
	
	void OnDrawGizmos() {
		foreach (Transform corpo in gameObject.GetComponentsInChildren<Transform>()) {
			Gizmos.color = Color.red;
			Gizmos.DrawCube(corpo.position, new Vector3(0.1f,0.1f,0.1f));
		}
	}
	
	// apenas recupera posicao do item ativo
	public GameObject NoAtivo {
		get
		{
			// Returns the first active node in list order and stores it in ativo. It clears ativo
			// to null when no node is set.
			foreach (GameObject no in nos) {
				if (no.GetComponent<CameraTrackerNo>().ativo) {
					ativo = no;
					return no;
				}
			}

			ativo = null;
			return null;
		}
	}
	
	private void PosicionarCamera () {
		var no = NoAtivo;
		// With no active node the camera stays where it is.
		if (no != null) {
			GameObject.FindGameObjectWithTag("MainCamera").transform.position = no.transform.position;
			GameObject.FindGameObjectWithTag("MainCamera").transform.LookAt(no.GetComponent<CameraTrackerNo>().posicionador.transform);
		}
	}
}
