/*
 * Drives the player's boat as a scene-wide singleton. While the boat state is CONDUCIENDO, each
 * Update reads the pad and eases a float heading for the animator. It then steers around obstacles
 * found at the collidersPositions probe points, pushes away from nearby land and moves the boat
 * with an accelerated velocity. The same probe points detect when the boat enters or leaves an
 * InGameObject and notify that object. PILOTO_AUTO only turns the heading toward a direction set
 * through MakeBoatFaceDirection or MakeBoatFaceOppositeDirection; coroutines handle the damage
 * tint and pulse, the highlight pulse and pushing the boat clear of the dock, while boatPlayDeath
 * and boatDestroyed handle death and respawn at the dock.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq; //para usar to list
using UnityEngine;
using UnityEngine.SceneManagement;

public class Boat : InteractuableObject
{
    /// <summary>
    /// Set in Awake and cleared in OnDestroy, so it is null before the boat wakes and after it is
    /// destroyed; if several boats exist, the last one to run Awake wins.
    /// </summary>
    public static Boat Instance { get { return s_boat; } }

    static Boat s_boat = null;

    [Header("Boat")]
    public Dock dockReference;

    [HideInInspector]
    public InGameObject ObjectEntered;



    public LevelManager.BoatState boatState;

    /// <summary>
    /// Its x scale sign is flipped by changeJugadorPosXScale to mirror the rider with the boat's
    /// heading.
    /// </summary>
    public Transform playerPosOnBoat;
    /// <summary>
    /// The bow and side wake effects play while the boat is moving; fxOleaje plays instead while it
    /// is idle.
    /// </summary>
    public ParticleSystem fxBoatDelante     = null;
    public ParticleSystem fxBoatBorde     = null;
    public ParticleSystem fxOleaje     = null;

    public GameObject cameraPointOnBoat;

    [HideInInspector]
    public bool boatIsTurning = false;

    //Para el palpito
    [Header("Daño palpito")]
    private bool palpitandoDano = false;
    public float scaleSpeedDano = 1.1F;
    public float scaleMultiplierDano = 1.1F;
    private Vector2 initialScaleDano;
    private Vector2 targetScaleDano;
    public ParticleSystem damageParticles1;
    public ParticleSystem damageParticles2;
    public ParticleSystem deadParticles;
    private SpriteRenderer[] spriteRenderers;

    /// <summary>
    /// Makes each diagonal entry of _directions unit length before its vertical part is squashed by
    /// aspectRatio.
    /// </summary>
    private const float SQRT_OF_ONE_HALF = 0.70710677f;

    [Header("Collisions")]
    public int piso;
    /// <summary>
    /// Step vectors indexed by pad direction: 0 is rest, then eight headings going clockwise from
    /// up; vertical parts are multiplied by aspectRatio so motion follows the tile proportions.
    /// </summary>
    private Vector3[] _directions;
    public LayerMask obstacleMask;
    private float _timeToNextTurn;

    private Animator _animator;
    /// <summary>
    /// Probe points whose GameObject names (FrontRight, BackLeft, Center and so on) choose how each
    /// is used, so renaming one in the scene changes obstacle and object detection.
    /// </summary>
    public List<Transform> collidersPositions;
    public LayerMask objectMask;
    public PolygonCollider2D boatCollider;

    private SpriteRenderer[] _spriteRenderers;
    private const float MARGIN_TO_EDGES = 0.5f;
    private bool detectedLand = false;
    /// <summary>
    /// Scratch result shared by DetectObstacle and CalculateRejectDirection, overwritten by each
    /// query.
    /// </summary>
    private Collider2D[] _collidersAdvanceFloor;
    private InputManager _inputManager;
    private PlayerMovement _playerMovementScript;

    /// <summary>
    /// Unit vector pointing away from nearby obstacles, or zero when there are none; rebuilt by
    /// CalculateRejectDirection and read by Update and the dock separation coroutine.
    /// </summary>
    private Vector3 _rejectDirection = Vector3.zero;



    [Header("Daño y muerte")]
    public float damageTime = 0.3F;
    

    [Header("Objetos")]
    public List<InGameObject> ObjectsEntered = new List<InGameObject>();

    /// <summary>
    /// Reassigned for each probe in ProcessObject and holds that probe's point overlaps.
    /// </summary>
    List<Collider2D> _collidersObjectsEntered = new List<Collider2D>();

    /// <summary>
    /// Per-probe collider lists, rebuilt on every ProcessObject call; an object counts as still
    /// entered while any of these lists holds its ActivationRange collider.
    /// </summary>
    List<Collider2D> _collidersFrontRightObjectsEntered = new List<Collider2D>();
    List<Collider2D> _collidersFrontLeftObjectsEntered = new List<Collider2D>();
    List<Collider2D> _collidersBackLeftObjectsEntered = new List<Collider2D>();
    List<Collider2D> _collidersBackRightObjectsEntered = new List<Collider2D>();
    List<Collider2D> _collidersCenterObjectsEntered = new List<Collider2D>();
    List<Collider2D> _collidersStarboardObjectsEntered = new List<Collider2D>();
    List<Collider2D> _collidersPortObjectsEntered = new List<Collider2D>();
    List<Collider2D> _collidersFrontCenterObjectsEntered = new List<Collider2D>();
    List<Collider2D> _collidersCenterFrontObjectsEntered = new List<Collider2D>();
    List<Collider2D> _collidersCenterBackObjectsEntered = new List<Collider2D>();



    /// <summary>
    /// Integer pad direction, with 0 meaning rest; it indexes _directions and is the autopilot
    /// turning target.
    /// </summary>
    int _currentDirection = 2;
    /// <summary>
    /// Continuous heading sent to the animator, kept roughly between 0.125 and 8.125 so it can wrap
    /// past 8 back to the low end.
    /// </summary>
    float _animDirection = 2;
    /// <summary>
    /// Ratio of the tile diagonals, used to squash vertical motion to the isometric grid.
    /// </summary>
    float aspectRatio = Geometry.TileVerticalDiagonal / Geometry.TileHorizontalDiagonal;

    [Header("Movement")]
    [Tooltip("Velocidad a la que va en la dirección actual")] public float boatSpeed = 1;
    /// <summary>
    /// How fast, in units per second squared, the velocity may change toward its target.
    /// </summary>
    public float boatAcceleration = 5;
    /// <summary>
    /// How fast, in heading units per second, _animDirection may turn.
    /// </summary>
    [Tooltip("Velocidad para girar en otra dirección")] public float _turningSpeed = 5;
    Vector3 _stepDirection = Vector3.zero;
    Vector3 _advanceVector = Vector3.zero;
    Vector3 _currentVelocityVector = Vector3.zero;



    void Awake()
    {
        s_boat = this;
        _animator = GetComponent<Animator>();
    }

    void OnEnable()
    {
        // Caches every child sprite renderer, inactive ones included, only once; boatDamage tints
        // these.
        if (spriteRenderers == null || spriteRenderers.Length == 0)
        {
            spriteRenderers = GetComponentsInChildren<SpriteRenderer>(true);
        }
    }

    void OnDestroy()
    {
        s_boat = null;
    }

    void Start()
    {
        // Inherited pulse state: the pulse scales the pivot's transform between its starting scale
        // and that scale times scaleMultiplier.
        objectTransform = pivote.transform;
        initialScale = objectTransform.localScale;
        targetScale.x = objectTransform.localScale.x * scaleMultiplier;
        targetScale.y = objectTransform.localScale.y * scaleMultiplier;

        _directions = new Vector3[]
        {
            Vector3.zero,
            Vector3.up * aspectRatio,
            Vector3.up * SQRT_OF_ONE_HALF * aspectRatio + Vector3.right * SQRT_OF_ONE_HALF  ,
            Vector3.right,
            Vector3.right * SQRT_OF_ONE_HALF + Vector3.down * SQRT_OF_ONE_HALF * aspectRatio  ,
            Vector3.down * aspectRatio,
            Vector3.down * SQRT_OF_ONE_HALF * aspectRatio + Vector3.left * SQRT_OF_ONE_HALF  ,
            Vector3.left ,
            Vector3.left * SQRT_OF_ONE_HALF + Vector3.up * SQRT_OF_ONE_HALF * aspectRatio
        };
        _inputManager = InputManager.Instance;

        // The boat starts idle, with only the swell effect running.
        stopedBoatWaterParticles();
    }

    void Update()
    {
        // Paused and cinematic states freeze all boat logic, including turning and object
        // detection.
        if (LevelManager.Instance.playerState == LevelManager.PlayerState.PAUSE)
        {
            return;
        }
        if (LevelManager.Instance.playerState == LevelManager.PlayerState.CINEMATIC)
        {
            return;
        }

        if (boatState == LevelManager.BoatState.CONDUCIENDO)
        {
            //mover el barco
            _currentDirection = (int)_inputManager.DireccionPad;
            // The pad vector is normalized, then its y is squashed by aspectRatio to match the
            // scale of _directions.
            Vector2 newStepDirection = _inputManager.InfoPad.normalized;
            newStepDirection.y *= aspectRatio;

            // At rest the step is zero and the heading stays where it was.
            if (_currentDirection == (int)InputManager.DireccionesPad.REPOSO)
            {
                newStepDirection = _directions[0];
            }
            else
            {
                // Snaps the target heading to half steps: an AnimDirection of 2.3 gives
                // RoundToInt(4.6) = 5, so 2.5.
                float newDirection = Mathf.RoundToInt(_inputManager.AnimDirection * 2) / 2.0f;

                // Moves the target to the nearer side of the ring of 8: with _animDirection 7.5
                // and a target of 1, the gap of 6.5 exceeds 4, so the target becomes 9 and the
                // boat turns through 8 instead of back through 4.
                if (newDirection - _animDirection > 4)
                {
                    newDirection -= 8;
                }
                else if (_animDirection - newDirection > 4)
                {
                    newDirection += 8;
                }
                // Turns at most _turningSpeed * deltaTime per frame and then wraps again, so a
                // heading of 9 passing 8.125 becomes 1.125.
                _animDirection = Mathf.MoveTowards(_animDirection, newDirection, _turningSpeed * Time.deltaTime);
                if (_animDirection > 8.125F)
                {
                    _animDirection -= 8;
                }
                else if (_animDirection < 0.125)
                {
                    _animDirection += 8;
                }
            }

            //Empieza el barco a ir en otra direccion y después termina por corregir la dirección 
            _stepDirection = newStepDirection;

            // If the next frame's step would hit an obstacle, tries the next heading (wrapping
            // from NO to N), then the previous one (N or lower goes to NO), and stops only if all
            // three are blocked.
            if (DetectObstacle())
            {
                //si choca, ir a la diagonal a la que va ese obstáculo (que no colisione otra vez)
                if (_currentDirection == (int)InputManager.DireccionesPad.NO)
                {
                    _stepDirection = _directions[(int)InputManager.DireccionesPad.N];
                }
                else
                {
                    _stepDirection = _directions[_currentDirection + 1];
                }
                if (DetectObstacle())
                {
                    if (_currentDirection <= (int)InputManager.DireccionesPad.N)
                    {
                        _stepDirection = _directions[(int)InputManager.DireccionesPad.NO];
                    }
                    else
                    {
                        _stepDirection = _directions[_currentDirection - 1];
                    }
                    if (DetectObstacle())
                    {
                        //si todavía choca, dejar de avanzar
                        _stepDirection = _directions[(int)InputManager.DireccionesPad.REPOSO];
                    }
                }
            }

            // Runs even when nothing blocks the step, so the boat is always pushed away from land
            // within 1.75 units of a probe. The velocity then eases toward (step + reject / 2) *
            // boatSpeed, changing by at most boatAcceleration * deltaTime per frame, so the push
            // weighs half as much as a unit step.
            CalculateRejectDirection();

            //llegar a la velocidad a la que debería ir
            _currentVelocityVector = Vector3.MoveTowards(_currentVelocityVector, (_stepDirection + _rejectDirection / 2) * boatSpeed,  boatAcceleration * Time.deltaTime);

            //Mover personaje
            transform.position += _currentVelocityVector * Time.deltaTime;


            // Entry and exit of objects are checked after the move, from the new probe positions.
            ProcessObject();
            

            //Animaciones
            if (_currentDirection != (int)InputManager.DireccionesPad.REPOSO)
            {
                // The animator heading is snapped to quarter steps, so 2.3 becomes Round(9.2) / 4
                // = 2.25. The player is then turned using that value cast to a pad direction,
                // which truncates 2.25 to 2.
                _animator.SetFloat("Direccion", (Mathf.Round(_animDirection * 4) / 4));
                //Definir orientación de personaje
                if (!_playerMovementScript)
                {
                    // The player component is found by tag on first use and cached for later
                    // frames.
                    _playerMovementScript = GameObject.FindGameObjectWithTag(TagManager.TagPlayer).GetComponent<PlayerMovement>();
                }
                _playerMovementScript.MakePlayerFaceDirection((InputManager.DireccionesPad)_animator.GetFloat("Direccion"));


                movingBoatWaterParticles();
            }
            else
            {
                stopedBoatWaterParticles();
            }

            // Mirrors the rider's anchor to the current animator heading on every driving frame.
            changeJugadorPosXScale();
        }
        else if (boatState == LevelManager.BoatState.PILOTO_AUTO)
        {
            //gira a una orientación objetivo

            float newDirection = _currentDirection;
            // Uses the same wrapping and turning as driving, but toward the integer direction set
            // by the MakeBoatFace methods; the boat's position is not changed in this branch.
            if (newDirection - _animDirection > 4)
            {
                newDirection -= 8;
            }
            else if (_animDirection - newDirection > 4)
            {
                newDirection += 8;
            }
            _animDirection = Mathf.MoveTowards(_animDirection, newDirection, _turningSpeed * Time.deltaTime);
            if (_animDirection > 8.125F)
            {
                _animDirection -= 8;
            }
            else if (_animDirection < 0.125)
            {
                _animDirection += 8;
            }

            if (_currentDirection != (int)InputManager.DireccionesPad.REPOSO)
            {
                _animator.SetFloat("Direccion", (Mathf.Round(_animDirection * 4) / 4));
                //Definir orientación de personaje
                if (!_playerMovementScript)
                {
                    _playerMovementScript = GameObject.FindGameObjectWithTag(TagManager.TagPlayer).GetComponent<PlayerMovement>();
                }
                // In autopilot the player is turned with the boat only while the level reports
                // ON_SEA.
                if (LevelManager.Instance.playerState == LevelManager.PlayerState.ON_SEA)
                {
                    _playerMovementScript.MakePlayerFaceDirection((InputManager.DireccionesPad)_animator.GetFloat("Direccion"));
                }
            }

            if (_currentDirection != (int)InputManager.DireccionesPad.REPOSO)
            {
                movingBoatWaterParticles();
            }
            else
            {
                stopedBoatWaterParticles();
            }

            changeJugadorPosXScale();
        }else if (boatState == LevelManager.BoatState.BOAT_DESTOYED){
             _playerMovementScript.MakePlayerFaceDirection((InputManager.DireccionesPad)_animator.GetFloat("Direccion"));
        }
    }

    /// <summary>
    /// Idle effects: the swell is on and the bow and side wakes are off; each system is touched
    /// only when its emitting state differs from the wanted one.
    /// </summary>
    public void stopedBoatWaterParticles()
    {
        if (!fxOleaje.isEmitting)
	    {
            fxOleaje.Play();
	    }
        if (fxBoatDelante.isEmitting)
	    {
            fxBoatDelante.Stop();
	    }
        if (fxBoatBorde.isEmitting)
	    {
            fxBoatBorde.Stop();
	    }
    }

    /// <summary>
    /// Moving effects, the inverse of stopedBoatWaterParticles.
    /// </summary>
    public void movingBoatWaterParticles()
    {
        if(!fxBoatDelante.isEmitting)
	    {
            fxBoatDelante.Play();
	    }
        if(!fxBoatBorde.isEmitting)
	    {
            fxBoatBorde.Play();
	    }
        if (fxOleaje.isEmitting)
        {
            fxOleaje.Stop();
        }
        
    }

    /// <summary>
    /// The x scale is positive for animator headings strictly between 1 and 5 and negative
    /// otherwise: 3 gives positive, while 6 or exactly 5 gives negative. Only the sign changes, so
    /// the magnitude set in the scene is kept.
    /// </summary>
    void changeJugadorPosXScale()
    {
        float currentAnimDirection = _animator.GetFloat("Direccion");
        if (currentAnimDirection > 1 && currentAnimDirection < 5)
        {
            //positive
            if (playerPosOnBoat.localScale.x < 0)
            {
                //cambiar negativo a positivo
                Vector3 currentScale = playerPosOnBoat.localScale;
                currentScale.x *= -1;
                playerPosOnBoat.localScale = currentScale;
            }
        }
        else
        {
            //negative
            if (playerPosOnBoat.localScale.x > 0)
            {
                //cambiar positivo a negativo
                Vector3 currentScale = playerPosOnBoat.localScale;
                currentScale.x *= -1;
                playerPosOnBoat.localScale = currentScale;
            }
        }
    }

    /// <summary>
    /// Returns true at the first probe that, shifted by one frame of the current step, has any
    /// obstacleMask collider within 0.5 units; probes named BackRight and BackLeft are skipped. The
    /// tested offset is also stored in _advanceVector, and a zero step tests the probes where they
    /// stand.
    /// </summary>
    bool DetectObstacle()
    {
        _advanceVector = _stepDirection * boatSpeed * Time.deltaTime;

        foreach (Transform collidersPosition in collidersPositions)
        {
            if (collidersPosition.name != "BackRight" && collidersPosition.name != "BackLeft")
            {
                _collidersAdvanceFloor = Physics2D.OverlapCircleAll(collidersPosition.position + _advanceVector, 0.5f, obstacleMask);
                if (_collidersAdvanceFloor.Length > 0)
                {
                    return true;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// For every probe, adds a unit vector from each obstacle collider within 1.75 units toward the
    /// boat's centre; a collider near several probes counts once per probe. The sum is flattened to
    /// 2D and normalized (a zero sum stays zero), and the method reports whether any obstacle was
    /// found.
    /// </summary>
    bool CalculateRejectDirection()
    {
        _rejectDirection = Vector3.zero;
        bool foundLand = false;
        foreach (Transform collidersPosition in collidersPositions)
        {
            _collidersAdvanceFloor =Physics2D.OverlapCircleAll(collidersPosition.position, 1.75f, obstacleMask);
            if (_collidersAdvanceFloor.Length > 0)
            {
                foundLand = true;
                foreach (Collider2D collider in _collidersAdvanceFloor)
                {
                    _rejectDirection += (transform.position - collider.transform.position).normalized;
                }
            }
        }
        _rejectDirection.z = 0;
        _rejectDirection.Normalize();
        return foundLand;
    }

    /// <summary>
    /// Rebuilds the per-probe lists from point overlaps on objectMask and enters newly touched
    /// objects. It then exits entered objects whose ActivationRange collider no probe touches. Each
    /// matched collider's parent must carry an InGameObject, and each entered object needs a child
    /// named ActivationRange with a Collider2D.
    /// </summary>
    void ProcessObject()
    {
        _collidersFrontRightObjectsEntered.Clear();
        _collidersFrontLeftObjectsEntered.Clear();
        _collidersBackRightObjectsEntered.Clear();
        _collidersBackLeftObjectsEntered.Clear();
        _collidersCenterObjectsEntered.Clear();
        _collidersStarboardObjectsEntered.Clear();
        _collidersPortObjectsEntered.Clear();
        _collidersFrontCenterObjectsEntered.Clear();
        _collidersCenterFrontObjectsEntered.Clear();
        _collidersCenterBackObjectsEntered.Clear();



        foreach (Transform collidersPosition in collidersPositions)
        {
            _collidersObjectsEntered = new List<Collider2D> (Physics2D.OverlapPointAll(collidersPosition.position, objectMask));
            if (_collidersObjectsEntered.Count != 0)
            {
                foreach (Collider2D objectCollider in _collidersObjectsEntered)
                {
                    InGameObject inGameObject = objectCollider.transform.parent.GetComponent<InGameObject>();
					if (collidersPosition.gameObject.name == "FrontRight")
                    {
                        _collidersFrontRightObjectsEntered.Add(objectCollider);
                    }
                    else if (collidersPosition.gameObject.name == "FrontLeft")
                    {
                        _collidersFrontLeftObjectsEntered.Add(objectCollider);
                    }
                    else if (collidersPosition.gameObject.name == "BackRight")
                    {
                        _collidersBackRightObjectsEntered.Add(objectCollider);
                    }
                    else if (collidersPosition.gameObject.name == "BackLeft")
                    {
                        _collidersBackLeftObjectsEntered.Add(objectCollider);
                    }
                    else if (collidersPosition.gameObject.name == "Center")
                    {
                        _collidersCenterObjectsEntered.Add(objectCollider);
                    }
                    else if (collidersPosition.gameObject.name == "StarBoard")
                    {
                        _collidersStarboardObjectsEntered.Add(objectCollider);
                    }
                    else if (collidersPosition.gameObject.name == "Port")
                    {
                        _collidersPortObjectsEntered.Add(objectCollider);
                    }
                    else if (collidersPosition.gameObject.name == "FrontCenter")
                    {
                        _collidersFrontCenterObjectsEntered.Add(objectCollider);
                    }
                    else if (collidersPosition.gameObject.name == "CenterFront")
                    {
                        _collidersCenterFrontObjectsEntered.Add(objectCollider);
                    }
                    else if (collidersPosition.gameObject.name == "CenterBack")
                    {
                        _collidersCenterBackObjectsEntered.Add(objectCollider);
                    }

                    // Only objects not yet reporting IsActive are added and sent OnPlayerEnter.
                    if (!inGameObject.IsActive)
                    {
                        //alert "New player enter in the object"
                        ObjectsEntered.Add(inGameObject);
                        inGameObject.OnPlayerEnter();
                    }
                }
            }
        }

        // Loops over a copy so entries can be removed inside the loop; null entries, such as
        // destroyed objects, are dropped without an exit call.
        foreach (InGameObject objectEntered in ObjectsEntered.ToArray())
        {
            if (objectEntered != null)
            {
                Collider2D activationRange = objectEntered.transform.Find("ActivationRange").GetComponent<Collider2D>();
                
                // An object exits only when its ActivationRange collider is missing from every
                // probe list built this frame, so touching a single probe keeps it entered.
                if(!isBoatColliderInsideCollider(activationRange))
                {   //si no toca ninguno de los puntos del barco, salir
                    if (!_collidersFrontRightObjectsEntered.Contains(activationRange))
                    {
                        _collidersFrontRightObjectsEntered.Remove(activationRange);
                    }
                    if (!_collidersFrontLeftObjectsEntered.Contains(activationRange))
                    {
                        _collidersFrontLeftObjectsEntered.Remove(activationRange);
                    }
                    if (!_collidersBackLeftObjectsEntered.Contains(activationRange))
                    {
                        _collidersBackLeftObjectsEntered.Remove(activationRange);
                    }
                    if (!_collidersBackRightObjectsEntered.Contains(activationRange))
                    {
                        _collidersBackRightObjectsEntered.Remove(activationRange);
                    }
                    if (!_collidersCenterObjectsEntered.Contains(activationRange))
                    {
                        _collidersCenterObjectsEntered.Remove(activationRange);
                    }
                    if (!_collidersStarboardObjectsEntered.Contains(activationRange))
                    {
                        _collidersStarboardObjectsEntered.Remove(activationRange);
                    }
                    if (!_collidersPortObjectsEntered.Contains(activationRange))
                    {
                        _collidersPortObjectsEntered.Remove(activationRange);
                    }
                    if (!_collidersFrontCenterObjectsEntered.Contains(activationRange))
                    {
                        _collidersFrontCenterObjectsEntered.Remove(activationRange);
                    }
                    if (!_collidersCenterFrontObjectsEntered.Contains(activationRange))
                    {
                        _collidersCenterFrontObjectsEntered.Remove(activationRange);
                    }
                    if (!_collidersCenterBackObjectsEntered.Contains(activationRange))
                    {
                        _collidersCenterBackObjectsEntered.Remove(activationRange);
                    }

                    // The exit is announced before the object is removed from ObjectsEntered.
                    objectEntered.OnPlayerExit();
                    ObjectsEntered.Remove(objectEntered);
                }
            }
            else
            {
                ObjectsEntered.Remove(objectEntered);
            }
        }



    }

    /// <summary>
    /// Only sets the target index for autopilot turning: it adds 4 and wraps past 8, so 6 becomes
    /// 10 and then 2, while 3 becomes 7.
    /// </summary>
    public void MakeBoatFaceOppositeDirection(InputManager.DireccionesPad currentDirection)
    {
            boatIsTurning = true;
            int oppositeDir = (int)currentDirection + 4;
            if (oppositeDir > 8)
            {
                oppositeDir -= 8;
            }
            _currentDirection = oppositeDir;
            boatIsTurning = false;
    }

    /// <summary>
    /// Snaps the heading without turning: the animator, the target index and the float heading all
    /// get the same value, so autopilot has nothing left to rotate.
    /// </summary>
    public void MakeBoatFaceDirection(InputManager.DireccionesPad direction)
    {
        _animator.SetFloat("Direccion", (int)direction);
        _currentDirection = (int)direction;
            
        _animDirection = _currentDirection;
    }

    /// <summary>
    /// True if any probe list gathered this frame holds the collider.
    /// </summary>
    private bool isBoatColliderInsideCollider(Collider2D collider)
    {
        if (_collidersFrontRightObjectsEntered.Contains(collider) )
            return  true;

        if (_collidersFrontLeftObjectsEntered.Contains(collider) )
            return  true;

        if (_collidersBackLeftObjectsEntered.Contains(collider) )
            return  true;

        if (_collidersBackRightObjectsEntered.Contains(collider) )
            return  true;

        if (_collidersCenterObjectsEntered.Contains(collider) )
            return  true;

        if (_collidersStarboardObjectsEntered.Contains(collider) )
            return  true;

        if (_collidersPortObjectsEntered.Contains(collider) )
            return  true;

        if (_collidersFrontCenterObjectsEntered.Contains(collider) )
            return  true;

        if (_collidersCenterFrontObjectsEntered.Contains(collider) )
            return  true;

        if (_collidersCenterBackObjectsEntered.Contains(collider) )
            return  true;

        return false;
    }

    /// <summary>
    /// True when any entered object is itself an InteractuableObject.
    /// </summary>
    bool AlreadyEnteredAnInteractuable()
    {
        foreach (var objectEntered in ObjectsEntered)
        {
            if(objectEntered is InteractuableObject)
            {
                return  true;
            }
        }
        return false;
    }

    /// <summary>
    /// Teleports the boat without touching its velocity or its entered objects.
    /// </summary>
    public void moveBoatTo(Vector3 position)
    {
        this.transform.position = position;
    }

    public void boatPlayDamage()
    {
        StartCoroutine(boatDamage());
    }

    /// <summary>
    /// BOAT_DAMAGE takes Update out of the driving branch, so for damageTime seconds the boat
    /// neither steers, moves nor detects objects. When the wait ends, CONDUCIENDO is set whatever
    /// the state is by then, and the tint goes back to white.
    /// </summary>
    private IEnumerator boatDamage()
    {
        boatState = LevelManager.BoatState.BOAT_DAMAGE;

        damageParticles1.Play();
        damageParticles2.Play();

        palpitandoDano = true;
        StartCoroutine(PalpitarDano());

        foreach (var spriteRenderer in spriteRenderers)
        {
            spriteRenderer.color = Color.red;
        }

        yield return new WaitForSeconds(damageTime);

        // Clearing the flag lets PalpitarDano shrink back to the initial scale and finish.
        palpitandoDano = false;
        damageParticles1.Stop();
        damageParticles2.Stop();

        boatState = LevelManager.BoatState.CONDUCIENDO;
        foreach (var spriteRenderer in spriteRenderers)
        {
            spriteRenderer.color = Color.white;
        }
    }

    public void boatDamageAnimHasEnded()
    {
        boatState = LevelManager.BoatState.CONDUCIENDO;
    }

    /// <summary>
    /// Exits every entered object before clearing the list and switches to BOAT_DESTOYED, where
    /// Update only keeps the player facing the boat. It then restarts the BarcoMorir animation from
    /// its beginning, on the first layer that has that state.
    /// </summary>
    public void boatPlayDeath()
    {

        foreach (InGameObject inGameObject in ObjectsEntered)
        {
            inGameObject.OnPlayerExit();
        }

        ObjectsEntered.Clear();


        boatState = LevelManager.BoatState.BOAT_DESTOYED;
        
        deadParticles.Play();

        PlayerMovement.Instance.playMorirBarco();
        _animator.Play("BarcoMorir", -1, 0.0f);
    }

    /// <summary>
    /// Respawn: moves the boat to the dock's destroyed-boat position, snaps it to the dock's
    /// facing, restores full player health and driving, then revives the player. The last call
    /// comes after MakeBoatFaceDirection, so it reads the updated animator heading.
    /// </summary>
    public void boatDestroyed()
    {
        moveBoatTo(dockReference.boatOnDestroyedPos.position);
        MakeBoatFaceDirection(dockReference.onDestroyFacing);
        PlayerMovement.Instance.GetComponent<PlayerCombat>().PlayerReceivesFullHealth();
        boatState = LevelManager.BoatState.CONDUCIENDO;

        // jugador
        PlayerMovement.Instance.revivirDeBarco();        
        PlayerMovement.Instance.MakePlayerFaceDirection((InputManager.DireccionesPad)_animator.GetFloat("Direccion"));
    }

    /// <summary>
    /// Moving means a pad direction other than rest, not a nonzero velocity, so this can return
    /// false while the boat still drifts or is being pushed.
    /// </summary>
    public bool isBoatMoving()
    {
        //Barco en movimiento
        if (_currentDirection != (int)InputManager.DireccionesPad.REPOSO)
        {
            return true;
        }

        return false;
    }

    //Methods of InteractuableObject
    public override void Activate(InteractuableObject activator = null)
    {
        // Interaction with the boat is routed to boarding.
        boatPressed();
    }

    /// <summary>
    /// Shows the pressable part and starts the halo and the scale pulse; stopBoatPressable undoes
    /// both.
    /// </summary>
    public void makeBoatPressable()
    {
        pressablePart.SetActive(true);
        startHighlightBoat();
    }

    public void stopBoatPressable()
    {
        pressablePart.SetActive(false);
        stopHighlightBoat();
    }

    void startHighlightBoat()
    {
        //Base parpadeante
        highlightHalo.SetActive(true);

        //Base palpitante
        palpitando = true;
        // palpitando has to be set before the pulse starts, because PalpitarCompleto loops only
        // while it is true.
        StartPulse(PalpitarCompleto());

    }

    void stopHighlightBoat()
    {
        //Base parpadeante
        highlightHalo.SetActive(false);

        //Base palpitante
        palpitando = false;
    }

    /// <summary>
    /// Moves the pivot scale back and forth at scaleSpeed per second between initialScale and
    /// targetScale, reversing one step after it crosses each bound. Once palpitando is cleared, it
    /// shrinks until x is no longer above initialScale.x. Only x is compared; y moves by the same
    /// step.
    /// </summary>
    IEnumerator PalpitarCompleto()
    {
        bool aumentar = true;
        Vector2 settingScale = objectTransform.localScale;
        while (palpitando)
        {
            if (aumentar)
            {
                if (settingScale.x > targetScale.x)
                {
                    aumentar = false;
                }
                settingScale.x += Time.deltaTime * scaleSpeed;
                settingScale.y += Time.deltaTime * scaleSpeed;
            }
            else
            {
                if (settingScale.x < initialScale.x)
                {
                    aumentar = true;
                }
                settingScale.x -= Time.deltaTime * scaleSpeed;
                settingScale.y -= Time.deltaTime * scaleSpeed;
            }
        
            objectTransform.localScale = settingScale;
            yield return 0;
        }
        while (settingScale.x > initialScale.x)
        {
            settingScale.x -= Time.deltaTime * scaleSpeed;
            settingScale.y -= Time.deltaTime * scaleSpeed;
            
            objectTransform.localScale = settingScale;
            yield return 0;
        }
    }

    /// <summary>
    /// Pulses between the boat's initial scale and that scale times scaleMultiplierDano, starting
    /// from wherever a previous pulse left off.
    /// </summary>
    IEnumerator PalpitarDano()
    {
        bool aumentar = true;
        Vector2 settingScale = objectTransform.localScale;

    //Empezar palpitando hacia arriba desde el tamaño actual, entre el tamaño inicial y el aumentado
        initialScaleDano = initialScale;
        // The damage bounds come from the inherited initialScale: with an initial x of 1 and a
        // scaleMultiplierDano of 1.1, the pulse runs between 1 and 1.1, plus up to one frame's
        // overshoot.
        targetScaleDano.x = initialScale.x * scaleMultiplierDano;
        targetScaleDano.y = initialScale.y * scaleMultiplierDano;

        while (palpitandoDano)
        {
            
            if (aumentar)
            {
                if (settingScale.x > targetScaleDano.x)
                {
                    aumentar = false;
                }
                settingScale.x += Time.deltaTime * scaleSpeedDano;
                settingScale.y += Time.deltaTime * scaleSpeedDano;
            }
            else
            {
                if (settingScale.x < initialScaleDano.x)
                {
                    aumentar = true;
                }
                settingScale.x -= Time.deltaTime * scaleSpeedDano;
                settingScale.y -= Time.deltaTime * scaleSpeedDano;
            }
        
            objectTransform.localScale = settingScale;
            yield return 0;
        }
        // After the flag clears, shrinks back until x is no longer above the initial scale.
        while (settingScale.x > initialScaleDano.x)
        {
            settingScale.x -= Time.deltaTime * scaleSpeedDano;
            settingScale.y -= Time.deltaTime * scaleSpeedDano;
            
            objectTransform.localScale = settingScale;
            yield return 0;
        }
    }

    /// <summary>
    /// Ends the highlight and hides the pressable part, then hands boarding over to the dock and
    /// the level manager.
    /// </summary>
    public void boatPressed()
    {
        stopHighlightBoat();
        pressablePart.SetActive(false);
        dockReference.boatPressed();
        //Truco para el BUG del Dash
        LevelManager.Instance.EmbarkButtonPressed();
    }

    /// <summary>
    /// The animator heading cast to a pad direction, which truncates quarter steps, so 2.75 gives
    /// 2.
    /// </summary>
    public InputManager.DireccionesPad getBoatAnimDirection()
    {
        return (InputManager.DireccionesPad)_animator.GetFloat("Direccion");
    }

    public void separateBoatFromDock()
    {
        StartCoroutine(separateBoatFromDockCoroutine());
    }

    /// <summary>
    /// Waits one frame, then slides the boat along the reject direction at one unit per second; it
    /// stops only once no obstacle lies within 1.75 units of any probe.
    /// </summary>
    IEnumerator separateBoatFromDockCoroutine()
    {
        yield return null;
        while (CalculateRejectDirection())
        {
            transform.position += _rejectDirection * Time.deltaTime;
            yield return true;
        }
    }
} 
