/*
 * Adds a line renderer with an additive particle shader on Start, then redraws it every frame as a
 * sine wave that moves with time.
 */
using UnityEngine;

public class zTiro : MonoBehaviour {
	public Color c1 = Color.yellow;
	public Color c2 = Color.red;
	public int lengthOfLineRenderer = 20;
	
	// -------------
	
	void Start() {
		LineRenderer lr = gameObject.AddComponent<LineRenderer>();
		lr.material = new Material(Shader.Find("Particles/Additive"));
		lr.SetColors(c1, c2);
		lr.SetWidth(0.2f,0.2f);
		lr.SetVertexCount(lengthOfLineRenderer);
	}

	// -----
	
	void Update() {
		LineRenderer lineRenderer = GetComponent<LineRenderer>();
		
		int i = 1;
		lineRenderer.SetPosition(0, transform.position);
		for(; i < lengthOfLineRenderer; i++) {
			// Vertex 0 follows the object, but the others use fixed coordinates: with 20 vertices
			// they span x 0.5 to 9.5, at heights sin(i + time).
			Vector3 pos = new Vector3(i * 0.5f, Mathf.Sin(i + Time.time), 0.0f);
			lineRenderer.SetPosition(i, pos);
		}		
	}
}
