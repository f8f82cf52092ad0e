/*
 * Animates a mesh as a rippling surface. Each frame it offsets the height of every vertex from a
 * saved copy of the original positions, then recomputes normals so lighting follows the waves.
 */
using UnityEngine;

public class PlaneOndulado : MonoBehaviour
{
	private Vector3[] baseHeight;
	private float scale = 0.1f;
	private float speed = 1f;
	private float noiseStrength = 1f;
	private float noiseWalk = 1f;

	private void Update()
	{
		Mesh mesh = base.GetComponent<MeshFilter>().mesh;
		// The original vertices are captured once. Every frame rebuilds from them, so offsets
		// never accumulate.
		if (this.baseHeight == null)
		{
			this.baseHeight = mesh.vertices;
		}
		Vector3[] vertices = new Vector3[this.baseHeight.Length];
		for (int i = 0; i < vertices.Length; i++)
		{
			Vector3 vertice = this.baseHeight[i];
			// The phase comes from x+y+z, so the sine differs across the surface. With scale 0.1
			// the wave moves each vertex up or down by at most 0.1.
			vertice.y += Mathf.Sin(Time.time * this.speed + this.baseHeight[i].x + this.baseHeight[i].y + this.baseHeight[i].z) * this.scale;
			// Perlin noise gives roughly 0 to 1, so it lifts vertices by up to noiseStrength (1).
			// The slow sin(Time.time * 0.1) term drifts the sample point over time.
			vertice.y += Mathf.PerlinNoise(this.baseHeight[i].x + this.noiseWalk, this.baseHeight[i].y + Mathf.Sin(Time.time * 0.1f)) * this.noiseStrength;
			vertices[i] = vertice;
		}
		mesh.vertices = vertices;
		mesh.RecalculateNormals();
	}
}
