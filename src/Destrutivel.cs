using UnityEngine;

public class Destrutivel : MonoBehaviour {
	/// <summary>
	/// Se for false apenas desativa o gameobject, caso contrario, chama o Destroy para deletar o gameobject da memoria.
	/// </summary>
	public bool Destruir=true;
	void Update () {
		if ((this.gameObject.GetComponent<ParticleSystem>() != null) && (this.gameObject.GetComponent<ParticleSystem>().IsAlive()==false)) {
			if (Destruir) {
				Destroy(this.gameObject);
			} else
				this.gameObject.SetActive(false);
		}
	}
}
