using UnityEngine;

public class Morteiro : MonoBehaviour 
{
	
	private float alturaMaxima;
	private float tempoParaAtingir;
	private float tempoTotal;

	public GameObject alvo;
	public Vector3 origem;

	private float vx;
	private float vz;
	private float a;
	private float b;
	private float fator = 15;
	private float velocidade = 0.8f;

	public void Inicializar()
	{
		if( alvo == null )
		{
			Debug.LogError( "Alvo nulo para o morteiro !" );
			return;
		}

		// Calcular a distancia xz entre os pontos
		float distanciaXZ = Vector2.Distance( new Vector2( origem.x, origem.z ), new Vector2( alvo.transform.position.x, alvo.transform.position.z ) );
		
		// altura maxima da parabola
		alturaMaxima = distanciaXZ / 2;
		
		// tempo total de voo
		tempoParaAtingir = distanciaXZ / velocidade;
		
		// coeficientes
		a = ( -fator * alturaMaxima) / (tempoParaAtingir * tempoParaAtingir);
		b = (fator * alturaMaxima) / tempoParaAtingir;
		
		// velocidade nas direcoes x e z
		vx = ( alvo.transform.position.x - origem.x ) / tempoParaAtingir;
		vz = ( alvo.transform.position.z - origem.z ) / tempoParaAtingir;

		// Por segurança !
		Debug.Log( string.Format( "Target: {0}   P: {1}", alvo.name, PosicaoEm( tempoParaAtingir ) ) );
		
		// Inicializar o tempo dessa trajetoria
		tempoTotal = 0.0f;
	}
    
	// Obtem a posição no tempo t
	private Vector3 PosicaoEm( float t )
	{
		//  x =   x0 + Vx * t
		//  y =  h0 + a*t2 + b*t
		//  z =  z0 + Vz * t
		//
		// Vx, Vz = velocidades nas direcoes x,z
		// a, b= coeficientes para o calculo da altura
		
		float x = origem.x + t * vx;
		float y = origem.y + a * t * t + b * t;
		float z = origem.z + t * vz;
		
		return new Vector3(x,y,z);
	}
	
	void Update () 
	{		
		// incremento
		tempoTotal += Time.deltaTime;
		
		// Atualiza a posicao
		this.transform.position = PosicaoEm( tempoTotal );
		
		// Alinha a direcao tangencial
		this.transform.LookAt( PosicaoEm( tempoTotal +  Time.deltaTime) );
		
		if( tempoTotal >= tempoParaAtingir )
			this.enabled = false;
	}
}
