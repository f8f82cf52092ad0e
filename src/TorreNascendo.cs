/*
 * Raises a newly placed tower out of the ground at its tree while a detached particle effect
 * plays. The first pass reads the type and tree from the sibling Torre and clears nasceu, so
 * TorreContextMenu draws nothing. It also fixes the start and end heights. Later passes move the
 * object up a fixed step. At the top, it stops the particles, sets nasceu and removes itself after
 * a second.
 */
using UnityEngine;

public class TorreNascendo : MonoBehaviour {

	private Torre.TorreTipo tipo;
	private float timer;
	private int segundos;

	public GameObject particulas;

	private int DIVISOR_TIME = 30;
	private float VELOCIDADE = 0.003f;

	private Vector3 posicaoParticulas = new Vector3();
	private Vector3 posicaoInicio = new Vector3();
	private Vector3 posicaoFim = new Vector3();
	private Vector3 posicaoAtual = new Vector3();

	private float altura = 1;

	private bool chegou = false;
	
	// Update is called once per frame
	void Update () {
		
		if (chegou)
						return;

		switch(gameObject.GetComponent<Torre>().tipo){
			case Torre.TorreTipo.arco: altura = 1; break;
			case Torre.TorreTipo.caldeirao: altura = 1; break;
			case Torre.TorreTipo.canhao: altura = 0.9f; break;
			case Torre.TorreTipo.espada: altura = 1; break;
			case Torre.TorreTipo.gelo: altura = 0.9f; break;
			case Torre.TorreTipo.raio: altura = 0.9f; break;
		}

		// Setup runs while the cached tipo is still _invalido; copying Torre's type ends it.
		if (tipo == Torre.TorreTipo._invalido) {
						tipo = gameObject.GetComponent<Torre> ().tipo;
						gameObject.GetComponent<Torre> ().nasceu = false;

						if (tipo == Torre.TorreTipo.espada) {
							posicaoInicio = gameObject.GetComponent<Torre> ().arvore.GetComponent<Arvore> ().transform.position +
									gameObject.GetComponent<Torre> ().arvore.transform.forward * TorreGestor.CRIPTA_REDUTOR_POSICAO;

							posicaoParticulas = gameObject.GetComponent<Torre> ().arvore.GetComponent<Arvore> ().transform.position +
								gameObject.GetComponent<Torre> ().arvore.transform.forward * TorreGestor.CRIPTA_REDUTOR_POSICAO;
				
						} 
						else {
								posicaoInicio = gameObject.GetComponent<Torre> ().arvore.GetComponent<Arvore> ().transform.position;
								posicaoParticulas = gameObject.GetComponent<Torre> ().arvore.GetComponent<Arvore> ().transform.position;
						}

						posicaoInicio.y--;

						posicaoAtual = posicaoInicio;
						posicaoFim = new Vector3 (posicaoInicio.x, posicaoInicio.y + altura, posicaoInicio.z);
						
						// Unparented so the effect stays at the tree while this object rises; it
						// is destroyed after 8 seconds either way.
						particulas.transform.parent = null;
						particulas.transform.position = gameObject.GetComponent<Torre> ().arvore.GetComponent<Arvore> ().transform.position;
						particulas.GetComponent<ParticleEmitter> ().enabled = true;

						Destroy (particulas.transform.gameObject, 8f);
				}

		timer += Time.deltaTime;
		// RoundToInt gives 0 while timer is under 0.5, and timer resets at each step, so at usual
		// frame rates the tower moves 0.003 every frame. A rise of 1 takes about 334 frames,
		// roughly 5.6 s at 60 fps.
		segundos = Mathf.RoundToInt(timer % DIVISOR_TIME);
		
		if(segundos == 0){
			timer = 0;
			segundos = 0;
			posicaoAtual.y = posicaoAtual.y + VELOCIDADE;
			gameObject.transform.position = posicaoAtual;
		}


		if (posicaoAtual.y >= posicaoFim.y) {
			
			// The emitter may already be gone after its 8 second lifetime, hence the null check.
			if(particulas != null){
				
				particulas.GetComponent<ParticleEmitter> ().emit = false;
				
			}

			gameObject.GetComponent<Torre>().nasceu = true;

			chegou = true;
			Destroy(this, 1);
			
		}

	}
}
