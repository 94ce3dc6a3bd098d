/*
 * Drives a single-press stone throw. A press made while no throw is running plays the hand
 * animation and picks a hit, too-short or too-far stone animation from where the power bar sits
 * against the success zone. Enabling resets both animators to idle. The stone's animation-end
 * callbacks then call retryQTE or completedQTE.
 */
using UnityEngine;
using System.Collections;

public class ThrowStonesEvent : MonoBehaviour {
	private bool isQTWCompleted;
	public QuickTimeEventManager.ActionWhenCompletedDelegate stonesActionWhenCompleted;
	
	[Header("PowerBar")]
	public GameObject barFillTop;
	
	private Camera _mainCamera;
	
	public LayerMask mascaraBotones;
	
	public ThrowStoneSuccesRange successRangeScript;
	[Header("Player")]
	public Animator playerAnim;
	
	[Header("Stone")]
	public Animator stoneAnim;
	
	private Vector3 inputPos; 
	
	public bool isThrowing;
	
	// Use this for initialization
	void Start () {
		_mainCamera = Camera.main;
	}
	
	void OnEnable () {
		retryQTE();
	}
	
	public void throwButtonPressed(){
		if(isThrowing)
			return;

		// The flag blocks repeated presses and freezes ThrowStoneBar until retryQTE clears it.
		isThrowing = true;

		playerAnim.Play("MoveHand", -1, 0f);
		
		if(successRangeScript.insideRange){
			stoneAnim.Play("StoneHit", -1, 0f);
		}
		else if(successRangeScript.throwWasTooShort()){
			
			stoneAnim.Play("StoneTooShort", -1, 0f);
		}
		else{
			stoneAnim.Play("StoneTooFar", -1, 0f);
		}
	}
	
	public void completedQTE(){
		StartCoroutine(OnQTECompleted());
	}

	public void retryQTE(){
        isThrowing = false;
        stoneAnim.Play("IdleStone", -1, 0f);
        playerAnim.Play("IdlePlayer", -1, 0f);

    }


	
	IEnumerator OnQTECompleted(){
		
		isQTWCompleted = true;
		// stonesActionWhenCompleted must be assigned; it is invoked one second after completion,
		// right after this object is deactivated.
		yield return new WaitForSeconds(1f);
		LevelManager.Instance.playerState = LevelManager.PlayerState.ON_LAND;
		this.gameObject.SetActive(false);
		stonesActionWhenCompleted();
	}
}
