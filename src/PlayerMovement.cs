/*
 * Moves the player over an isometric stack of floors while the level manager reports ON_LAND. Each
 * Update reads the pad and lets FreeFall apply gravity and shift the logical floor. It then steers
 * around missing ground with CheckFloorAhead, slides along or auto-jumps walls found by
 * DetectObstacle, and draws the player at groundedPosition raised by the jump height.
 * groundedPosition and floor form the logical position that the shadow, object and fountain-tile
 * checks use after the move, and that PlayerSorting reads. In other states Update only copies
 * groundedPosition from the transform or stops the walk animation.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayerMovement : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so Instance is null before any PlayerMovement has awoken and otherwise points
    /// at the latest one.
    /// </summary>
    private static PlayerMovement s_playerMovement = null;
    public static PlayerMovement Instance => s_playerMovement;

    private InputManager _inputManager;
    private LevelManager _levelManager;
    private PlayerSorting _playerSorting;
    private Animator _animator;

    private Vector3 playerStandardScale;

    private SpriteRenderer[] _spriteRenderers;

    [Header("Posicion y sorting")]

    public int floor;
    /// <summary>
    /// floor is the logical floor index compared with Tile.floor. Floors at or below
    /// -waterGapFromZero are water: with the default 2, reaching floor -2 makes Update call
    /// PlayerFellToWater, and ground probes stop at floor -1.
    /// </summary>
    public int waterGapFromZero = 2;

    /// <summary>
    /// Vertical world distance between two stacked floors; moving one floor up or down shifts
    /// groundedPosition.y by this much.
    /// </summary>
    private static float _floorHeight = Geometry.FloorHeight;

    public LayerMask tilesMask;
    public LayerMask tileFountainMask;
    public LayerMask objectMask;
    public LayerMask nonPassableMask;

    private const float SQRT_OF_ONE_HALF = 0.70710677f;
    /// <summary>
    /// Index 0 is no movement, and 1 to 8 run clockwise from up (1 up, 3 right, 5 down, 7 left,
    /// even numbers diagonal), matching the pad direction cast to int. Vertical parts are
    /// multiplied by aspectRatio to follow the flattened tiles: with aspectRatio 0.5, entry 2 is
    /// (0.707, 0.354, 0).
    /// </summary>
    private Vector3[] _directions;
    private float aspectRatio = Geometry.TileVerticalDiagonal / Geometry.TileHorizontalDiagonal;

    private int _currentDirection = 1;
    private int _animDirection = 1;
    private int _lastDirection = 1;

    [Header("Movimiento")]

    [Tooltip("Velocidad a la que va en la dirección actual")]
    private float playerCurrentSpeed;

    public float playerSpeed = 5.8f;
    public float playerRunningSpeed = 6.5f;
    public float embarkingSpeed = 8.0f;
    public float disembarkingSpeed = 8.0f;
    [Tooltip("Tiempo que tarda en girar en otra dirección")]
    public float turningLag = 0.03f;
    public float turningSpeed = 60.0f;
    /// <summary>
    /// Radius of the obstacle circle casts in DetectObstacle and the clearance Update keeps between
    /// the player and a wall.
    /// </summary>
    public float _marginToEdges = 0.4f;

    public bool onMovingPlatform;

    private List<MovingPlatform> movingPlatformsList = new List<MovingPlatform>();

    private Vector3 wallNormal = Vector3.zero;
    private float distanceToObstacle;
    private int stepHeight;

    private float _maxAdvanceDistance;
    private Vector3 _destinationPosition = Vector3.zero;
    private Vector3 _advanceVector = Vector3.zero;
    /// <summary>
    /// Top of the floor the player stands on, ignoring jump height; the drawn position is this plus
    /// Vector3.up * _currentHeightOffset.
    /// </summary>
    [System.NonSerialized] public Vector3 groundedPosition = Vector3.zero;
    private Vector3 _stepDirection = Vector3.zero;
    private Collider2D[] _collidersAdvanceFloor;
    private RaycastHit2D[] _hitsDetectObstacles;


    [Header("Objetos")]
    public List<InGameObject> ObjectsEntered = new List<InGameObject>();
    private List<InGameObject> _objectsEnteredThisFrame = new List<InGameObject>();

    [Header("Objetos")]
    public List<TileFountain> FountainTilesEntered = new List<TileFountain>();
    List <Collider2D> _collidersFountainTilesEntered = new List<Collider2D>();

    [Header("Salto y caida")]
    public float _initialJumpSpeed = 11.0f;
    public float _gravity = 20.0f;
    private float _currentVerticalSpeed;
    /// <summary>
    /// Height above groundedPosition; FreeFall folds whole floor heights of it into floor and
    /// groundedPosition.
    /// </summary>
    private float _currentHeightOffset;
    private Vector3 _lastSavePosition = Vector3.zero;
    /// <summary>
    /// True only after a deliberate jump; it speeds movement by _jumpTurboFactor until landing, a
    /// sharp turn or a wall hit clears it.
    /// </summary>
    private bool _jumpTurboEnabled;
    public float _jumpTurboFactor = 1.2f;
    private int _lastTargetDirection = 1;
    private bool _lastSaveChanged = false;
    private int _lastSaveFloor;
    private bool _grounded = true;
    public float _autoJumpableGap = 1.5f;

    /// <summary>
    /// Set by DetectGround when landing: false on breakable and fountain tiles, true on other
    /// matched tiles. Only solid tiles become save points.
    /// </summary>
    private bool _solidTile;

    private bool _walking, _running;

    // SOMBRA
    public Transform _shadow;
    private Vector3 _shadowPosition;
    private SpriteRenderer _shadowSpriteRenderer;
    public float _shadowScale = 0.4f;
    private Color _shadowColor;

    [Header("Ayuda")]
    public Transform objectiveArrowPos;
    
    
    private void Awake ()
    {
        s_playerMovement = this;
        playerStandardScale = transform.localScale;
        _animator = GetComponentInChildren<Animator>();
        _spriteRenderers = GetComponentsInChildren<SpriteRenderer>();
        _shadowPosition = _shadow.position;
        _shadowSpriteRenderer = _shadow.GetComponent<SpriteRenderer>();
        _shadowColor = _shadowSpriteRenderer.color;
        _playerSorting = GetComponent<PlayerSorting>();
    }

    // Start is called before the first frame update
    private void Start()
    {
        _inputManager = InputManager.Instance;
        _levelManager = LevelManager.Instance;

        _directions = new Vector3[]
                      {
                          Vector3.zero,
                          Vector3.up * aspectRatio,
                          Vector3.up * SQRT_OF_ONE_HALF * aspectRatio + Vector3.right * SQRT_OF_ONE_HALF,
                          Vector3.right,
                          Vector3.right * SQRT_OF_ONE_HALF + Vector3.down * SQRT_OF_ONE_HALF * aspectRatio,
                          Vector3.down * aspectRatio,
                          Vector3.down * SQRT_OF_ONE_HALF * aspectRatio + Vector3.left * SQRT_OF_ONE_HALF,
                          Vector3.left,
                          Vector3.left * SQRT_OF_ONE_HALF + Vector3.up * SQRT_OF_ONE_HALF * aspectRatio,
                      };

        if (Application.isEditor)
        {
            groundedPosition = transform.position;
        }
    }

    private void OnEnable()
    {
        StartCoroutine(StepSound());
    }

    /// <summary>
    /// Polls forever: while grounded it plays the run sound every 0.3 s or the walk sound every 0.5
    /// s, otherwise it just waits 0.5 s. The flags come from Update, which clears them when the
    /// player stops and in most non-ON_LAND states.
    /// </summary>
    IEnumerator StepSound()
    {
        yield return null;
        while (true)
        {
            if (_grounded)
            {
                if (_running)
                {
                    MusicManager.PlayEffect("run");
                    yield return new WaitForSeconds(.3f);
                }
                else if(_walking)
                {
                    MusicManager.PlayEffect("walk");
                    yield return new WaitForSeconds(.5f);
                }
                else
                {
                    yield return new WaitForSeconds(.5f);
                }
            }
            else
            {
                yield return new WaitForSeconds(.5f);
            }
        }
    }

    /// <summary>
    /// Called only while airborne. Coming within 2.5 units of the boat's player anchor stops the
    /// jump and calls boatPressed, and the true result makes Update return before moving the player
    /// this frame.
    /// </summary>
    private bool DetectJumpOnBoat()
    {
        if (Boat.Instance != null && Vector3.Distance(groundedPosition, Boat.Instance.playerPosOnBoat.position) < 2.5f)
        {
            _currentVerticalSpeed = 0.0f;
            _currentHeightOffset = 0.0f;
            _jumpTurboEnabled = false;
            Boat.Instance.boatPressed();

            return true;
        }

        return false;
    }

    /// <summary>
    /// Applies gravity while airborne, then checks for ground whenever the player is grounded or is
    /// at or below base height and descending. Speed is updated before the offset: with _gravity 20
    /// and a 0.02 s frame, speed 11 drops to 10.6 and the offset rises by 0.212.
    /// </summary>
    private void FreeFall()
    {
        if (!_grounded)
        {
            _currentVerticalSpeed -= _gravity * Time.deltaTime;
            _currentHeightOffset += _currentVerticalSpeed * Time.deltaTime;

            // Había un bug que al saltar desde muy abajo - i.e. floor == -5, no caía a plataformas superiores, y caía hasta el agua
            // Esto sucedía porque para que cayera a una plataforma en CheckGround había que hacer _currentHeightOffset < 0.0f
            // De ahí el siguiente código.
            if (_currentHeightOffset > _floorHeight)
            {
                // Rising past whole floors moves the logical floor up so the landing loop tests
                // the higher floors. With a floor height of 1, offset 2.5 gives 2: floor and
                // groundedPosition.y rise by 2, the offset becomes 0.5, and the drawn position is
                // unchanged.
                int cuantosPisosSube = Mathf.FloorToInt(_currentHeightOffset / _floorHeight);
                _currentHeightOffset -= _floorHeight * cuantosPisosSube;
                groundedPosition.y += _floorHeight * cuantosPisosSube;
                floor += cuantosPisosSube;
            }

            if (_currentVerticalSpeed < 0)
            {
                _animator.SetBool("Cayendo", true);
            }
        }

        // No elseif porque puede suceder que marchemos en el aire y debamos caer,
        // y el jugador no haya iniciado el salto por intro del swipe. Ej. moviendonos encima de una plataforma que empieza a caer.
        if (_grounded || (_currentHeightOffset < 0.001f && _currentVerticalSpeed < 0.0f))
        {
            // Counts whole floors fallen below the base; the loop tests the current floor and that
            // many below. With a floor height of 1, offset -1.5 gives 1, so floor and floor - 1
            // are tried. A grounded player has offset 0, so the tile underfoot is re-tested each
            // frame, which is how walking off an edge starts a fall.
            int numeroFloorsCayendo = Mathf.FloorToInt(Mathf.Abs(_currentHeightOffset) / _floorHeight);

            for (int i = 0; i <= numeroFloorsCayendo; i++)
            {
                _grounded = DetectGround(groundedPosition, activateTiles: true);

                if (_grounded)
                {
                    _animator.SetBool("Cayendo", false);
                    _animator.SetBool("EnSuelo", true);
                    _currentVerticalSpeed = 0.0f;
                    _currentHeightOffset = 0.0f;
                    _jumpTurboEnabled = false;

                    break;
                }

                // No caerse al agua, mantenerse en el ultimo tile visitado
                else if (floor <= -waterGapFromZero)
                {
                    // At water level the descent stops but _grounded stays false, and Update then
                    // calls PlayerFellToWater for this floor.
                    _currentVerticalSpeed = 0.0f;
                    _currentHeightOffset = 0.0f;
                    _jumpTurboEnabled = false;
                    break;
                }

                // No ground on this floor: drop the logical floor by one and raise the offset by
                // the same amount, so the drawn position stays put and the fall continues from one
                // floor lower.
                floor--;
                groundedPosition.y -= _floorHeight;
                _currentHeightOffset += _floorHeight;
            }
        }
    }

    private void Update()
    {
        if (_levelManager.playerState == LevelManager.PlayerState.ON_LAND)
        {
            FreeFall();

            int inputDirection = (int)_inputManager.DireccionPad;

            // The analog vector is squashed vertically like _directions; when there is input, it
            // is used as the step instead of the exact eight-way vector.
            Vector2 inputVector = _inputManager.InfoPad.normalized;
            inputVector.y *= aspectRatio;
            if (inputDirection == 0)
            {
                if (_grounded)
                {
                    _currentDirection = 0;
                    inputVector = _directions[0];
                }
                else
                {
                    // Si en el aire no se ha marchado ninguna dirección, seguiremos con la última
                    inputDirection = _currentDirection;
                    inputVector = _directions[inputDirection];
                }
            }
            else
            {
                _lastTargetDirection = inputDirection;
                if (_currentDirection != inputDirection)
                {
                    // Neighbours of the requested direction with wrap-around: input 8 gives 1 and
                    // 7, and input 1 gives 2 and 8.
                    int nextDirection = inputDirection < 8 ? inputDirection + 1 : 1;
                    int previousDirection = inputDirection > 1 ? inputDirection - 1 : 8;

                    // Si gira en el aire, la velocidad de salto se queda con la de la derecha -> deshabilitamos el salto turbo
                    if (_currentDirection != previousDirection && _currentDirection != nextDirection)
                    {
                        // Turning by more than 45° cancels the jump turbo: from direction 3, input
                        // 2 or 4 keeps it, but input 1 clears it.
                        _jumpTurboEnabled = false;
                    }

                    _currentDirection = inputDirection;
                }
            }

            // Taken before the edge steering below, so the animator shows the requested direction
            // even if steering changes or zeroes _currentDirection.
            _animDirection = _currentDirection;
            _stepDirection = inputVector;
            // Uses playerCurrentSpeed, which is only chosen further down, so this step moves at
            // the speed picked on the previous frame.
            CalculateDestination();

            bool shouldAdvance = true;

            if (_grounded)
            {
                // Edge steering: with no ground ahead, try one direction clockwise, then one
                // counter-clockwise of the original, then stop. Moving in 3 tries 4 and then 2,
                // and moving in 8 tries 1 and then 7. The retries use the exact eight-way vectors,
                // not the analog input.
                if (!CheckFloorAhead())
                {
                    _currentDirection++;
                    if (_currentDirection > 8) _currentDirection = 1;
                    _stepDirection = _directions[_currentDirection];
                    CalculateDestination();

                    if (!CheckFloorAhead())
                    {
                        _currentDirection -= 2;
                        if (_currentDirection < 1) _currentDirection += 8;
                        _stepDirection = _directions[_currentDirection];
                        CalculateDestination();

                        if (!CheckFloorAhead())
                        {
                            _stepDirection = Vector3.zero;
                            _currentDirection = 0;
                            shouldAdvance = false;
                        }
                    }
                }
            }
            else
            {
                if (Boat.Instance && DetectJumpOnBoat()) return;
            }
        
            if (_inputManager.Running || _jumpTurboEnabled)
            {
                playerCurrentSpeed = playerRunningSpeed;
                _animator.SetBool("Corriendo",true);
                _running = true;
                _walking = false;
            }
            else
            {
                playerCurrentSpeed = playerSpeed;
                _animator.SetBool("Corriendo", false);
                _running = false;
                _walking = true;
            }

            if (shouldAdvance)
            {
                stepHeight = DetectObstacle(out wallNormal, out distanceToObstacle);

                // A wall exactly one floor higher that the step moves into (a negative dot, since
                // the normal points away from the wall) starts a low automatic jump while
                // grounded. This frame's step is still applied.
                if (stepHeight == 1 && _grounded && Vector3.Dot(_advanceVector, wallNormal) < 0)
                {
                    StartJump(autoStarted: true);
                }

                else if (stepHeight != 0)
                {
                    // Any other blocking collider pushes the step outward along the wall normal to
                    // restore the _marginToEdges gap, capped at one frame's advance; with margin
                    // 0.4 and distance 0.3, 0.1 is added along the normal.
                    float normalComponent = Mathf.Min(_marginToEdges - distanceToObstacle, _maxAdvanceDistance);
                    _advanceVector += wallNormal * normalComponent;
                    // En curvas, la componente tangencial al obstaculo es el mismo vector de input, y la suma podria dar lugar a un mayor avance -> limitar la suma
                    if (_advanceVector.magnitude > _maxAdvanceDistance)
                    {
                        _advanceVector = _advanceVector.normalized * _maxAdvanceDistance;
                    }

                    if (_grounded)
                    {
                        // The corrected destination must still have ground beneath it; otherwise
                        // the player stays still this frame.
                        _destinationPosition = groundedPosition + _advanceVector;
                        if (!CheckFloorAhead()) _advanceVector = _directions[0];
                    }
                    else
                    {
                        _jumpTurboEnabled = false;
                    }
                }

                if (_grounded)
                {
                    // A save point is recorded only when grounded, unblocked, off moving platforms
                    // and on a solid tile, and it holds the position before this frame's step.
                    if (stepHeight == 0 && !onMovingPlatform && _solidTile)
                    {
                        _lastSaveChanged = true;
                        _lastSaveFloor = floor;
                        _lastSavePosition = groundedPosition;
                    }
                }

                groundedPosition += _advanceVector;
                _advanceVector = _directions[0];
            }

            transform.position = groundedPosition + Vector3.up * _currentHeightOffset;
            DrawShadow();
            ProcessObject();
            ProcessTileFountain();

            // FreeFall stops descending at water level, so this call repeats every ON_LAND frame
            // until floor changes.
            if (floor <= -waterGapFromZero)
            {
                GetComponent<PlayerCombat>().PlayerFellToWater();
            }
            else if (_animDirection != 0)
            {
                _animator.SetBool("Caminando", true);
                _animator.SetFloat("Direccion", _animDirection);
                _lastDirection = _animDirection;
            }
            else
            {
                _animator.SetBool("Caminando", false);
                _walking = false;
                _running = false;
            }
        }
        else
        {
            if (_levelManager) {
                if(_levelManager.playerState == LevelManager.PlayerState.EMBARKING || _levelManager.playerState == LevelManager.PlayerState.DISEMBARKING)
                {
                    // This script does not move the player in these states; groundedPosition
                    // follows the transform so the shadow, and ON_LAND movement afterwards, start
                    // from the actual position.
                    groundedPosition = transform.position;
                    _walking = false;
                    _running = false;
                    DrawShadow();
                }
                else if (_levelManager.playerState == LevelManager.PlayerState.ATTACKING)
                {
                    groundedPosition = transform.position;
                    _walking = false;
                    _running = false;
                    DrawShadow();
                }
                else if (_levelManager.playerState == LevelManager.PlayerState.CINEMATIC)
                {
                    _animator.SetBool("Caminando", false);
                    _walking = false;
                    _running = false;
                }
                else if(_levelManager.playerState == LevelManager.PlayerState.PAUSE)
                {
                    _animator.SetBool("Caminando", false);
                    _walking = false;
                    _running = false;
                }
            }
        }
    }

    private void CalculateDestination()
    {
        // Maximum distance for this frame: speed 5.8, a 0.02 s frame and turbo factor 1.2 give
        // 0.1392.
        _maxAdvanceDistance = Time.deltaTime * playerCurrentSpeed * (_jumpTurboEnabled ? _jumpTurboFactor : 1);
        _advanceVector = _stepDirection * _maxAdvanceDistance;

        _destinationPosition = groundedPosition + _advanceVector;
    }

    /// <summary>
    /// True when the destination has a tile on the current floor or on any floor below it down to
    /// floor -waterGapFromZero + 1; for floor 1 with gap 2, that is floors 1, 0 and -1. The player
    /// may step down ledges but not out over water. The probes have no tile side effects, and at
    /// water level the loop doesn't run, giving false.
    /// </summary>
    private bool CheckFloorAhead()
    {
        bool ret = false;

        for(int idxFloor = 0; idxFloor < floor + waterGapFromZero; idxFloor++)
        {
            ret = ret || DetectGround(_destinationPosition, (-idxFloor), activateTiles: false);
        }
        return ret;
    }

    /// <summary>
    /// Sends enter and exit events to objects under the player. The ground point and the five floor
    /// positions below it are probed, and InGameObject.CheckFloor(floor, idxFloor) decides which
    /// probe counts. Objects are reached through the parent of each overlapped collider.
    /// </summary>
    private void ProcessObject() {
        Vector3 checkPosition = groundedPosition;

        // Comprobar si en este frame el jugador ha entrado en algún objeto
        int idxFloor = 0;
        _objectsEnteredThisFrame.Clear();
        for (; idxFloor <= 5; idxFloor++)
        {
            List < Collider2D > _collidersObject = new List<Collider2D>(Physics2D.OverlapPointAll(checkPosition, objectMask));
            foreach (Collider2D objectDetected in _collidersObject)
            {
                InGameObject eventGameObject = objectDetected.transform.parent.GetComponent<InGameObject>();
                if (!_objectsEnteredThisFrame.Contains(eventGameObject))
                {
                    if (eventGameObject.CheckFloor(floor,idxFloor))
                    {
                        _objectsEnteredThisFrame.Add(eventGameObject);
                        // OnPlayerEnter fires only for inactive objects, but an active one is
                        // still recorded this frame so the loop below doesn't send it an exit.
                        if (!eventGameObject.IsActive)
                        {
                            if (!ObjectsEntered.Contains(eventGameObject))
                            {
                                ObjectsEntered.Add(eventGameObject);
                            }
                            eventGameObject.OnPlayerEnter();
                        }
                    }
                }
            }
            checkPosition.y -= _floorHeight;
        }

        // Comprobar objetos a los que el jugador no ha entrado y a los que había entrado el frame anterior to trigger sus eventos de salir
        foreach (InGameObject enteredObject in ObjectsEntered.ToArray())
        {
            // Iterating a copy lets entries be removed; any object not found this frame gets
            // OnPlayerExit once and leaves the list.
            if (!_objectsEnteredThisFrame.Contains(enteredObject))
            {
                enteredObject.OnPlayerExit();
                ObjectsEntered.Remove(enteredObject); // en principio no es un problema, al no modificar la lista de objetos entered en el resto de scripts !!
            }
        }
    }

    /// <summary>
    /// Exits every tracked object regardless of position; the next ProcessObject call re-detects
    /// anything still under the player.
    /// </summary>
    public void exitAllCurrentObjectsZone()
    {
        foreach (InGameObject enteredObject in ObjectsEntered.ToArray())
        {
            enteredObject.OnPlayerExit();
            ObjectsEntered.Remove(enteredObject); // en principio no es un problema, al no modificar la lista de objetos entered en el resto de scripts !!
        }
    }

    /// <summary>
    /// Handles fountain tiles on exactly the player's floor at the ground point. A tile is entered
    /// when it is not active and exited when its child named ActivationRange is no longer among the
    /// overlapped colliders. The overlapped collider is therefore expected to be that child.
    /// </summary>
    private void ProcessTileFountain()
    {
        _collidersFountainTilesEntered = new List<Collider2D>(Physics2D.OverlapPointAll(groundedPosition, tileFountainMask));
        if (_collidersFountainTilesEntered.Count != 0)
        {
            foreach (Collider2D tileDetected in _collidersFountainTilesEntered)
            {
                TileFountain fountainTile = tileDetected.transform.parent.GetComponent<TileFountain>();
                if (fountainTile.floor == floor)
                {
                    if (!fountainTile.IsActive) {
                        FountainTilesEntered.Add(fountainTile);
                        fountainTile.OnPlayerEnter();
                    }
                }
            }
        }
        foreach (TileFountain fountainActiveTile in FountainTilesEntered.ToArray())
        {
            Collider2D detectionArea = fountainActiveTile.transform.Find("ActivationRange").GetComponent<Collider2D>();
            if (!_collidersFountainTilesEntered.Contains(detectionArea))
            {
                fountainActiveTile.OnPlayerExit();
                FountainTilesEntered.Remove(fountainActiveTile);
            }
        }
    }

    /// <summary>
    /// Overlaps a circle of radius _marginToEdges at the destination on levels from five floors
    /// below to four above. Levels 0 and below look for NonPassable colliders of that floor, and
    /// higher levels look for tiles, which act as walls. Normals are summed and distance keeps the
    /// closest hit. The result is the level of the last hit in loop order, minus one for
    /// NonPassable: a NonPassable on the current floor gives -1, and a tile one floor up gives 1.
    /// </summary>
    private int DetectObstacle(out Vector3 normal, out float distance)
    {
        Vector2 checkPosition = _destinationPosition;
        normal.x = normal.y = normal.z = 0.0f;
        distance = _marginToEdges;

        int floorOfCollision = 0;

        for (int idxFloor = -5; idxFloor <= 4; idxFloor++)
        {
            checkPosition.y = _destinationPosition.y + idxFloor * _floorHeight;

            if (idxFloor <= 0)
            {
                RaycastHit2D[] hitsDetectObstacles = Physics2D.CircleCastAll(checkPosition, _marginToEdges, Vector2.zero, 0f, nonPassableMask);

                foreach (RaycastHit2D hit in hitsDetectObstacles)
                {
                    // Así evitamos que se pegue el player a una pared del switch del nivel
                    NonPassable nonPassableZone = hit.transform.GetComponent<NonPassable>();

                    if (nonPassableZone != null)
                    {
                        if (nonPassableZone.floor == floor + idxFloor)
                        {
                            normal += (Vector3)hit.normal;
                            distance = Mathf.Min(distance, (checkPosition - hit.point).magnitude);
                            floorOfCollision = idxFloor - 1;
                        }
                    }
                }
            }
            else
            {
                _hitsDetectObstacles = Physics2D.CircleCastAll(checkPosition, _marginToEdges, Vector2.zero, 0f, tilesMask);

                foreach (RaycastHit2D hit in _hitsDetectObstacles)
                {
                    int hitFloor = hit.transform.GetComponent<Tile>().floor;

                    if (hitFloor == floor + idxFloor)
                    {
                        normal += (Vector3)hit.normal;
                        distance = Mathf.Min(distance, (checkPosition - hit.point).magnitude);
                        floorOfCollision = idxFloor;
                    }
                }
            }
        }

        normal.Normalize();
        return floorOfCollision;
    }

    /// <summary>
    /// Looks floorGap floors away from the point (negative is below) for a tile whose floor is
    /// floor + floorGap. With activateTiles, the first matching breakable tile is broken and the
    /// first matching fountain tile deals 3 damage; either returns true at once and marks the
    /// ground not solid. Any other matching tile sets _solidTile and scanning continues.
    /// </summary>
    private bool DetectGround(Vector3 checkedPosition, int floorGap = 0, bool activateTiles = true)
    {
        // pos de entrada es el arriba del todo del montón de tiles, mirar en pisos por debajo de 0 no cambia nada! 
        checkedPosition.y += floorGap * _floorHeight;

        _collidersAdvanceFloor = Physics2D.OverlapPointAll(checkedPosition, tilesMask);
        bool contactFound = false;

        foreach (Collider2D detectedTile in _collidersAdvanceFloor)
        {
            Tile.TileType detectedTileType = detectedTile.GetComponent<Tile>().type;

            if (detectedTile.GetComponent<Tile>().floor == floor + floorGap)
            {
                contactFound = true;

                if (activateTiles)
                {
                    if (detectedTileType == Tile.TileType.Breakable)
                    {
                        _solidTile = false;
                        detectedTile.GetComponent<TileBreakable>().breakTile();
                        return true;
                    }
                    else if (detectedTileType == Tile.TileType.Fountain)
                    {
                        _solidTile = false;
                        GetComponent<PlayerCombat>().PlayerTakesDamage(3, false);
                        return true;
                    }
                    else _solidTile = true;
                }
            }
        }
        return contactFound;
    }

    // Se lleva al player en su posición siempre que esté grounded
    public void RespawnAtLastSaveGround()
    {
        // Once Update has recorded a save point, that point is always used. Before that, the
        // level's last spawn tile is used, raised by half a tile thickness, together with that
        // tile's floor.
        Vector3 respawnPosition;
        int respawnFloor;
        if (_lastSaveChanged)
        {
            respawnPosition = _lastSavePosition;
            respawnFloor = _lastSaveFloor;
        }
        else
        {
            respawnPosition = _levelManager.LastSpawnPointGO.transform.position;
            respawnPosition.y += Geometry.TileThickness / 2;
            respawnFloor = _levelManager.LastSpawnPointGO.GetComponent<Tile>().floor;
        }
        Respawn(respawnPosition, respawnFloor);
    }

    /// <summary>
    /// Puts the shadow on the highest tile at or below the player, searching down from the current
    /// floor. If none is found, it falls back to water level at floor -waterGapFromZero. Alpha is 1
    /// - height / 3 clamped to 0.7..1 and also scales the sprite: a 0.6 jump over the current floor
    /// gives alpha 0.8 and scale 0.32.
    /// </summary>
    private void DrawShadow ()
    {
        Vector3 checkPosition = groundedPosition;
        for (int idxFloor = 0; idxFloor - floor < waterGapFromZero; idxFloor++)
        {
            checkPosition.y = groundedPosition.y - idxFloor * _floorHeight;
            _collidersAdvanceFloor = Physics2D.OverlapPointAll (checkPosition, tilesMask);

            foreach (Collider2D detectedTile in _collidersAdvanceFloor)
            {
                if (detectedTile.GetComponent<Tile>().floor == floor - idxFloor)
                {
                    _shadowPosition = groundedPosition;
                    _shadowPosition.y -= idxFloor * _floorHeight;
                    _shadow.position = _shadowPosition;
                    _shadowSpriteRenderer.sortingOrder = Geometry.CalculateGroundSorting (_shadow.position.y, floor - idxFloor, -0.4f) + Geometry.SortingOffset;

                    float heightDifference = _currentHeightOffset + idxFloor * _floorHeight;
                    float shadowAlpha = Mathf.Clamp (1.0f - (heightDifference / 3), 0.7f, 1.0f);
                    _shadowColor.a = shadowAlpha;
                    _shadow.localScale = Vector3.one * shadowAlpha * _shadowScale;
                    _shadowSpriteRenderer.color = _shadowColor;

                    return;
                }
            }
        }

        _shadowPosition = groundedPosition;
        int idxFloorDef = floor + waterGapFromZero;
        _shadowPosition.y -= idxFloorDef * _floorHeight;
        _shadow.position = _shadowPosition;
        _shadowSpriteRenderer.sortingOrder = Geometry.CalculateGroundSorting (_shadow.position.y, floor - idxFloorDef, -0.4f) + Geometry.SortingOffset;

        float heightDifferenceDef = _currentHeightOffset + idxFloorDef * _floorHeight;
        float shadowAlphaDef = Mathf.Clamp (1.0f - (heightDifferenceDef / 3), 0.7f, 1.0f);
        _shadowColor.a = shadowAlphaDef;
        _shadow.localScale = Vector3.one * shadowAlphaDef * _shadowScale;
        _shadowSpriteRenderer.color = _shadowColor;
    }

    public void MakePlayerFaceDirection(InputManager.DireccionesPad currentDirection)
    {
        _currentDirection = (int) currentDirection;
        _animator.SetBool("Caminando", false);
        _animator.SetFloat("Direccion", ((int) currentDirection));
    }

    public void MakePlayerStartJumpAnim()
    {
        _animator.ResetTrigger("EmpezarSaltar");
        _animator.SetTrigger("EmpezarSaltar");
        _animator.SetBool("EnSuelo", false);
    }
    public void MakePlayerStartFallingAnim()
    {
        _animator.SetBool("Cayendo", true);
    }
    public void MakePlayerStartLandAnim()
    {
        _animator.SetBool("Cayendo", false);
        _animator.SetBool("EnSuelo", true);
    }

    public void MoveBackwards (float backwardSpeed, float time)
    {
        StartCoroutine(moveBack(backwardSpeed, time));
    }

    /// <summary>
    /// Pushes the player opposite the last shown direction for the given time: _lastDirection 7
    /// gives 11, which wraps to 3. Each frame runs FreeFall and moves groundedPosition directly,
    /// with no edge or obstacle checks, while Update keeps running alongside.
    /// </summary>
    IEnumerator moveBack(float backwardSpeed, float time)
    {
        int backwardDirection = _lastDirection + 4; // Se elige direccion en sentido opuesto
        if (backwardDirection > 8) backwardDirection -= 8;

        _lastDirection = backwardDirection;
        _currentDirection = 0;
        _currentVerticalSpeed = 0.0f;

        while (time > 0)
        {
            FreeFall();
            _stepDirection = GetPhysicalDirection(backwardDirection);
            _destinationPosition = groundedPosition + _stepDirection * Time.deltaTime * backwardSpeed;

            transform.position = _destinationPosition + Vector3.up * _currentHeightOffset;
            groundedPosition = _destinationPosition;
            time -= Time.deltaTime;
            DrawShadow();

            yield return null;
        }
    }

    /// <summary>
    /// Marks the player grounded at the given position and floor and switches the level state back
    /// to ON_LAND; the next FreeFall re-checks the tile there.
    /// </summary>
    public void Respawn (Vector3 respawnPosition, int respawnFloor)
    {
        floor = respawnFloor;
        _grounded = true;
        groundedPosition = respawnPosition;
        transform.position = groundedPosition;

        _levelManager.playerState = LevelManager.PlayerState.ON_LAND;
    }

    /// <summary>
    /// Always points _currentDirection at the last requested direction, even when no jump starts.
    /// An automatic jump uses _initialJumpSpeed / 1.7 (11 gives about 6.47) with no turbo or
    /// animation. A deliberate jump uses full speed, enables turbo and plays the jump sound and
    /// animation.
    /// </summary>
    public bool StartJump (bool autoStarted = false)
    {
        bool jumpStarted = false;

        _currentDirection = _lastTargetDirection;

        // Solo puede empezar un salto desde el suelo, y en el LM.onLand
        if (_grounded && _levelManager.playerState == LevelManager.PlayerState.ON_LAND)
        {
            if (autoStarted)
            {
                _currentVerticalSpeed = _initialJumpSpeed / 1.7f;
                _jumpTurboEnabled = false;
            }
            else
            {
                // Si hemos llegado hasta aquí, el jugador desea saltar conscientemente
                MusicManager.PlayEffect("jump");
                _animator.ResetTrigger("EmpezarSaltar");
                _animator.SetTrigger("EmpezarSaltar");
                _animator.SetBool("EnSuelo", false);

                _currentVerticalSpeed = _initialJumpSpeed;
                _jumpTurboEnabled = true;
            }

            _grounded = false;
            jumpStarted = true;
        }

        return jumpStarted;
    }

    public Vector3 GetPhysicalDirection(int direccion)
    {
        return _directions[direccion];
    }

    public int GetNumberedDirection()
    {
        return _currentDirection;
    }

    public void playMorirBarco()
    {
        _animator.SetTrigger("MorirBarco");
    }

    public void revivirDeBarco()
    {
        _animator.SetTrigger("RevivirDeBarco");
    }

    /// <summary>
    /// Platforms are added once, and onMovingPlatform stays true while any remain, which blocks
    /// save points in Update.
    /// </summary>
    public void addMovingPlatform(MovingPlatform platformToAdd)
    {
        if (!movingPlatformsList.Contains(platformToAdd)) movingPlatformsList.Add(platformToAdd);
        onMovingPlatform = true;
    }

    public void removeMovingPlatform(MovingPlatform platformToRemove)
    {
        if (movingPlatformsList.Contains(platformToRemove)) movingPlatformsList.Remove(platformToRemove);
        onMovingPlatform = movingPlatformsList.Count > 0;
    }

    /// <summary>
    /// Only the first listed platform carries the player, and only while grounded; direction is
    /// added to groundedPosition as a displacement.
    /// </summary>
    public void setMovingPlatformDir(Vector3 direction, MovingPlatform movingPlatform)
    {
        if (_grounded && movingPlatformsList.Count > 0 && movingPlatformsList[0] == movingPlatform) groundedPosition += direction;
    }

    public void resetPlayerScale()
    {
        transform.localScale = playerStandardScale;
    }
}
