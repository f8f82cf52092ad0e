/*
 * Moves the camera to keep a fixed horizontal offset from the object tagged Bruxinha, at the
 * height it started at, or briefly shakes it instead. Tremer saves the current pose and starts a
 * shake that fades out, which Update plays before following resumes.
 */
using UnityEngine;

public class CameraPadrao : MonoBehaviour {
	public float tremerIntensidade = 0.03f;
	public float tremerVelocidade = 0.007f;
	private Vector3 original = new Vector3();
	
	private float tremerFator;
	private Vector3 posicaoOriginal;
	private Quaternion rotacaoOriginal;
	
	private float distancia;
	private float distanciaX;
	private float distanciaZ;
	public bool seguirBruxinha = true;
	
	void Awake () {
		original = transform.position;
		// The X/Z offsets are measured once at wake-up, so the gap set up in the scene is the one
		// kept while following.
		distanciaX = GameObject.FindGameObjectWithTag("Bruxinha").transform.position.x - transform.position.x;
		distanciaZ = GameObject.FindGameObjectWithTag("Bruxinha").transform.position.z - transform.position.z;
		distancia = Vector3.Distance(transform.position, GameObject.FindGameObjectWithTag("Bruxinha").transform.position);
		
		Camera.main.camera.farClipPlane = 50;
	}
	
	void Update () {
		if (tremerFator > 0) {
			// Each shake frame jitters around the pose saved by Tremer, and the factor drops by
			// tremerVelocidade per frame. With the defaults 0.03 and 0.007 the factor runs 0.03,
			// 0.023, 0.016, 0.009, 0.002, and the pose is restored on the fifth frame.
			transform.position = posicaoOriginal + Random.insideUnitSphere * tremerFator;
			transform.rotation = new Quaternion(
				rotacaoOriginal.x + Random.Range (-tremerFator, tremerFator) * .2f,
				rotacaoOriginal.y + Random.Range (-tremerFator, tremerFator) * .2f,
				rotacaoOriginal.z + Random.Range (-tremerFator, tremerFator) * .2f,
				rotacaoOriginal.w + Random.Range (-tremerFator, tremerFator) * .2f);
			tremerFator -= tremerVelocidade;
			if (tremerFator <= 0) {
				transform.position = posicaoOriginal;
				transform.rotation = rotacaoOriginal;
			}
		} else {
			// Following runs only when no shake is active, so it never overrides the jitter.
			if (seguirBruxinha) {
				// segue bruxinha a distancia fixa
				var bruxinha = GameObject.FindGameObjectWithTag("Bruxinha");
				var posicao = new Vector3();
				posicao.x = bruxinha.transform.position.x - distanciaX;
				posicao.y = original.y;
				posicao.z = bruxinha.transform.position.z - distanciaZ;
				
				gameObject.transform.position = posicao;
			}
		}
	}
	
	public void Tremer() {
		posicaoOriginal = transform.position;
		rotacaoOriginal = transform.rotation;
		tremerFator = tremerIntensidade;
	}
}
