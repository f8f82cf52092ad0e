/*
 * Alternates an object's animation between animacao1 and animacao2, cross-fading to the other one
 * each time the accumulated timer passes the threshold in Update. The component removes itself if
 * either item lacks a name or a positive duration.
 */
using UnityEngine;
using Estruturas;

public class AnimacaoAlternada : MonoBehaviour {

	public AnimacaoAlternadaItem animacao1 = new AnimacaoAlternadaItem();
	public AnimacaoAlternadaItem animacao2 = new AnimacaoAlternadaItem();
	
	private int indiceAtual = 1;
	private float timer;
	
	void Update () {
		if(string.IsNullOrEmpty(animacao1.nome) || string.IsNullOrEmpty(animacao2.nome)){
			Debug.LogError("AnimacaoAlternada chamada sem definicao do nome das animacoes para alternar !");
			Destroy(this);
		}
		
		if(animacao1.tempoDuracao<=0 || animacao2.tempoDuracao<=0){
			Debug.LogError("AnimacaoAlternada chamada sem definicao de tempo em segundos para aguardar entre uma animacao e outra !");
			Destroy(this);
		}
		
		timer += Time.deltaTime;
		
		// The playing animation lasts its item's tempoDuracao; the timer then restarts from zero.
		if (timer >= (indiceAtual==1 ? animacao1 : animacao2).tempoDuracao){
			timer = 0;
			Trocar();
		}
	}
	
	void Trocar(){
		// indiceAtual starts at 1, so the first swap plays animacao2; after that it cycles 1, 2,
		// 1.
		indiceAtual++;
		
		if(indiceAtual>2){
			indiceAtual = 1;
		}
		
		AnimacaoAlternadaItem item;
		item = indiceAtual==1 ? animacao1 : animacao2;
		
		// Cross-fades on this object's Animation and again on the first Animation found on it or
		// its children.
		if(gameObject.GetComponent<Animation>()!=null){
			gameObject.GetComponent<Animation>().CrossFade(item.nome);
		}
		
		if(gameObject.GetComponentInChildren<Animation>()!=null){
			gameObject.GetComponentInChildren<Animation>().CrossFade(item.nome);
		}
	}
}
