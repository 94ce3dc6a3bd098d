using UnityEngine;
using UnityEngine.SceneManagement;
/// <summary>
/// Tratará los clicks que ocurren en la escena album de coleccionables
/// Buscará en que componente ha ocurrido el click y ejecutara lo que
/// corresponda al objeto clickado
/// </summary>
public class CollectibleAlbumInput : MonoBehaviour {

	/// <summary>
	/// Only colliders on these layers count as buttons.
	/// </summary>
	public LayerMask mascaraBotones;
	
	/// <summary>
	/// Input is handled only in the scene named Menu, and this is checked again on every enable.
	/// </summary>
	private void OnEnable()
	{
		if( !AlbumScript )
		{
			AlbumScript = GetComponent<CollectibleAlbum>();
		}
		
		if( SceneManager.GetActiveScene().name == "Menu" )
		{
			inMenu = true;
		}
		else
		{
			inMenu = false;
		}
	}
	
	void Update () 
	{
		// Taps are ignored while a page is turning.
		if( !inMenu || AlbumScript.turningPage)
		{
			return;
		}
		
		//Aqui no entrara mientras la pantalla no este cerrada
		if(MenuUIManager.Instance.zoomScreenGO.activeSelf) {
			return;
		}

		//raycast
		_dedoActual = -1;
		for (int i = 0; i < Input.touches.Length; i++) //Para poder diferenciar entre los diferentes toques si hay varios, tiene que hacer el recorrido
		{
			Touch touch = Input.touches[i];
			// Every touch that begins this frame is tested, so two fingers can press two buttons.
			if(touch.phase == TouchPhase.Began)
			{
				// The mouse press that a touch may also raise is then skipped.
				_dedoActual = touch.fingerId;
				//Obtener la posicion del toque
				Vector3 tPosition = touch.position;
				// Depth along the camera's view, used to turn the screen point into a world point.
				tPosition.z = zOffset;
				Vector3 worldPos = Camera.main.ScreenToWorldPoint(tPosition);
				
				//Lanzar raycast para ver si he pulsado un boton
				Collider2D colliderBoton = Physics2D.OverlapPoint(worldPos, mascaraBotones);
				if(colliderBoton)
				{
					BotonPulsado(colliderBoton);
				}
			} 
		} 

		//Pulsar con el click imitando un touch con el raton
		if (Input.GetMouseButtonDown(0) && _dedoActual < 0)
		{
			//Obtener la posicion del raton
			Vector3 tPosition = Input.mousePosition;
			tPosition.z = zOffset;
			Vector3 worldPos = Camera.main.ScreenToWorldPoint(tPosition);
			
			//Lanzar raycast para ver si he pulsado un boton
			Collider2D colliderBoton = Physics2D.OverlapPoint(worldPos, mascaraBotones);
			if(colliderBoton)
			{
				BotonPulsado(colliderBoton);
			}
		}
	}

	/// <summary>
	/// Colliders without a CollectibleButton are ignored.
	/// </summary>
	public void BotonPulsado(Collider2D colliderBoton)
	{
		if(colliderBoton.GetComponent<CollectibleButton>() != null)
        {
            colliderBoton.GetComponent<CollectibleButton>().ButtonPressed();
        }
	}

	private int _dedoActual = -1;

	float zOffset = 6.8f; //15 - camara al jugador (3) - camara a (0,0) (5.2) = 6.8
	
	bool inMenu;
	CollectibleAlbum AlbumScript;
}
