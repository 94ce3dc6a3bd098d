/*
 * Shows one album collectible. On enable it sets the sprite and checks GameManager's unlocked
 * state, then shows or hides the sprite and its FxCollectible effect and plays the matching idle
 * clip. The album triggers the other clips.
 */
using UnityEngine;

public class CollectibleContainer : MonoBehaviour
{
	public CollectibleSO collectible;
    public int pairOfPagesNumber;
	public SpriteRenderer collectibleSpriteRenderer;
	public Animator collectibleContainerAnimator;
	
	private GameObject collectibleFX;

	[Header("Use for zoom")]
	public SpriteRenderer placardSprite;
	public EasyFontTextMesh collectibleType;
	public EasyFontTextMesh collectibleName;
	
    private void OnEnable()
    {
		if(collectibleFX == null)
		{
			// The effect is found by name under the sprite renderer's parent and cached; a missing
			// child throws here.
			collectibleFX = collectibleSpriteRenderer.transform.parent.Find("FxCollectible").gameObject;
		}
	
		collectibleSpriteRenderer.sprite = collectible.collectibleSprite;
		if(GameManager.Instance.IsCollectibleUnlocked(collectible))
		{
			collectibleSpriteRenderer.enabled = true;
			collectibleFX.SetActive(true);

			animPlayHasCollectible();
		}
		else
		{
			collectibleSpriteRenderer.enabled = false;
			collectibleFX.SetActive(false);

			animPlayNotFoundIdle();
		}
    }

	public void animPlayFoundCollectible()
	{
		// Reveals the sprite at once, even for a collectible that was locked on enable.
		collectibleContainerAnimator.Play("foundCollectible");
		collectibleSpriteRenderer.enabled = true;	
	}

	public void animPlayDisappear()
	{
		// The lookup is repeated here so disappearing works even if OnEnable has not run yet.
		if(collectibleFX == null)
		{
			collectibleFX = collectibleSpriteRenderer.transform.parent.Find("FxCollectible").gameObject;
		}

		collectibleFX.SetActive(false);
		collectibleContainerAnimator.Play("disappearCollectible", -1 , 0);
	}

	public void animPlayAppear()
	{
		collectibleContainerAnimator.Play("appearCollectible", -1 , 0);
	}

	public void animPlayNotFoundIdle()
	{
		collectibleContainerAnimator.Play("doesNotHaveCollectibleIdle", -1 , 0);
	}
	 
	public void animPlayHasCollectible()
	{
		collectibleContainerAnimator.Play("hasCollectibleIdle", -1 , 0);
	}
}
