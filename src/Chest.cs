/*
 * The level's goal chest. OnEnable picks the gem sprite and orientation from the current level's
 * sea. Activate runs only once: it plays Open, hides the prompt and range, and starts victory
 * music. The other public methods step through the opening: hiding the HUD with a cinematic zoom,
 * raising the gem and dropping the lid in sort order, raising the gem explosion event, then
 * reporting the win.
 */
using UnityEngine;


public class Chest : InteractuableObject {
	[Header("Chest")]
	public SpriteRenderer gemSpriteRenderer;
	public SpriteRenderer tapaSpriteRenderer;
	public ParticleSystem FXPreparaExplosionParticles;
	bool openingAnimPlaying;

	public Sprite gemaSuma;
	public Sprite gemaRestar;
	public Sprite gemaMenorQue;

	/// <summary>
	/// For Sea3, flipGemSprite runs after checkForNegativeScale, so on a mirrored chest the two
	/// flips cancel. A sea not listed keeps the prefab's sprite.
	/// </summary>
	private void OnEnable() {
		checkForNegativeScale();
		_anim = GetComponent<Animator>();
		LevelSO _levelData = GameManager.Instance.currentLevelSO;
		if (_levelData.sea == LevelSO.Sea.Sea1) {
			gemSpriteRenderer.sprite = gemaSuma;
		} else if (_levelData.sea == LevelSO.Sea.Sea2) {
			gemSpriteRenderer.sprite = gemaMenorQue;
		} else if (_levelData.sea == LevelSO.Sea.Sea4) {
			gemSpriteRenderer.sprite = gemaRestar;
		} else if (_levelData.sea == LevelSO.Sea.Sea3) {
			gemSpriteRenderer.sprite = gemaMenorQue;
			flipGemSprite();
		} else if (_levelData.sea == LevelSO.Sea.Sea5) {
			gemSpriteRenderer.sprite = gemaSuma;
			gemSpriteRenderer.transform.Rotate(new Vector3(0, 0, 303));
		}
	}

	private void checkForNegativeScale() {
		if (transform.localScale.x < 0f) {
			flipGemSprite();
		}
	}

	private void flipGemSprite() {
		gemSpriteRenderer.transform.localScale = new Vector3(gemSpriteRenderer.transform.localScale.x * -1, gemSpriteRenderer.transform.localScale.y, gemSpriteRenderer.transform.localScale.z);
	}

	public override void Activate(InteractuableObject activator = null) {
		// openingAnimPlaying is never cleared, so one chest opens at most once.
		if (!openingAnimPlaying) {
			_anim.Play("Open", -1, 0);
			pressablePart.SetActive(false);
			ActivationRange.SetActive(false);
			if (MusicManager.Instance) {
				MusicManager.Instance.PlayMusic("victory", 0f);
			}
			openingAnimPlaying = true;
		}
	}

	public void beginOpenChestAnim() {
		HUDManager.Instance.gameObject.SetActive(false);
		LevelManager.Instance.playerState = LevelManager.PlayerState.CINEMATIC;
		CameraFollow.Instance.changeTarget(gameObject);
		CameraFollow.Instance.GetComponent<ZoomCameraEffect>().zoomInCameraToChest();
	}

	public void openChestAnimEnded() {
		LevelManager.Instance.PlayerWon();
	}

	public void bringGemToFront() {
		gemSpriteRenderer.sortingLayerName = "BeforeGUI";
		// The gem gets one below the particles' order, then the particles drop by two and end one
		// below the gem. Example: particles at 10 give gem 9, then particles 8.
		gemSpriteRenderer.sortingOrder = FXPreparaExplosionParticles.GetComponent<Renderer>().sortingOrder - 1;
		FXPreparaExplosionParticles.GetComponent<Renderer>().sortingOrder -= 2;
	}

	public void sendLidToBack() {
		// Reads the gem's current order, so after bringGemToFront the lid sits one below the gem,
		// 8 in the example above.
		tapaSpriteRenderer.sortingOrder = gemSpriteRenderer.sortingOrder - 1;
	}

	public void explosionExpanding() {
		LevelManager.TriggerGemExplosionEvent();
	}
}
