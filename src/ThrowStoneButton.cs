/*
 * Forwards a button press to the stone event's throw handler.
 */
using UnityEngine;

public class ThrowStoneButton : ButtonParent {

	public ThrowStonesEvent stoneEvent;

	public override void ButtonPressed(){
		stoneEvent.throwButtonPressed();
	}
}
