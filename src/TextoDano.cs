/*
 * Shows a floating damage number. A coroutine started in Start writes the negated Dano into the
 * TextMesh and picks a colour by size. Then, in steps about 0.06 s apart, it turns the text to the
 * main camera's rotation, lifts it, shrinks its characters and lowers its alpha. When the
 * coroutine finishes it only sets a flag, and Update sees that flag on a later frame and destroys
 * the whole GameObject.
 */
using UnityEngine;
using System.Collections;

public class TextoDano : MonoBehaviour {
	
	/// <summary>
	/// Read only once, at the start of the coroutine, so it must be assigned before this object's
	/// first frame, for example right after instantiating it; later changes don't alter the text or
	/// colour.
	/// </summary>
	public int Dano;
	/// <summary>
	/// Set true by the coroutine as its last step; Update checks it every frame.
	/// </summary>
	private bool destruir;
	
	void Start () {
		StartCoroutine( animarTextoDano() );
	}
	
	void Update () {
		if ( destruir ) {
			Destroy(gameObject);
		}
	}
	
	IEnumerator animarTextoDano () {

		// Added to the local y at each of the 14 lift steps, so the text climbs 14 × 0.05 = 0.7
		// local units in total.
		float velocidadeSubir = 0.05f;
		// Pause between steps; with the first 0.3 s wait and 14 pauses of 0.06 s, the text lives
		// about 0.3 + 0.84 = 1.14 s.
		float tempoEspera = 0.06f;
		
		Olhar( gameObject.GetComponent<TextMesh>().transform, Camera.main.transform );
		gameObject.GetComponent<TextMesh>().characterSize = 0.3f;
		// The value is negated for display: Dano 30 shows as "-30", and a negative Dano would show
		// without a minus.
		gameObject.GetComponent<TextMesh>().text = (Dano*-1).ToString();
		// Colour bands: 25 and up is red, 10 to 24 is yellow, and anything below 10, zero and
		// negatives included, is green; 18 gives yellow.
		if ( Dano >= 25 ) {
			gameObject.GetComponent<TextMesh>().color = Color.red;
		} else if ( Dano >= 10 && Dano <= 24 ) {
			gameObject.GetComponent<TextMesh>().color = Color.yellow;
		} else {
			gameObject.GetComponent<TextMesh>().color = Color.green;
		}
		
		yield return new WaitForSeconds(0.3f);
		Olhar( gameObject.GetComponent<TextMesh>().transform, Camera.main.transform );
		// Each step rebuilds localPosition with x and z set to 0, so any sideways offset is
		// dropped and only the height accumulates.
		gameObject.GetComponent<TextMesh>().transform.localPosition = new Vector3( 0, gameObject.GetComponent<TextMesh>().transform.localPosition.y + velocidadeSubir,0);		
		yield return new WaitForSeconds(tempoEspera);
		Olhar( gameObject.GetComponent<TextMesh>().transform, Camera.main.transform );
		gameObject.GetComponent<TextMesh>().transform.localPosition = new Vector3( 0, gameObject.GetComponent<TextMesh>().transform.localPosition.y + velocidadeSubir,0);			
		yield return new WaitForSeconds(tempoEspera);
		Olhar( gameObject.GetComponent<TextMesh>().transform, Camera.main.transform );
		gameObject.GetComponent<TextMesh>().transform.localPosition = new Vector3( 0, gameObject.GetComponent<TextMesh>().transform.localPosition.y + velocidadeSubir,0);		
		
		// reduz o tamanho da fonte
		gameObject.GetComponent<TextMesh>().characterSize = 0.25f;
		// Between lift groups, size and alpha fall in stages: size 0.3, 0.25, 0.2, 0.15, 0.1 and
		// alpha 0.6, 0.4, 0.2, 0.1, keeping the starting red, green and blue.
		yield return new WaitForSeconds(tempoEspera);
		Olhar( gameObject.GetComponent<TextMesh>().transform, Camera.main.transform );
		gameObject.GetComponent<TextMesh>().transform.localPosition = new Vector3( 0, gameObject.GetComponent<TextMesh>().transform.localPosition.y + velocidadeSubir,0);				
		yield return new WaitForSeconds(tempoEspera);
		Olhar( gameObject.GetComponent<TextMesh>().transform, Camera.main.transform );
		gameObject.GetComponent<TextMesh>().transform.localPosition = new Vector3( 0, gameObject.GetComponent<TextMesh>().transform.localPosition.y + velocidadeSubir,0);				
		yield return new WaitForSeconds(tempoEspera);
		Olhar( gameObject.GetComponent<TextMesh>().transform, Camera.main.transform );
		gameObject.GetComponent<TextMesh>().transform.localPosition = new Vector3( 0, gameObject.GetComponent<TextMesh>().transform.localPosition.y + velocidadeSubir,0);		

		// reduz a opacidade da fonte
		gameObject.GetComponent<TextMesh>().color = new Color( gameObject.GetComponent<TextMesh>().color.r,gameObject.GetComponent<TextMesh>().color.g, gameObject.GetComponent<TextMesh>().color.b, 0.6f );
		
		// reduz o tamanho da fonte
		gameObject.GetComponent<TextMesh>().characterSize = 0.2f;
		yield return new WaitForSeconds(tempoEspera);
		Olhar( gameObject.GetComponent<TextMesh>().transform, Camera.main.transform );
		gameObject.GetComponent<TextMesh>().transform.localPosition = new Vector3( 0, gameObject.GetComponent<TextMesh>().transform.localPosition.y + velocidadeSubir,0);
		yield return new WaitForSeconds(tempoEspera);
		Olhar( gameObject.GetComponent<TextMesh>().transform, Camera.main.transform );
		gameObject.GetComponent<TextMesh>().transform.localPosition = new Vector3( 0, gameObject.GetComponent<TextMesh>().transform.localPosition.y + velocidadeSubir,0);		
		yield return new WaitForSeconds(tempoEspera);
		Olhar( gameObject.GetComponent<TextMesh>().transform, Camera.main.transform );
		gameObject.GetComponent<TextMesh>().transform.localPosition = new Vector3( 0, gameObject.GetComponent<TextMesh>().transform.localPosition.y + velocidadeSubir,0);
		
		// reduz a opacidade da fonte
		gameObject.GetComponent<TextMesh>().color = new Color( gameObject.GetComponent<TextMesh>().color.r,gameObject.GetComponent<TextMesh>().color.g, gameObject.GetComponent<TextMesh>().color.b, 0.4f );
		
		// reduz o tamanho da fonte
		gameObject.GetComponent<TextMesh>().characterSize = 0.15f;
		yield return new WaitForSeconds(tempoEspera);
		Olhar( gameObject.GetComponent<TextMesh>().transform, Camera.main.transform );
		gameObject.GetComponent<TextMesh>().transform.localPosition = new Vector3( 0, gameObject.GetComponent<TextMesh>().transform.localPosition.y + velocidadeSubir,0);				
		yield return new WaitForSeconds(tempoEspera);
		Olhar( gameObject.GetComponent<TextMesh>().transform, Camera.main.transform );
		gameObject.GetComponent<TextMesh>().transform.localPosition = new Vector3( 0, gameObject.GetComponent<TextMesh>().transform.localPosition.y + velocidadeSubir,0);				
		yield return new WaitForSeconds(tempoEspera);
		Olhar( gameObject.GetComponent<TextMesh>().transform, Camera.main.transform );
		gameObject.GetComponent<TextMesh>().transform.localPosition = new Vector3( 0, gameObject.GetComponent<TextMesh>().transform.localPosition.y + velocidadeSubir,0);		

		// reduz a opacidade da fonte
		gameObject.GetComponent<TextMesh>().color = new Color( gameObject.GetComponent<TextMesh>().color.r,gameObject.GetComponent<TextMesh>().color.g, gameObject.GetComponent<TextMesh>().color.b, 0.2f );

		// reduz o tamanho da fonte
		gameObject.GetComponent<TextMesh>().characterSize = 0.1f;
		yield return new WaitForSeconds(tempoEspera);
		Olhar( gameObject.GetComponent<TextMesh>().transform, Camera.main.transform );
		gameObject.GetComponent<TextMesh>().transform.localPosition = new Vector3( 0, gameObject.GetComponent<TextMesh>().transform.localPosition.y + velocidadeSubir,0);		
		yield return new WaitForSeconds(tempoEspera);
		Olhar( gameObject.GetComponent<TextMesh>().transform, Camera.main.transform );
		gameObject.GetComponent<TextMesh>().transform.localPosition = new Vector3( 0, gameObject.GetComponent<TextMesh>().transform.localPosition.y + velocidadeSubir,0);		
		
		// reduz a opacidade da fonte
		gameObject.GetComponent<TextMesh>().color = new Color( gameObject.GetComponent<TextMesh>().color.r,gameObject.GetComponent<TextMesh>().color.g, gameObject.GetComponent<TextMesh>().color.b, 0.1f );
		// This last pause lets the faintest stage, alpha 0.1, show before the flag is raised.
		yield return new WaitForSeconds(tempoEspera);
		
		// destroi o objeto
		destruir = true;


	}
	
	/// <summary>
	/// Copies the camera's world rotation onto the text so it faces the same way as the view; it
	/// runs only at each step, not every frame.
	/// </summary>
	private void Olhar ( Transform dst, Transform ori ) {
		// olhando para o visitante
		dst.rotation = ori.rotation;
	}
	
}
