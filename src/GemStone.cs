/*
 * Checks whether every listed gem is unlocked and plays the stone's conversion. convertStoneToFull
 * starts the clip and effect, and animShakingEnded tints the gems green and sets isStoneFull so
 * that OnEnable reapplies the tint.
 */
using UnityEngine;
using System.Collections.Generic;

public class GemStone : MonoBehaviour
{
	public List<GemContainer> gemContainerList;
	
	public GameObject stoneFX;
	
	private bool isStoneFull = false;
	
	// Use this for initialization
	void Start ()
	{
	
	}
	
	void OnEnable()
	{
		stoneFX.SetActive(false);
		if(isStoneFull)
		{
			foreach(GemContainer gemContainer in gemContainerList)
			{
				gemContainer.gemUIImage.color = Color.green;
			}
		}
	}
	
	public void convertStoneToFull()
	{
		GetComponent<Animator>().Play("ConvertToFull", -1, 0);
		
		stoneFX.SetActive(true);
	}
	
	public void animShakingEnded()
	{
		foreach(GemContainer gemContainer in gemContainerList)
		{
			gemContainer.gemUIImage.color = Color.green;
		}
		
		isStoneFull = true;
		stoneFX.SetActive(false);
	}
	
	/// <summary>
	/// An empty list counts as full; one locked gem returns false.
	/// </summary>
	public bool checkIsStoneIsFull()
	{
		foreach(GemContainer gemContainer in gemContainerList)
		{
			if(!GameManager.Instance.IsGemUnlocked(gemContainer.gem))
			{
				return false;
			}
		}
		
		return true;
	}
}
