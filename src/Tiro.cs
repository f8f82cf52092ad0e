using UnityEngine;
using System;
using System.Collections.Generic;
using Random = UnityEngine.Random;

public class Tiro : MonoBehaviour {
	public GameObject alvo;
	public GameObject empty;
	public GameObject torreAtirou;
	public Torre.TorreTipo torreTipo;
	public Torre.TorreEspecial torreEspecial;
	public int torreNivel;
	public GameObject particulaImpacto;
	public bool ETiroEspecial;
	private Vector3 posicaoImpacto=new Vector3();
	public AudioClip somTiro;
	public AudioClip somImpacto;
	public TiroTrajetoria trajetoria;
	public float velocidade=0.8f;
	public float altura=15f;
	private bool particulaInstanciada;
	List<GameObject> rebatidos=new List<GameObject>();
	int rebatidas=0;
	private int CONST_VERTICES_LINERENDERER=7;
	private int CONST_REBATER_MAXIMO=5;
	#region morteiro
	private bool computado=false;
	private float alturaMaxima;
	private float tempoParaAtingir;
	private float tempoTotal;
	private Vector3 origem;
	private float vx;
	private float vz;
	private float a;
	private float b;
	#endregion

	void Start () {
		
		//Ajustar as colisões dos tiros, as collisions iniciais servem para que nao interfiram
		
		Physics.IgnoreCollision(collider,GameObject.FindGameObjectWithTag("Bruxinha").rigidbody.collider);//para não colidir com a bruxinha, evita bugs
		Physics.IgnoreCollision(collider,GameObject.FindGameObjectWithTag("Area").collider);
		
		foreach (GameObject t in GameObject.FindGameObjectsWithTag("Tiro")) {
			if (!t.Equals(this.gameObject)) {
				if (t.collider != null){
					Physics.IgnoreCollision(collider,t.collider); //para não colidir com outros tiros
				}
				if (t.rigidbody != null) {
					if(t.rigidbody.collider != null){
						Physics.IgnoreCollision(collider,t.rigidbody.collider); //para não colidir com outros tiros
					}

				}
			}
		}
		
		foreach (GameObject t in GameObject.FindGameObjectsWithTag("Torre")) {
			if(t.collider!=null &&  !t.Equals(this)){
				Physics.IgnoreCollision(collider,t.collider);
			}
		}
		
		foreach (GameObject t in GameObject.FindGameObjectsWithTag("Arvore")) {
			if(t.collider!=null &&  !t.Equals(this)){
				Physics.IgnoreCollision(collider,t.collider);
			}
		}
		
		foreach (GameObject t in GameObject.FindGameObjectsWithTag("Pocao")) {
			if(t.collider!=null &&  !t.Equals(this)){
				Physics.IgnoreCollision(collider,t.collider);
			}
		}
		
		foreach (GameObject t in GameObject.FindGameObjectsWithTag("Moeda")) {
			if(t.collider!=null &&  !t.Equals(this)){
				Physics.IgnoreCollision(collider,t.collider);
			}
		}
		
		
		if (torreTipo == Torre.TorreTipo.raio) {
			GetComponent<LineRenderer>().SetVertexCount(CONST_VERTICES_LINERENDERER);
			for (int i=0; i<CONST_VERTICES_LINERENDERER; i++) {
				GetComponent<LineRenderer>().SetPosition (i, torreAtirou.GetComponent<Torre>().Atual.tiro.tiro0.empty.transform.position);
			}
		}
	}
	
	//primeiro procedimento que é chamado após uma torre aptar pelo seu recarregar. ativa o tiro e as particulas e lampadas se houver. Decide a rotina de inicializacao com base na trajetoria do tiro
	public void Ativar(){
		gameObject.SetActive(true);
		Funcoes.AtivarParticulas(gameObject);
		Funcoes.AtivarLampadas(gameObject);
		Funcoes.AtivarRenderer(gameObject);
		switch (trajetoria) {
			case TiroTrajetoria.Morteiro:
				InicializarMorteiro();
				break;
			case TiroTrajetoria.Granada:
				InicializarGranada();
				break;
			case TiroTrajetoria.Projetil:
				InicializarProjetil();
				break;
		}
	}
	
	public void Update(){
		
		if (alvo == null) {
			return;
		}
		switch (trajetoria) {
		case TiroTrajetoria.ZigZag:
			RecalcularZigZag();
			break;
		case TiroTrajetoria.Morteiro:
			RecalcularMorteiro();
			break;
		case TiroTrajetoria.Projetil:
			RecalcularProjetil();
			break;
		}
	}
	
	#region Rotinas de inicialização
	private void InicializarGranada(){
		transform.parent=null;
		gameObject.AddComponent<Rigidbody>();
		rigidbody.mass=0.01f;
		rigidbody.velocity=transform.forward*velocidade+transform.up*(velocidade*-1);
		Destroy(gameObject,10);//previne que os tiros durem eternamente
	}
	
	private void InicializarProjetil(){
		transform.parent=null;
		transform.LookAt(alvo.transform);
		gameObject.AddComponent<Rigidbody>();
		rigidbody.useGravity=false;

		transform.LookAt(alvo.transform);
		Debug.Log ("Setei para o tiro "+gameObject.name+" que tem trajetoria "+trajetoria+" a velocidade de "+velocidade);
		LeanTween.move (gameObject,encontrarModeloReal(alvo).transform.position,velocidade);
		Destroy(gameObject,2);//previne que os tiros durem eternamente
	}
	
	private void InicializarMorteiro(){
		if (alvo == null) {
			Debug.LogError("Alvo nulo para o morteiro !");
			return;
		}
		gameObject.AddComponent<Rigidbody>();
		origem = transform.position;
		float d = Vector2.Distance( new Vector2(origem.x,origem.z),new Vector2(alvo.transform.position.x,alvo.transform.position.z));
		
		alturaMaxima = d/2;
		tempoParaAtingir = d/velocidade;//velocidade horizontal constante
	
		a = -altura*alturaMaxima/(tempoParaAtingir*tempoParaAtingir);
		b = altura*alturaMaxima/(tempoParaAtingir);
		
		vx = (alvo.transform.position.x-origem.x)/tempoParaAtingir;
		vz = (alvo.transform.position.z-origem.z)/tempoParaAtingir;
		Debug.Log(string.Format("Target: {0}   P: {1}",alvo.name,PosicaoEm(tempoParaAtingir)));
		tempoTotal=0;
	}
	#endregion
	private GameObject encontrarModeloReal(GameObject g){
		if (g.GetComponent<Inimigo>() != null) {
			return g.GetComponent<Inimigo>().modelo;
		}else if (g.GetComponent<Chefao>() != null) {
			return g.GetComponent<Chefao>().modelo;
		}else{
			return null;
		}
	}
	
	//retorna a posicao de um ponto em uma das curvas balisticas, usado pelo algoritmo morteiro
	private Vector3 PosicaoEm(float t){
		float x = origem.x+t*vx;
		float y = origem.y+a*t*t+b*t;
		float z = origem.z+t*vz;
		return new Vector3(x,y,z);
	}
	
	#region Rotinas de Update
	//responsavel por movimentar o morteiro calculando a onde ele esta no eixo Y na curva balistica
	private void RecalcularMorteiro(){
		tempoTotal+=Time.deltaTime;
		transform.position=PosicaoEm(tempoTotal);
		transform.LookAt(PosicaoEm(tempoTotal+Time.deltaTime));
		if (tempoTotal>=tempoParaAtingir) {
			enabled=false;
		}
	}
	
	//recalcula a posicao do linerenderer do raio
	private void RecalcularZigZag(){
		
		Vector3 origem=torreAtirou.GetComponent<Torre>().Atual.tiro.tiro0.empty.transform.position;
		Vector3 destino=alvo.transform.position;
		Vector3[] vertices=new Vector3[CONST_VERTICES_LINERENDERER];
		float min=-0.5f;
		float max=0.5f;
		vertices[0]=origem;
		for(int i=1;i<CONST_VERTICES_LINERENDERER;i++){
			Vector3 v=Vector3.Lerp(origem,destino,i/(CONST_VERTICES_LINERENDERER-1f));
			v.x=v.x+Random.Range(min,max);
			v.y=v.y+Random.Range(min,max);
			vertices[i]=v;
		}
		vertices[CONST_VERTICES_LINERENDERER-1]=destino;
		for(int i=0;i<CONST_VERTICES_LINERENDERER;i++){
			GetComponent<LineRenderer>().SetPosition(i,vertices[i]);
		}
	}	
	
	private void RecalcularProjetil(){
		if (GetComponent<LineRenderer>() != null) {
			GetComponent<LineRenderer>().SetPosition(0,empty.transform.position);
			GetComponent<LineRenderer>().SetPosition(1,transform.position);
		}
	}	
	#endregion
	
	//retorna o dano da torre que atirou, temos que verificar sempre pois as torres estao upando
	public int DanoDoTiro(){
		int dano=0;
		switch (torreTipo) {
			case Torre.TorreTipo.arco:
				switch (torreNivel) {
					case 1:
						dano=10;
						break;
					case 2:
						dano=15;
						break;
					case 3:
						dano=20;
						break;
				}
				break;
			case Torre.TorreTipo.caldeirao:
				switch (torreNivel) {
					case 1:
						dano=20;
						break;
					case 2:
						dano=30;
						break;
					case 3:
						dano=50;
						break;
				}
				break;
			case Torre.TorreTipo.canhao:
				switch (torreNivel) {
					case 1:
						dano=20;
						break;
					case 2:
						dano=25;
						break;
					case 3:
						dano=30;
						break;
				}
				break;
			case Torre.TorreTipo.gelo:
				switch (torreNivel) {
					case 1:
						dano=5;
						break;
					case 2:
						dano=10;
						break;
					case 3:
						dano=15;
						break;
				}
				break;
			case Torre.TorreTipo.raio:
				switch (torreNivel) {
					case 1:
						dano=40;
						break;
					case 2:
						dano=50;
						break;
					case 3:
						dano=60;
						break;
				}
				break;
		}
		return dano;
	}
	
	//caso algum dos slots de instanciacao de particula esteja vazio o tiro será ocultado e rotinas de colisão com o inimigo nao irao instanciar uma particula caso isto aconteca
	private void OcultarRenderer(){
		instanciarParticula();//ocultar o QUADRADO do tiro usando o renderer e nao a propriedade enabled para manter a emissao da estela de rastros
		Funcoes.DesativarRenderer(gameObject);//ENABLED ENABLED ENABLED ENABLED
		computado=true;
	}
		
	#region rotinas de colisao
	
	//o tiro deteta a colisao com um objeto, colocar isto em um update refletiria o alto uso de processamento da unity, ademais com o algoritmo angular aplicado com for e recursão um update seria muito custoso
	void OnCollisionEnter (Collision collision){//perceber que este metodo roda em cascata (efeitos potencializam efeitos) portanto existem 4 colisoes rodando
		Debug.Log (gameObject.name+" colidiu com "+collision.gameObject.name);
		if (computado) {
			return;
		}
		if (GetComponent<Morteiro>() != null) {//desativar a rigidbody para nao bugar o pathmorteiro
			Destroy(GetComponent<Morteiro>());
		}
		transform.localRotation=new Quaternion(0,0,0,1);//hack pq objeto fica zuado depois de colisao;
		if (somImpacto != null) {//som de impacto
			GetComponent<AudioSource>().clip=somImpacto;
			if (GetComponent<AudioSource>().enabled) {
				GetComponent<AudioSource>().Play();
			}
		}
		posicaoImpacto=collision.transform.position;
		if (collision.gameObject.CompareTag("CampoForca")) {
			OcultarRenderer();
			emitirParticulasImpacto();
			collision.gameObject.GetComponent<CampoForca>().Dano(DanoDoTiro());
			Debug.Log(""+collision.gameObject.name+" - colidi com o campo de forca, vou sair da rotina de colisao");
		}else if (collision.gameObject.GetComponent<Inimigo>()!=null) {
			OcultarRenderer();
			emitirParticulasImpacto();
			
			if (collision.gameObject.GetComponent<Inimigo>().localizacao==Inimigo.InimigoLocalizacao.Ar && torreAtirou.GetComponent<Torre>().tipo==Torre.TorreTipo.gelo) {//caso o inimigo esteja voando e nao seja um tiro, louco nao tem imunidade apenas nao pode ser atingido pela gelo
				
			}else{
				int danoComEfeitos;
				switch (torreTipo) {
					case Torre.TorreTipo.raio:
						if (collision.gameObject.CompareTag("Inimigo")) {
							if(alvo != null){//para nao causar bug quando o tiro inverter nao aplicar o dano, apenas destruir
								collision.gameObject.GetComponent<Inimigo>().torreAtirou=torreAtirou;
								collision.gameObject.GetComponent<Inimigo>().Dano(collision.gameObject.GetComponent<Inimigo>().DanoCorrigido(torreTipo,DanoDoTiro()));
								Destroy(gameObject);	
							}
						}else{
							Destroy(gameObject);
						}
						break;
					default://todos os casos onde a colisao é com sucesso com a bruxinha (exceto campo forca e pocao)
						//se nao for erro computa o dano normalmente e destroi o tiro, senao apenas destroi sem dano
						
						danoComEfeitos=collision.gameObject.GetComponent<Inimigo>().DanoCorrigido(torreTipo,DanoDoTiro());
						collision.gameObject.GetComponent<Inimigo>().torreAtirou=torreAtirou;
						collision.gameObject.GetComponent<Inimigo>().Dano(danoComEfeitos);
						
						if (torreTipo == Torre.TorreTipo.caldeirao) {
							Destroy(gameObject,2);
						}else{
							Destroy(gameObject,1);
						}
						break;
				}
			}
			//caso o tiro colida com um inimigo que é especial, ataca e destroi mas o inimigo especial nao é destruido, tambem pode ser uma criatura especial ou nao
			aplicarAtaqueEspecialInimigo(collision.gameObject);
		}else if(collision.gameObject.GetComponent<Chefao>()!=null){
			OcultarRenderer();
			emitirParticulasImpacto();
			aplicarAtaqueEspecialInimigo(collision.gameObject);
			collision.gameObject.GetComponent<Chefao>().torreAtirou=torreAtirou;
			collision.gameObject.GetComponent<Chefao>().Dano(DanoDoTiro());
			Destroy(gameObject,2);
		}else if(collision.gameObject.CompareTag ("Chao")){
			instanciarParticulaChao();
			OcultarRenderer();
			emitirParticulasImpacto();
			switch (torreTipo) {
				case Torre.TorreTipo.canhao:
					aplicarDanoTiroCanhaoInimigos();
					if (torreEspecial==Torre.TorreEspecial.tipo1 && ETiroEspecial) {
						atacharArmadilhaImpacto(ParticulaAtachada.ParticulaAtachadaTipo.Fogo);
					}
					break;
				default:
					//do nothing
					break;
			}
			Destroy(gameObject,2);
		}else if(collision.gameObject.CompareTag("Tiro")){
			Destroy(gameObject);
		}else{
			Destroy(gameObject);
		}
	}
	
	#endregion
	
	private void atacharArmadilhaImpacto(ParticulaAtachada.ParticulaAtachadaTipo tipo){
		GameObject armadilha=(GameObject)Instantiate(GameObject.FindGameObjectWithTag("MundoAtual").GetComponent<MundoAtual>().armadilha, transform.position, new Quaternion(0,0,0,0));
		armadilha.name="w-armadilha-"+name;
		armadilha.GetComponent<Armadilha>().tipo=tipo;
		armadilha.SetActive(true);
	}
	
	//aplica os ataques especiais apenas nos inimigos normais
	private void aplicarAtaqueEspecialInimigo(GameObject g){
		if (!ETiroEspecial || torreEspecial==Torre.TorreEspecial._invalido) {
			return;
		}
		GameObject p=null;
		switch (torreTipo) {
			case Torre.TorreTipo.arco:
				switch (torreEspecial) {
					case Torre.TorreEspecial.tipo1:
						p=(GameObject)Instantiate(GameObject.FindGameObjectWithTag("MundoAtual").GetComponent<MundoAtual>().particulaAtachada,g.transform.position,g.transform.rotation);
						p.GetComponent<ParticulaAtachada>().tipo=ParticulaAtachada.ParticulaAtachadaTipo.Veneno;
						p.GetComponent<ParticulaAtachada>().tempoDuracao=10;
						p.GetComponent<ParticulaAtachada>().tempoParaDano=2;
						p.GetComponent<ParticulaAtachada>().dano=3;
						p.transform.parent=g.transform;
						p.transform.localPosition=new Vector3(0,-0.1f,0);
						p.SetActive(true);
						p.GetComponent<ParticulaAtachada>().Inicializar();
						break;
					case Torre.TorreEspecial.tipo2:
						p=(GameObject)Instantiate(GameObject.FindGameObjectWithTag("MundoAtual").GetComponent<MundoAtual>().particulaAtachada,g.transform.position,g.transform.rotation);
						p.GetComponent<ParticulaAtachada>().tipo=ParticulaAtachada.ParticulaAtachadaTipo.Fogo;
						p.GetComponent<ParticulaAtachada>().tempoDuracao=15;
						p.GetComponent<ParticulaAtachada>().tempoParaDano=2;
						p.GetComponent<ParticulaAtachada>().dano=7;
						p.transform.parent=g.transform;
						p.transform.localPosition=new Vector3(0,-0.1f,0);
						p.SetActive(true);
						p.GetComponent<ParticulaAtachada>().Inicializar();
						break;
				}
				break;
			case Torre.TorreTipo.caldeirao:
				switch (torreEspecial) {
					case Torre.TorreEspecial.tipo1:
						if(g.GetComponent<Confusao>()==null){
							g.AddComponent<Confusao>();
							g.GetComponent<Confusao>().tempoDuracao=10;
						}
						break;
					case Torre.TorreEspecial.tipo2:
						if(g.GetComponent<Teleportador>()==null){
							g.AddComponent<Teleportador>();
							g.GetComponent<Teleportador>().direcao=Teleportador.TeleportadorDirecao.Tras;
							g.GetComponent<Teleportador>().particulaSaida=GameObject.FindGameObjectWithTag("MundoAtual").GetComponent<ParticulasGestor>().onomatopeias.banf;
							g.GetComponent<Teleportador>().particulaChegada=GameObject.FindGameObjectWithTag("MundoAtual").GetComponent<ParticulasGestor>().onomatopeias.banf;
							g.GetComponent<Teleportador>().enabled=true;
						}
						break;
				}
				break;
			case Torre.TorreTipo.gelo:
				break;
			case Torre.TorreTipo.canhao:
				break;
			case Torre.TorreTipo.raio:
				break;
		}

	}
	
	//emite a particula de impacto do tiro, no caso da arvore a particula de impacto é as faiscas
	private void emitirParticulasImpacto(){
		if (particulaImpacto != null) {
			Funcoes.AtivarParticulas(particulaImpacto);
		}
	}
	
	//rebater o tiro para o proximo inimigo
	private void rebaterTiro(){
		GameObject g=EncontrarInimigoMaisProximo();
		if (g == null) {
			Destroy(gameObject);
			return;
		}
		rebatidas++;
		if (rebatidas >= CONST_REBATER_MAXIMO) {//se passou do maximo de rebatidas aceitaveis destroi o tiro
			Destroy(gameObject);
			return;
		}
		if (g != null) {
			alvo=g;
			particulaInstanciada=false;
			gameObject.transform.LookAt(g.transform);
			LeanTween.move(gameObject,g.transform.position,0.5f);
		}
	}
	
	//encontrar o inimigo mais proximo do inimigo atual, usado pela tecnica de rebatimento de tiro do raio e provavelmente pelo canhao futuramente
	private GameObject EncontrarInimigoMaisProximo(){
		float distancia=Mathf.Infinity;
		GameObject result=null;
		foreach (GameObject g in GameObject.FindGameObjectsWithTag("Inimigo")) {
			if (alvo != null && g!=null && !rebatidos.Contains(g)) {
				float d=Vector3.Distance(alvo.transform.position,g.transform.position);
				if (d < distancia) {
					distancia=d;
					result=g.gameObject;
					Debug.Log(gameObject.name+" vai de "+alvo.name+" para "+result.name);
				}				
			}
		}
		return result;
	}
	
	//aplicar dano do impacto do canhao nos inimigos que estao no raio de 1.5 de distancia
	private void aplicarDanoTiroCanhaoInimigos(){
		foreach(GameObject i in GameObject.FindGameObjectsWithTag("Inimigo")){
			float d=Vector3.Distance(i.transform.position,transform.position);
			if (d <= 1.5f && i.GetComponent<Inimigo>().localizacao==Inimigo.InimigoLocalizacao.Terra) {
				if (d <= 0.5f) {
					i.GetComponent<Inimigo>().Dano(i.GetComponent<Inimigo>().DanoCorrigido(Torre.TorreTipo.canhao,DanoDoTiro()));
				}else if(d>0.5f && d<=1.0f){
					i.GetComponent<Inimigo>().Dano(i.GetComponent<Inimigo>().DanoCorrigido(Torre.TorreTipo.canhao,DanoDoTiro()/2));
				}else{
					i.GetComponent<Inimigo>().Dano(i.GetComponent<Inimigo>().DanoCorrigido(Torre.TorreTipo.canhao,DanoDoTiro()/4));
				}
			}
		}
	}
	
	//instanciar a particula de impacto do chao, usado no canhao
	private void instanciarParticulaChao(){
		GameObject g;
		switch (torreTipo) {
			case Torre.TorreTipo.canhao:
				g=(GameObject)Instantiate(GameObject.FindGameObjectWithTag("MundoAtual").GetComponent<MundoAtual>().chaoImpactoCanhao, transform.position, new Quaternion(0,0,0,0));
				g.name="w-chao-ImpactoCanhao-"+DateTime.Now.Minute+DateTime.Now.Second;
				g.GetComponent<ParticleSystem>().Play();
				break;
		}
	}
	
	//instancia a particula que depois sera desativada quando o complemento das particulas de impactos da torre estiverem prontas
	private void instanciarParticula(){
		if(particulaInstanciada){
			return;
		}
		GameObject g;
		switch (torreTipo) {
			case Torre.TorreTipo.arco:
				g=(GameObject)Instantiate(GameObject.FindGameObjectWithTag("MundoAtual").GetComponent<MundoAtual>().inimigoImpactoArco, transform.position, new Quaternion(0,0,0,0));
				g.name="w-Impacto-Arco-"+DateTime.Now.Minute+DateTime.Now.Second;
				g.GetComponent<ParticleSystem>().Play();
				Destroy(g,5);
				break;
			case Torre.TorreTipo.canhao:
				g=(GameObject)Instantiate(GameObject.FindGameObjectWithTag("MundoAtual").GetComponent<ParticulasGestor>().onomatopeias.kboom, transform.position, transform.rotation);
				g.name="w-Impacto-Canhao-"+DateTime.Now.Minute+DateTime.Now.Second;
				Funcoes.AtivarParticulas(g);
				g.AddComponent<Destrutivel>();
				break;
			case Torre.TorreTipo.raio:
				g=(GameObject)Instantiate(particulaImpacto, transform.position, new Quaternion(0,0,0,0));
				g.name="w-Impacto-Raio-"+DateTime.Now.Minute+DateTime.Now.Second;
				Funcoes.AtivarParticulas(g);
				g.AddComponent<Destrutivel>();
				break;			
			case Torre.TorreTipo.caldeirao:
				g=(GameObject)Instantiate(particulaImpacto, transform.position, new Quaternion(0,0,0,0));
				g.name="w-Impacto-Caldeirao-"+DateTime.Now.Minute+DateTime.Now.Second;
				Funcoes.AtivarParticulas(g);
				g.AddComponent<Destrutivel>();				
				break;			
		}
		particulaInstanciada=true;
	}
	
	//tocar som do tiro caso esteja habilitado no inspetor
	public void TocarSom(){
		if (somTiro != null && GetComponent<AudioSource>().enabled) {
			GetComponent<AudioSource>().clip=somTiro;
			GetComponent<AudioSource>().loop=false;
			GetComponent<AudioSource>().Play();
		}
	}
	public enum TiroTrajetoria{
		Legado,
		ZigZag,
		Morteiro,
		Projetil,//trajetoria que aponta onde a origem olha e segue em linha normal
		Granada,
	}
}
