/*
 * A mine armed on player entry. After timeToExplode seconds it triggers its explosion animation
 * and hurts the player only if they are still inside. ExplosionEnded removes it from the player's
 * list and destroys it.
 */
using UnityEngine;


public class Mine : InGameObject {

	[Header("Mine")]
	public int amountOfDamage = 1;
	public float timeToExplode = 2f;

	public override void OnPlayerEnter() {
		base.OnPlayerEnter();
		ActivateMine();
	}

	private void ActivateMine() {
		Invoke("Explode", timeToExplode);
	}

	private void Explode() {
		GetComponent<Animator>().SetTrigger("Explode");
		if (PlayerMovement.Instance.ObjectsEntered.Contains(this)) {
			MusicManager.PlayEffect("pain");
			PlayerMovement.Instance.GetComponent<PlayerCombat>().PlayerTakesDamage(amountOfDamage, false);
		}
	}

	public void ExplosionEnded() {
		PlayerMovement.Instance.ObjectsEntered.Remove(this);
		Destroy(gameObject);
	}
}
