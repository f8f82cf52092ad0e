/*
 * Each frame, freezes every object tagged Torre that is within 1.5 world units of this object and
 * not already frozen, passing this enemy's type and the freeze colour.
 */
using UnityEngine;

public class InimigoExplosao : MonoBehaviour {
	public Inimigo.InimigoTipo tipo;
	public Color corCongelar = Color.green;
	
	void Update () {
		foreach (GameObject torre in GameObject.FindGameObjectsWithTag("Torre")) {
			float distancia = Vector3.Distance(torre.transform.position, transform.position);
			if (distancia <= 1.5f && !torre.GetComponent<Torre>().congelada) {
				torre.GetComponent<Torre>().Congelar(tipo, corCongelar);
				Debug.Log("Torre " + torre.name + " esta " + distancia + " distante de " + name + " e sera congelada !");
			}
		}
	}
}
