/*
 * A selectable tree plot. Awake keeps only the child model matching tipo, and Start gives its
 * animations a randomised speed. Selection is shown by enabling MeshBlink and the child Light
 * together, and Selecionado reads MeshBlink.enabled back.
 */
using UnityEngine;

public class Arvore : MonoBehaviour {
	
	public ArvoreTipo tipo;
	
	public GameObject modelo;
	
	public float velocidadeAnimacao = .4f;
	
	
	public enum ArvoreTipo{
		pinheiro,
		bolha,
		seca
	}
	
	void Awake(){
		foreach(Transform g in transform){
			if(g.CompareTag("SubModelo")){
				// Matches child name to enum name ignoring case. For example, tipo bolha keeps a
				// child named "Bolha" and destroys the other children tagged SubModelo. Destroy is
				// deferred to the end of the frame, so iterating the transform stays valid.
				if(g.name.ToLower()!=tipo.ToString().ToLower()){
					Destroy(g.gameObject);
				}
				else{
					this.modelo = g.gameObject;
				}
			}
		}
	}
	
	void Start(){
		//UM POUCO MAIS RAPIDO PARA NAO FICAR TODAS SINCRONIZADAS
		velocidadeAnimacao += Random.Range(0.3f,0.5f);
		
		// With the default .4, the final speed lies between 0.7 and 0.9.
		foreach(AnimationState state in gameObject.GetComponentInChildren<Animation>()){
			state.speed = velocidadeAnimacao;
		}
	}
	
	public void Reinicializar(){
		
		// Unlike Deselecionar, this resets and disables without checking the current state.
		gameObject.GetComponent<MeshBlink>().ResetColor();
		gameObject.GetComponent<MeshBlink>().enabled = false;
		gameObject.GetComponentInChildren<Light>().enabled = false;
	}
	
	public void Inicializar(){
		
		gameObject.GetComponent<MeshBlink>().enabled = true;
		gameObject.GetComponentInChildren<Light>().enabled = true;
	}
	
	public void Selecionar(){
		// The guard avoids toggling again when already selected; Deselecionar likewise resets the
		// colour only when the tree was blinking.
		if(!gameObject.GetComponent<MeshBlink>().enabled){
			gameObject.GetComponent<MeshBlink>().enabled = true;
			gameObject.GetComponentInChildren<Light>().enabled = true;
		}
	}
	
	public void Deselecionar(){
		if(gameObject.GetComponent<MeshBlink>().enabled){
			gameObject.GetComponent<MeshBlink>().ResetColor();
			gameObject.GetComponent<MeshBlink>().enabled = false;
			gameObject.GetComponentInChildren<Light>().enabled = false;
		}
	}
	
	public bool Selecionado{
		get{
			return gameObject.GetComponent<MeshBlink>().enabled;
		}
	}
	
	void OnDrawGizmos()
    {
        Gizmos.color = Color.green;
        // Editor-only marker: a small cube at the plot and an arrow showing its forward direction.
        Gizmos.DrawCube(transform.position, new Vector3(0.2f, 0.2f, 0.2f));
        Gizmos.color = Color.white;
        Funcoes.DesenharSeta(gameObject.transform.position + new Vector3(0, 0.5f, 0), gameObject.transform.forward, 0.5f, 45);
    }
}
