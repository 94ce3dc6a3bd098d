/*
 * When pressed, forwards to LevelManager's EmbarkButtonPressed.
 */
using UnityEngine;

public class EmbarkButton : ButtonParent
{
    public override void ButtonPressed()
    {
		LevelManager.Instance.EmbarkButtonPressed();
    }
}
