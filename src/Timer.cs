using UnityEngine;
 
public class Timer : MonoBehaviour {
 
    // Eventos custom
    public delegate void OnTimerEventHandler();
 
    public event OnTimerEventHandler OnTimer;
 
    // segundos totais a serem executados
    public int segundos;
 
    // variáveis de controle
    private float timerInterno;
    private int segundosInterno;
 
    void Update() {
 
        // caso esteja com timer ativo
        if(this.segundos > 0) {
 
            // incrementa timer
            timerInterno += Time.deltaTime;
 
            // Obtém segundos do timer
            segundosInterno = (int)timerInterno;
 
            // verifica se o timer chegou ao maximo para execução
            if(segundosInterno >= this.segundos) {

                timerInterno = 0;
                segundosInterno = 0;
 
                // caso esteja usando evento
                if(this.OnTimer != null) {
                    this.OnTimer();
                }
 
            }
 
        }
 
    }
	
}
