/*
 * On enable, shows a gem's sprite opaque with its FxGema child active if GameManager reports the
 * gem unlocked; otherwise the sprite is fully transparent and the effect is off.
 */
using UnityEngine;
using UnityEngine.UI;

public class GemContainer : MonoBehaviour
{
    public GemSO gem;
	public Image gemUIImage;
	
	private GameObject fxGema;
    void OnEnable()
    {
		if(fxGema == null)
		{
			fxGema = transform.Find("FxGema").gameObject;
		}
	
       gemUIImage.sprite = gem.gemSprite;
       if(GameManager.Instance.IsGemUnlocked(gem))
       {
           fxGema.SetActive(true);
           gemUIImage.color = Color.white;
       }
       else
       {
           gemUIImage.color = new Color(1, 1, 1, 0);
           fxGema.SetActive(false);
       }
    }
}
