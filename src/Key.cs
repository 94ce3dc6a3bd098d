/*
 * A key pickup that reacts only to the first entry. It pauses the game and waits a second, then
 * hides its sprite. It registers the key with LevelManager and flies an empty HUD key slot from
 * the key's position to that slot at 10 units per second. Afterwards the state returns to ON_LAND
 * and the objective arrow is pointed at a door.
 */
using UnityEngine;
using System.Collections;

public class Key : InGameObject {
	[Header("Key")]
	public Door.KeysType keyType = Door.KeysType.Square;
	public SpriteRenderer keySpriteRenderer;
	private bool alreadyPick = false;

	public Sprite roundKeySprite;
	public Sprite squareKeySprite;
	public Sprite triangleKeySprite;

	/// <summary>
	/// Picks the sprite from the key type; any other type keeps the prefab's sprite.
	/// </summary>
	private void OnEnable() {
		if (keyType == Door.KeysType.Round) {
			keySpriteRenderer.sprite = roundKeySprite;
		}else if (keyType == Door.KeysType.Square) {
			keySpriteRenderer.sprite = squareKeySprite;
		} else if (keyType == Door.KeysType.Triangle) {
			keySpriteRenderer.sprite = triangleKeySprite;
		}
	}

	public override void OnPlayerEnter() {
		if (!alreadyPick) {
			alreadyPick = true;
			base.OnPlayerEnter();
			MusicManager.PlayEffect("key");
			StartCoroutine(moveKeyToUI());
		}
	}

	private IEnumerator moveKeyToUI() {
		LevelManager.Instance.playerState = LevelManager.PlayerState.PAUSE;
		// WaitForSeconds uses scaled time, so the PAUSE state set above does not hold this wait
		// back.
		yield return new WaitForSeconds(1f);
		keySpriteRenderer.enabled = false;
		Transform keyIndicatorTransform = HUDManager.Instance.getEmptyKeySpriteRenderer().transform;
		Vector2 target = keyIndicatorTransform.position;
		keyIndicatorTransform.position = gameObject.transform.position; //therefore it should be issued at this position.
		LevelManager.Instance.pickupKey(keyType);
		//smoothly transform position
		while (Vector2.Distance(keyIndicatorTransform.position, target) >= 0.5f) {
			float step = 10f * Time.deltaTime; 
			keyIndicatorTransform.position = Vector3.MoveTowards(keyIndicatorTransform.position, target, step);
			yield return null;
		}
		// The state is always set to ON_LAND, whatever it was before the pickup.
		LevelManager.Instance.playerState = LevelManager.PlayerState.ON_LAND;
		ObjectiveArrowManager.Instance.pointToDoorIfAble();
	}

	// is called from animation event
	public void destroyKey() {
		if (PlayerMovement.Instance.ObjectsEntered.Contains(this)) {
			PlayerMovement.Instance.ObjectsEntered.Remove(this);
		}
		Destroy(gameObject);
	}
}
