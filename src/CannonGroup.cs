/*
 * Groups cannons under one activation range. Player entry activates every listed cannon and exit
 * deactivates them; addCannonToGroup creates the list on first use.
 */
using UnityEngine;
using System.Collections.Generic;


public class CannonGroup : InGameObject {
	
	[Header("Cannon group")]
	public List<Cannon> cannonList;
	public Transform activationRangeTransform;

	public void addCannonToGroup(Cannon cannon) {
		if (cannonList == null) {
			cannonList = new List<Cannon>();
			Debug.Log("new list");
		}
		cannonList.Add(cannon);
	}

	public override void OnPlayerEnter() {
		base.OnPlayerEnter();
		activateCannons();
	}
	public override void OnPlayerExit() {
		base.OnPlayerExit();
		deactivateCannons();
	}

	public void deactivateCannons() {
		foreach (Cannon cannon in cannonList) {
			cannon.deactivateCannon();
		}
	}

	public void activateCannons() {
		foreach (Cannon cannon in cannonList) {
			cannon.activateCannon();
		}
	}
}
