using UnityEngine;
using UnityEngine.UI;

public class CloseQTEButton : ButtonParent {

	//Con esta variable se podra o no podra apagar el QTE y si no se puede, con mensajes se indica por qué no se puede
	public bool isPressable = true;

	//Función que cierra el QTE
	public override void ButtonPressed(){
		if(isPressable){
			QuickTimeEventManager.Instance.deactivateQTE();
		}else{
			Debug.Log("No se puede cerrar ahora el QTE");
		}
	}
}
