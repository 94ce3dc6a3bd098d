/*
 * A dock for boarding the boat. In Start, a dock flagged isBoatOnThisDock places the boat at
 * boatOnDestroyedPos, turns it to onDestroyFacing and registers itself as the boat's dock; a
 * second flagged dock only logs. On entry from land it becomes the boat's dock and shows its
 * prompt, or makes the boat pressable if the boat is here. Activate hands embarking to
 * LevelManager.
 */
using UnityEngine;


public class Dock : InteractuableObject {
	[Header("Dock")]
	public bool isBoatOnThisDock;
	public Tile dockTile;
	public Transform boatOnDestroyedPos;
	public InputManager.DireccionesPad onDestroyFacing = InputManager.DireccionesPad.N;

	public override void Start() {
		base.Start();
		if (isBoatOnThisDock) {
			// Only the first flagged dock whose Start runs claims the boat; the order of Start
			// calls between docks is not fixed.
			if (Boat.Instance.dockReference == null) {
				Boat.Instance.dockReference = this;
				Boat.Instance.transform.position = boatOnDestroyedPos.position;
				Boat.Instance.MakeBoatFaceDirection(onDestroyFacing);
			} else {
				Debug.Log("Hay más de un muelle marcado como que tiene un barco. Mirar muelles: "+gameObject.name+" y "+Boat.Instance.dockReference.name);
			}
		}
	}

	public override void OnPlayerEnter() {
		IsActive = true;
		if (LevelManager.Instance.playerState == LevelManager.PlayerState.ON_LAND) {
			Boat.Instance.dockReference = this;
		}
		if (isBoatOnThisDock) {
			Boat.Instance.makeBoatPressable();
		} else {
			if (LevelManager.Instance.playerState == LevelManager.PlayerState.ON_LAND) {
				pressablePart.SetActive(true);
				HighlightWhenPressable();
			} else {
				// On the water, a non-boat dock only fades in its help bubble instead of offering
				// the embark prompt.
				if (bubbleImageType != BubbleImageType.None) HelpBubbleManager.Instance.fadeInBubble(bubbleImageType);
			}
		}
	}

	public override void OnPlayerExit() {
		if (bubbleImageType != BubbleImageType.None) HelpBubbleManager.Instance.fadeOutBubble();
		IsActive = false;
		pressablePart.SetActive(false);
		Boat.Instance.stopBoatPressable();
		NormalStateWhenNotPressable();
	}

	public void boatPressed() {
		pressablePart.SetActive(true);
		HighlightWhenPressable();
	}

	public void OnEnable() {
		// Copies this dock's floor onto its tile every time it is enabled.
		dockTile.floor = floor;
	}
	public override void Activate(InteractuableObject activator = null) {
		pressablePart.SetActive(false);
		NormalStateWhenNotPressable();
		LevelManager.Instance.EmbarkButtonPressed();
	}

}
