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
		Vector3 position = base.transform.position;
		Vector3 position2 = this.alvo.transform.position;
		Vector3[] array = new Vector3[this.VERTICES];
		float num = -0.2f;
		float num2 = 0.2f;
		array[0] = position;
		for (int i = 1; i < this.VERTICES; i++)
		{
			// t = i/6 spreads the points evenly along the way, point 6 on the target.
			Vector3 vector = Vector3.Lerp(position, position2, (float)i / (this.VERTICES - 1));
			vector.x += UnityEngine.Random.Range(num, num2);
			vector.y += UnityEngine.Random.Range(num, num2);
			array[i] = vector;
		}
		// The last point is pinned exactly on the target with no jitter, just as point 0 is pinned
		// on this object.
		array[this.VERTICES - 1] = position2;
		for (int j = 0; j < this.VERTICES; j++)
		{
			base.GetComponent<LineRenderer>().SetPosition(j, array[j]);
		}
	}
}
