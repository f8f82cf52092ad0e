/*
 * Path node that links to the next node and can destroy its assigned follower when that follower
 * enters its trigger.
 */
using UnityEngine;

public class CaminhoNo : MonoBehaviour {
	public GameObject proximo;
	
	public GameObject seguidor;
	public bool seguidorDestruir = false;
	
	void OnTriggerEnter(Collider other) {
		if (other.gameObject.Equals(seguidor)) {
			if (seguidorDestruir) {
				Destroy(seguidor);
			}
		}
	}
}
