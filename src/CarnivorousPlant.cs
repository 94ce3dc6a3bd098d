/*
 * A plant that bites the player on entry, unless the player is on land. It picks an attack
 * direction, triggers the animation, plays the plant sound and deals damage at once, with the pain
 * sound delayed by 0.4 s. Activate puts it to sleep and disables its range, so it stops reacting.
 */
using UnityEngine;


public class CarnivorousPlant : InteractuableObject {

	[Header("Carnivorous plant")]
	public Transform basePosition;
	public int amountOfDamage = 1;
	private float plantPosCenterOffset = 0.45f;
	public GameObject zzzGO;

	Animator _animator;
	Vector3 scaleVector;

	private void Awake() {
		_animator = GetComponent<Animator>();
	}

	/// <summary>
	/// A child multiplies its scale by the parent's, so negating the zzz x scale cancels the
	/// plant's mirroring for it.
	/// </summary>
	private void OnEnable() {
		if (transform.localScale.x < 0) {
			scaleVector.x = zzzGO.transform.localScale.x * -1f;
			scaleVector.y = zzzGO.transform.localScale.y;
			scaleVector.z = zzzGO.transform.localScale.z;
			zzzGO.transform.localScale = scaleVector;
		}
	}

	public override void Activate(InteractuableObject activator = null) {
		GetComponent<Animator>().Play("Sleeping");
		ActivationRange.SetActive(false);
	}

	public override void OnPlayerEnter() {
		if (LevelManager.Instance.playerState == LevelManager.PlayerState.ON_LAND) return;

		_animator.SetInteger("PlayerDirection", detectPlayerDirection());
		IsActive = true;
		_animator.SetTrigger("PlayerEntered");
		MusicManager.PlayEffect("plant");
		// Invoke looks the method up by its string name, so renaming PlayHitPlayer stops the
		// delayed sound.
		Invoke("PlayHitPlayer", 0.4f);
		PlayerMovement.Instance.GetComponent<PlayerCombat>().PlayerTakesDamageOnBoat(amountOfDamage);
	}

	/// <summary>
	/// Returns 1 if the player is above the base lowered by 0.45, else 2 if the player is to its
	/// right, else 0. On a mirrored plant 0 and 2 swap. Example: base (0,0), player (1,-1):
	/// 0-0.45+1 = 0.55 is not &lt; 0, and 0-1 &lt; 0, so 2, or 0 when mirrored.
	/// </summary>
	private int detectPlayerDirection() {
		Vector3 playerPos = PlayerMovement.Instance.transform.position;
		Vector3 basePos = basePosition.position;
		int direction = 0;
		if (basePos.y - plantPosCenterOffset - playerPos.y < 0) {
			direction = 1;
		} else if (basePos.x - playerPos.x < 0) {
			direction = 2;
		} else {
			direction = 0;
		}

		if (transform.localScale.x < 0) {
			if (direction == 0) {
				direction = 2;
			} else if (direction == 2) {
				direction = 0;
			}
		}

		return direction;
	}

	// the method is called to play the sound at the start of the particle animation frame where the plant hits
	public void PlayHitPlayer() {
		MusicManager.PlayEffect("pain");
	}
}
