using UnityEngine;

public class CampoForca : MonoBehaviour {
	public GameObject parente;
	public int energia = 50;
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		if (parente == null) {
			Dano(9999);
			return;
		}
		
		transform.position = parente.transform.position;
	}
	
	public void Dano(int fator) {
		energia -= fator;
		Funcoes.AlfaRendererDesativar(gameObject, 0.1f);
		if (energia <= 0) {
			Debug.Log(name + " - sendo destruido !");
			Destroy(gameObject);
		}
	}
}
