/*
 * Polls the attached particle system every half second once it is enabled; when no particles
 * remain alive in it or its children, it deactivates or destroys its GameObject.
 */
using System.Collections;
using UnityEngine;

[RequireComponent(typeof(ParticleSystem))]
public class AutoDestruirShuriken : MonoBehaviour 
{
    public bool DesativarSomente = false;
    void OnEnable()
    {
        StartCoroutine("Verificar");
    }
 
    private IEnumerator Verificar()
    {
        while (true)
        {
            yield return new WaitForSeconds(0.5f);
            if (!particleSystem.IsAlive(true))
            {
				if (DesativarSomente) {
					gameObject.SetActive(false);
				}
				else {
                	Destroy(gameObject);
				}
                break;
            }
        }
    }
}
