using UnityEngine;

/// <summary>
/// A number tile of the maths puzzle, pooled by MathManager. It belongs to a place from
/// Initialize until Disable; in between it can be dragged or flown into a hole and back.
/// </summary>
public class MathTile : MonoBehaviour
{
    public enum TileState
    {
        disabled,   // Libre en el pool
        arriving,   // Volando a su sitio
        stopped,    // En su sitio
        drag,       // Siendo arrastrada
        flyback,    // Volviendo a su sitio
        flyforward, // Volando a un hueco
        set,        // En un hueco
        leaving     // Saliendo del tablero
    }

    [Tooltip("Layers of the holes' colliders")]
    public LayerMask holesMask;

    [Tooltip("Shows the value. Left empty, the first EasyFontTextMesh in the children")]
    public EasyFontTextMesh valueText;

    [Tooltip("Shown on gold (x2), diamond (x3) and clock tiles")]
    public GameObject goldGO, diamondGO, clockGO;

    //Velocidad a la que viajan de un sitio a otro
    const float _flightSpeed = 15;

    TileState _state;
    Collider2D _collider;
    MathOperation _mathOperation;

    MathTilePlace _place;
    MathHole _hole;

    int _value;
    int _multiplier = 1;
    bool _clock;
    bool _prefill;

    //Vuelo en curso
    Vector3 _flightOrigin;
    Vector3 _flightDestination;
    float _flightProgress;
    float _flightProgressSpeed;

    //Offset de movimiento del dedo para no mover del sitio la loseta con dedos gordos
    Vector3 _dragOffset = Vector3.zero;

    public int Value => _value;
    public int Multiplier => _multiplier;
    public bool Clock => _clock;

    /// <summary>Flown into its hole by the round; it cannot be taken out.</summary>
    public bool Prefill => _prefill;

    /// <summary>Landed in a hole.</summary>
    public bool InHole => _state == TileState.set;

    void Awake()
    {
        _collider = GetComponent<Collider2D>();

        if (valueText == null)
            valueText = GetComponentInChildren<EasyFontTextMesh>(true);

        ShowBonus();
        RefreshCollider();
    }

    MathOperation Operation
    {
        get
        {
            if (_mathOperation == null)
                _mathOperation = FindObjectOfType<MathOperation>();
            return _mathOperation;
        }
    }

    /// <summary>
    /// Takes the place if the tile is free, and flies to it. False while the tile is still in use
    /// (on the board or leaving it).
    /// </summary>
    public bool Initialize(MathTilePlace place, int value, int multiplier, bool clock)
    {
        if (_state != TileState.disabled)
            return false;

        if (!gameObject.activeSelf)
            gameObject.SetActive(true);

        _place = place;
        place.Tile = this;
        _hole = null;
        _prefill = false;

        _value = value;
        _multiplier = multiplier;
        _clock = clock;

        if (valueText != null)
            valueText.Text = value.ToString();
        ShowBonus();

        Fly(place.transform.position, TileState.arriving);
        return true;
    }

    /// <summary>
    /// The round fills a prefilled hole with this tile; the tile stays there until the operation
    /// is solved.
    /// </summary>
    public void AutoFly(MathHole hole)
    {
        if (_state == TileState.disabled || _state == TileState.leaving)
            return;

        LeaveHole();
        _prefill = true;
        FlyToHole(hole);
    }

    /// <summary>
    /// Leaves the board flying to the point, and frees its place and hole at once.
    /// </summary>
    public void Disable(Vector3 exitPoint)
    {
        if (_state == TileState.disabled || _state == TileState.leaving)
            return;

        if (_place != null && _place.Tile == this)
            _place.Tile = null;
        _place = null;

        LeaveHole();
        _prefill = false;

        if (isActiveAndEnabled)
        {
            Fly(exitPoint, TileState.leaving);
        }
        else
        {
            transform.position = exitPoint;
            _state = TileState.disabled;
            RefreshCollider();
        }
    }

    /// <summary>
    /// Gamepad: a tile on its place goes to the first free hole; a tile the player put in a hole
    /// goes back.
    /// </summary>
    public void GamepadSelect()
    {
        if (_state == TileState.stopped || _state == TileState.arriving || _state == TileState.flyback)
        {
            MathHole hole = Operation != null ? Operation.GetFreeHole() : null;

            if (hole != null)
                FlyToHole(hole);
        }
        else if ((_state == TileState.set || _state == TileState.flyforward) && !_prefill)
        {
            FlyBack();
        }
    }

    public bool Grab(Vector3 grabPoint)
    {
        if (!CanBeGrabbed())
            return false;

        // Taken out of a hole, the hole is free again.
        LeaveHole();

        _state = TileState.drag;
        _dragOffset = grabPoint - transform.position;
        _dragOffset.z = 0;
        return true;
    }

    public void Drag(Vector3 dragPoint)
    {
        if (_state == TileState.drag)
        {
            Vector3 pos = dragPoint - _dragOffset;
            pos.z = transform.position.z;
            transform.position = pos;
        }
    }

    /// <summary>
    /// Dropped on a hole that is not prefilled, the tile goes in (a tile already there goes back
    /// to its place); anywhere else it flies back.
    /// </summary>
    public void Release()
    {
        if (_state != TileState.drag)
            return;

        Collider2D holeCollider = Physics2D.OverlapPoint(transform.position, holesMask);
        MathHole hole = holeCollider ? holeCollider.GetComponent<MathHole>() : null;

        if (hole != null && !hole.Prefilled && (hole.Empty || !hole.Tile.Prefill))
        {
            FlyToHole(hole);
        }
        else
        {
            FlyBack();
        }
    }

    /// <summary>
    /// Back to its place, out of any hole.
    /// </summary>
    public void FlyBack()
    {
        if (_state == TileState.disabled || _state == TileState.leaving)
            return;

        LeaveHole();
        _prefill = false;

        if (_place != null)
            Fly(_place.transform.position, TileState.flyback);
        else
            Disable(transform.position + Vector3.down * 20f);
    }

    void FlyToHole(MathHole hole)
    {
        // A tile already there goes back to its place.
        if (!hole.Empty && hole.Tile != this)
            hole.Tile.FlyBack();

        _hole = hole;
        hole.Tile = this;
        Fly(hole.transform.position, TileState.flyforward);
    }

    void LeaveHole()
    {
        if (_hole != null && _hole.Tile == this)
            _hole.Tile = null;
        _hole = null;
    }

    bool CanBeGrabbed()
    {
        return _state == TileState.arriving || _state == TileState.stopped || _state == TileState.flyback
            || (_state == TileState.set && !_prefill);
    }

    void RefreshCollider()
    {
        if (_collider != null)
            _collider.enabled = CanBeGrabbed();
    }

    void ShowBonus()
    {
        if (goldGO != null)
            goldGO.SetActive(_multiplier == 2);
        if (diamondGO != null)
            diamondGO.SetActive(_multiplier >= 3);
        if (clockGO != null)
            clockGO.SetActive(_clock);
    }

    void Fly(Vector3 destination, TileState flyingState)
    {
        _flightOrigin = transform.position;
        _flightDestination = destination;
        _flightDestination.z = transform.position.z;
        _flightProgress = 0f;

        // Speed turned into progress per second: 15 units/s over a 5-unit gap gives 3.
        float distance = (_flightDestination - _flightOrigin).magnitude;
        _flightProgressSpeed = distance > 0.001f ? _flightSpeed / distance : 1000f;

        _state = flyingState;
        RefreshCollider();
    }

    /// <summary>
    /// Flights run here rather than in coroutines, so a tile switched off mid-flight carries on
    /// when it is switched on again.
    /// </summary>
    void Update()
    {
        if (_state != TileState.arriving && _state != TileState.flyback && _state != TileState.flyforward && _state != TileState.leaving)
            return;

        _flightProgress = Mathf.Min(1f, _flightProgress + Time.deltaTime * _flightProgressSpeed);

        float step = _state == TileState.flyforward ? EffectSteps.EaseOut(_flightProgress) : EffectSteps.SmoothStep(_flightProgress);
        Vector3 pos = Vector3.Lerp(_flightOrigin, _flightDestination, step);
        pos.z = transform.position.z;
        transform.position = pos;

        if (_flightProgress >= 1f)
            Land();
    }

    void Land()
    {
        if (_state == TileState.flyforward)
        {
            _state = TileState.set;
            RefreshCollider();

            if (_hole != null && _hole.operation != null)
                _hole.operation.TileLanded();
            else if (Operation != null)
                Operation.TileLanded();
        }
        else if (_state == TileState.leaving)
        {
            _state = TileState.disabled;
            _multiplier = 1;
            _clock = false;
            ShowBonus();
            RefreshCollider();
        }
        else
        {
            _state = TileState.stopped;
            RefreshCollider();
        }
    }
}
