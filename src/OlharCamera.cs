/*
 * Turns its object each frame, after all Update calls, to face the object tagged MainCamera.
 */
using UnityEngine;

public class OlharCamera : MonoBehaviour
{
	void Start()
	{
	}

	void Update()
	{
	}

	void LateUpdate()
	{
		gameObject.transform.LookAt( GameObject.FindGameObjectWithTag("MainCamera").transform );
	}
}
