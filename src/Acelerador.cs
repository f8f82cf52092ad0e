/*
 * Temporarily speeds up an enemy. On Start it scales the path-following speed and the "andando"
 * animation speed by percentualAcelerando through Funcoes.recalcularPercentualF and attaches a
 * particle effect. Once the timer reaches tempoDuracao, Update restores both saved values and
 * removes the component. CaminhoSeguidor and Inimigo must both be on the same object.
 */
using UnityEngine;
using Estruturas;
using Mundo;

public class Acelerador : MonoBehaviour 
{
	private Temporizador timer = new Temporizador();
	
	private GameObject particulaAcelerando;
	public int percentualAcelerando = 50;
	public int tempoDuracao = 5;
	
	/// <summary>
	/// The pre-boost values are kept so Update can restore them exactly instead of reversing the
	/// percentage.
	/// </summary>
	private float velocidadeAntes;
	private float velocidadeDepois;
	
	private float animacaoAntes;
	private float animacaoDepois;
	
	private bool destruindo = false;
	
	void Start() {
		velocidadeAntes = gameObject.GetComponent<CaminhoSeguidor>().velocidade;
		velocidadeDepois = Funcoes.recalcularPercentualF(velocidadeAntes, percentualAcelerando);
			
		animacaoAntes = gameObject.GetComponent<Inimigo>().VelocidadeAnimacaoDefinida("andando");
		animacaoDepois = Funcoes.recalcularPercentualF(animacaoAntes, percentualAcelerando);
			
		gameObject.GetComponent<CaminhoSeguidor>().velocidade = velocidadeDepois;
		gameObject.GetComponent<Inimigo>().VelocidadeAnimacao("andando", animacaoDepois);
		
		particulaAcelerando = (GameObject) Instantiate(GameObject.FindGameObjectWithTag("MundoAtual").GetComponent<ParticulasGestor>().genericas.inimigoAcelerando);
		// Parenting at a zero local offset makes the effect follow the enemy.
		particulaAcelerando.transform.parent = gameObject.transform;
		particulaAcelerando.transform.localPosition = new Vector3(0,0,0);
		
		Funcoes.AtivarParticulas(particulaAcelerando);
	}
	
	void Update () {
		
		timer.Atualizar();
		
		if (timer.TempoAtingido(tempoDuracao)) 
		{
			// destruindo stops the restore from repeating during the two seconds before the
			// component is removed.
			if (!destruindo) {
				destruindo = true;
				
				Funcoes.DesativarParticulas(particulaAcelerando);
				
				gameObject.GetComponent<CaminhoSeguidor>().velocidade = velocidadeAntes;
				gameObject.GetComponent<Inimigo>().VelocidadeAnimacao("andando", animacaoAntes);
				
				Destroy(this,2);
			}
		}
		
	}
}
