using UnityEngine;

public class CameraTrackerNo : MonoBehaviour {
	public GameObject anterior;
	public GameObject proximo;
	public GameObject posicionador;
	public bool ativo = false;
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	void OnDrawGizmos() {
		if (posicionador != null) {
			Gizmos.color = Color.white;
			Gizmos.DrawLine(transform.position, posicionador.transform.position);
		}
	}
}
