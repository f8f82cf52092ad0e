/*
 * Runs a fire or poison effect attached as a child of an enemy or boss. Inicializar keeps only the
 * particle object that matches tipo. Update damages the parent at intervals and, once the duration
 * passes, stops the particles and destroys itself two seconds later.
 */
using UnityEngine;

public class ParticulaAtachada : MonoBehaviour
{
	public enum ParticulaAtachadaTipo
	{
		_Indefinido,
		Fogo,
		Veneno,
	}

	private float timerDano;
	private float timerDuracao;
	private int segundosDano;
	private int segundosDuracao;
	private bool destruindo;

	public ParticulaAtachadaTipo tipo;	
	public GameObject particulasFogo;
	public GameObject particulasVeneno;
	public int dano = 3;
	public int tempoParaDano = 3;
	public int tempoDuracao = 10;
	
	void Update()
	{
		if( destruindo )
			return;
		
		// Caso seja indefinido, nao faz nada !
		if( tipo == ParticulaAtachadaTipo._Indefinido )
			return;
		
		timerDano += Time.deltaTime;
		timerDuracao += Time.deltaTime;
		
		// The rounded timer must exceed tempoParaDano. With the default of 3, damage lands once
		// the timer reaches 3.5 s, which rounds to 4.
		segundosDano = Mathf.RoundToInt( timerDano % 60 );
		if( segundosDano > tempoParaDano )
		{
			timerDano = 0;
			aplicarDano();
		}
		
		// With the default tempoDuracao of 10, the effect ends at about 10.5 s.
		segundosDuracao = Mathf.RoundToInt( timerDuracao % 60 );
		if( segundosDuracao > tempoDuracao )
		{
			destruindo = true;
			
			switch( tipo )
			{
			 case ParticulaAtachadaTipo.Fogo : particulasFogo.particleSystem.Stop(); break;
			 case ParticulaAtachadaTipo.Veneno : particulasVeneno.particleSystem.Stop(); break;
			}
			
			Destroy( gameObject, 2f );
		}
	}
	
	private void aplicarDano()
	{
		// An Inimigo takes damage adjusted by DanoCorrigido for this effect type; a Chefao takes
		// the raw dano.
		if( transform.parent.gameObject.GetComponent<Inimigo>() != null )
			transform.parent.gameObject.GetComponent<Inimigo>().Dano( transform.parent.gameObject.GetComponent<Inimigo>().DanoCorrigido( tipo, dano ) );
		
		if( transform.parent.gameObject.GetComponent<Chefao>() != null )
			transform.parent.gameObject.GetComponent<Chefao>().Dano( dano );
	}
	
	public void Inicializar()
	{
		switch( tipo )
		{
		case ParticulaAtachadaTipo.Fogo : 
			Destroy( particulasVeneno );
			particulasFogo.SetActive( true );
			break;
			
		case ParticulaAtachadaTipo.Veneno : 
			Destroy( particulasFogo ); 
			particulasVeneno.SetActive( true );
			break;
		}
	}
}
