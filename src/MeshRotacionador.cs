/*
 * Spins the object every frame by the rotacao Euler angles, so the speed is in degrees per frame.
 */
using UnityEngine;

public class MeshRotacionador : MonoBehaviour
{

    public Vector3 rotacao;

    // Update is called once per frame
    void Update()
    {
        transform.Rotate(rotacao);
    }
}
