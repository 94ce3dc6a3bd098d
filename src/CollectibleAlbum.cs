/*
 * Drives a paged collectible album. The page buttons change currentPairOfPagesNumber and play a
 * page-turn clip, and turningPage blocks further turns until turningPageAnimEnd clears it.
 * goToPage shows the pages and arrows for pair 1 or 2. introAlbum selects the container that
 * matches a collectible and opens on its page, and the later found-effect calls rely on that
 * selection.
 */
using UnityEngine;
using System.Collections.Generic;

public class CollectibleAlbum : MonoBehaviour 
{
	private CollectibleContainer currentCollectible;
	
	public Animator albumAnimator;
	public GameObject page1GO;
	public GameObject page2GO;
	public GameObject page3GO;
	public GameObject nextPageGO;
	public GameObject previousPageGO;
	
	public ParticleSystem foundCollectibleFX;
	
	/// <summary>
	/// Holds 1 or 2 for goToPage; it is kept across disable, so OnEnable reopens on the last pair.
	/// </summary>
	public int currentPairOfPagesNumber = 1;
	public List<CollectibleContainer> collectiblesContainers = new List<CollectibleContainer>();
	
	public bool turningPage = false;
	
	/// <summary>
	/// Matches by reference; returns null after a log when no container holds the asset.
	/// </summary>
	public CollectibleContainer getContainerForThisCollectibleSO(CollectibleSO collectibleSO)
	{
		foreach(CollectibleContainer container in collectiblesContainers)
		{
			if(container.collectible == collectibleSO)
			{
				return container;
			}
		}
		
		Debug.Log("No se encontro un collectibleContainer para este collectibleSO: " + collectibleSO);
		
		return null;
	}

	void OnEnable()
	{
		foundCollectibleFX.Stop();
		
		goToPage(currentPairOfPagesNumber);
	}
	
	public void buttonNextPage() //Hacia delante
    {
		if(turningPage || MenuUIManager.Instance == null)
		{
			return;
		}
		
		currentPairOfPagesNumber++; //Ahora el "current" contiene el nuevo par de paginas
		
        //Activa la animacion porque hay otro par de paginas
        goToPageAnimated(true);
		
		// Both arrows stay hidden after the turn until a goToPage call, such as the one in
		// appearCollectibles, shows one again.
		previousPageGO.SetActive(false);
		nextPageGO.SetActive(false);
    }

    public void buttonPreviousPage() //Hacia atras
    {
		if(turningPage || MenuUIManager.Instance == null)
		{
			return;
		}
		
	    currentPairOfPagesNumber--;
		
        goToPageAnimated(false);
		
		previousPageGO.SetActive(false);
		nextPageGO.SetActive(false);
    }
	
	public void turningPageAnimEnd()
	{
		turningPage = false;
		MenuUIManager.Instance.toogleBlockMenuInput(false);
	}
	
	private void goToPageAnimated(bool nextPairOfPages)
	{
		// turningPageAnimEnd reverses both turningPage and the menu input call.
		MenuUIManager.Instance.toogleBlockMenuInput(true);
		turningPage = true;
		
		if(nextPairOfPages)
		{
			// Layer -1 with time 0 restarts the clip from its start, even if it is already
			// playing.
			albumAnimator.Play("GoNextPages", -1, 0);
		}
		else
		{
			albumAnimator.Play("GoPreviousPage", -1, 0);
		}
	}

	private void goToPage(int collectiblePage)
	{
		// Pair 1 shows pages 1 and 2 with the next arrow; pair 2 shows page 3 with the previous
		// arrow; any other number only logs.
		if(collectiblePage == 1)
		{
			page1GO.SetActive(true);
			page2GO.SetActive(true);
			page3GO.SetActive(false);
			nextPageGO.SetActive(true);
			previousPageGO.SetActive(false);
		}
		else if(collectiblePage == 2)
		{
			page1GO.SetActive(false);
			page2GO.SetActive(false);
			page3GO.SetActive(true);
			nextPageGO.SetActive(false);
			previousPageGO.SetActive(true);
		}
		else
		{
			Debug.Log("No existe el par de paginas con numero " + currentPairOfPagesNumber);
		}
	}

	public void introAlbum(CollectibleSO collectible)
	{
		currentCollectible = getContainerForThisCollectibleSO(collectible);
		
		currentPairOfPagesNumber = currentCollectible.pairOfPagesNumber;
		goToPage(currentPairOfPagesNumber);
		
		GetComponent<Animator>().Play("Intro", -1, 0);
	}

	public void playFoundCollectible()
	{
		if(currentCollectible == null)
		{
			Debug.Log("No hay collectible actual seleccionado");
		}
		else
		{
			currentCollectible.animPlayFoundCollectible();
		}
	}

	public void playExit()
	{
		GetComponent<Animator>().Play("Exit", -1, 0);
	}
	
	public void disappearCollectibles()
	{
		foreach(CollectibleContainer container in collectiblesContainers)
		{
			container.animPlayDisappear();
		}
	}
	
	public void appearCollectibles()
	{		
		goToPage(currentPairOfPagesNumber);
		
		foreach(CollectibleContainer container in collectiblesContainers)
		{
			container.animPlayAppear();
		}
	}
	
	//Triggers
	public void startFoundCollectibleFX()
	{
		// Moves the shared effect onto the selected collectible, so introAlbum must have set
		// currentCollectible first.
		foundCollectibleFX.transform.position = currentCollectible.transform.position;
		
		foundCollectibleFX.Play();
	}
	
	public void stopFoundCollectibleFX()
	{
		foundCollectibleFX.Stop();
	}
}
