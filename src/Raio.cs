/*
 * Draws a jagged lightning line from this object to alvo, using a LineRenderer with seven points.
 * The points are recomputed with fresh random jitter every frame, so the bolt flickers. alvo must
 * be assigned before the first Update.
 */
using System;
using UnityEngine;

public class Raio : MonoBehaviour
{
	public GameObject alvo;
	private int VERTICES = 7;
	private void Start()
	{
		base.GetComponent<LineRenderer>().SetVertexCount(this.VERTICES);
	}

	private void Update()
	{
		Vector3 origem = base.transform.position;
		Vector3 destino = this.alvo.transform.position;
		Vector3[] pontos = new Vector3[this.VERTICES];
		float tremorMinimo = -0.2f;
		float tremorMaximo = 0.2f;
		pontos[0] = origem;
		for (int i = 1; i < this.VERTICES; i++)
		{
			// t = i/6 spreads the points evenly along the way, point 6 on the target.
			Vector3 ponto = Vector3.Lerp(origem, destino, (float)i / (this.VERTICES - 1));
			ponto.x += UnityEngine.Random.Range(tremorMinimo, tremorMaximo);
			ponto.y += UnityEngine.Random.Range(tremorMinimo, tremorMaximo);
			pontos[i] = ponto;
		}
		// The last point is pinned exactly on the target with no jitter, just as point 0 is pinned
		// on this object.
		pontos[this.VERTICES - 1] = destino;
		for (int j = 0; j < this.VERTICES; j++)
		{
			base.GetComponent<LineRenderer>().SetPosition(j, pontos[j]);
		}
	}
}
