/*
 * Builds and runs a stone-throwing minigame. Initialize rebuilds stacks of obstacle prefabs under
 * three parents and lifts the character and the target by the heights of the first and third
 * stacks. It then recalibrates the guide and resets input, guide and stone. While enabled, the
 * manager listens to the projectile's static events: a miss resets for another throw. A hit plays
 * the win feedback, waits three seconds, runs the completion callback, sets the player on land and
 * deactivates this object.
 */
using UnityEngine;
using System.Collections;

public class StoneQTEManager : MonoBehaviour {

	// Singleton access and storage
	private static StoneQTEManager _sStoneQTEManager = null;

	/// <summary>
	/// Holds whichever instance ran Awake last, and is null before any has.
	/// </summary>
	public static StoneQTEManager Instance{
		get{
			return _sStoneQTEManager;
		}
	}

	public bool PlayOnAwake = false;

    public Transform _character;
	public Transform _target;
    public StoneQTEProjectile _stone;
    public StoneQTEGuide _guide;
    public StoneQTEInput _input;

	public GameObject _obstaclePrefab;
	public Transform[] _obstacleParents;
	
	private const float _obstacleFloorHeight = 0.9f;
	
	public Animator _animCharacter;
	public Animator _animCarnivorousPlant;
	public ParticleSystem _fxCarnivouousPlant;

	private Vector3 _characterInitialPosition;
	private Vector3 _targetInitialPosition;

	public QuickTimeEventManager.ActionWhenCompletedDelegate stonesActionWhenCompleted;

	private int playerHeight = 1;
	private int obstacleHeight = 1;
	private int plantHeight = 1;

	private void Awake(){
		_sStoneQTEManager = this;
		
		// Base positions are captured once, so each Initialize offsets from the same origin
		// instead of raising the character again and again.
		_characterInitialPosition = _character.localPosition;
		_targetInitialPosition = _target.localPosition;
	}

    void Start() {
		if(PlayOnAwake){
			Initialize(new int[]{playerHeight, obstacleHeight, plantHeight});
		}
    }

	public void setHeight(int player, int obstacle, int plant){
		playerHeight = player;
		obstacleHeight = obstacle;
		plantHeight = plant;
	}

	/// <summary>
	/// Both obstacleHeights and _obstacleParents need at least three entries: indices 0, 1 and 2.
	/// </summary>
	public void Initialize (int[] obstacleHeights) {

		for (int i = 0; i < 3; i++) {
			
			foreach (Transform obstacle in _obstacleParents[i]) { Destroy(obstacle.gameObject); }
			
			for(int j = 0; j < obstacleHeights[i]; j++){
				
				GameObject _obj = Instantiate(_obstaclePrefab, _obstacleParents[i]);
				SpriteRenderer _sr = _obj.GetComponentInChildren<SpriteRenderer>();
				
				// Adding j to sortingOrder draws each higher block over the one below it.
				_sr.sortingOrder = _sr.sortingOrder + j;
				// Block j sits half a floor into its slot: j = 2 gives y = 2.5 × 0.9 = 2.25.
				_obj.transform.localPosition = new Vector3(0.0f, (j + 0.5f) * _obstacleFloorHeight);
			}
		}
		
		Vector3 _temp = _characterInitialPosition;
		// A height of 2 raises the character by 1.8 units, the top of its stack.
		_temp.y += obstacleHeights[0] * _obstacleFloorHeight;
		_character.localPosition = _temp;
		
		_temp = _targetInitialPosition;
		_temp.y += obstacleHeights[2] * _obstacleFloorHeight;
		_target.localPosition = _temp;
		
		_guide.Calibrate();
		
		
		NewStone();
	}

	public void startQTE(){
		Initialize(new int[] {playerHeight,obstacleHeight, plantHeight});
	}

	private void OnEnable() {
		
        StoneQTEProjectile.OnMiss += NewStone; 
        StoneQTEProjectile.OnHit += Completed;
    }
				
	private void OnDisable() {
		
		StoneQTEProjectile.OnMiss -= NewStone;
		StoneQTEProjectile.OnHit -= Completed;
	}
	
	private void Completed(){
		_animCharacter.ResetTrigger("Reposo");
		_animCharacter.ResetTrigger("PrepararLanzamiento");
		_animCharacter.ResetTrigger("Lanzamiento");
		_animCarnivorousPlant.Play("ComingSleeping");	
		_fxCarnivouousPlant.Play();
		GetComponent<Animator>().Play("QTEWin");
		if (MusicManager.Instance){
			
			MusicManager.Instance.MixMusic("VictoryQTE");
		}
		StartCoroutine(finishQTE());
	}
	
	private IEnumerator finishQTE(){
		// Deactivating the object afterwards also runs OnDisable, which removes the projectile
		// subscriptions.
		yield return new WaitForSeconds(3f);
		if (stonesActionWhenCompleted!=null){
			
			stonesActionWhenCompleted();
		}
        this.GetComponent<Animator>().Play("QTEFeedbackIddle");
        LevelManager.Instance.playerState = LevelManager.PlayerState.ON_LAND;
        this.gameObject.SetActive(false);
    }
			
	private void NewStone() {

        _input.Initialize();
        _guide.Initialize();
        _stone.Initialize();
    }
}
