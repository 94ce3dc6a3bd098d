/*
 * When pressed, passes its own CollectibleContainer to openCollectibleZoom.
 */
using UnityEngine;

public class CollectibleButton : ButtonParent
{
	public override void ButtonPressed()
    {
		MenuUIManager.Instance.openCollectibleZoom(GetComponent<CollectibleContainer>());
    }
}
