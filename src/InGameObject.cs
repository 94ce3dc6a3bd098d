/*
 * Base class for placed level objects. It holds the floor an object sits on, its allowed floor
 * gap, its type and an optional help bubble. OnPlayerEnter and OnPlayerExit toggle IsActive and
 * fade the bubble in or out; enter also fires the animator trigger when an Animator is present.
 */
using UnityEngine;

public abstract class InGameObject : MonoBehaviour {

    [Header("In Game Object")]
    public int floor;
    public int floorMargin;

    /// <summary>
    /// Unity saves enum fields by numeric value, so inserting a member before existing ones changes
    /// what placed objects read. Add new members at the end.
    /// </summary>
    public enum InGameObjectType
    {
        DOCK,
        CARNIVOROUSPLANT,
        MINES,
        CANNON,
        CANNON_GROUP,
        PROJECTILE,
        DOOR,
        SWITCH,
        MOVING_PLATFORM,
        CHEST,
        BARRIER,
        KEY,
        CRYSTAL,
        HOUSE,
        CHECKPOINT,
        BOX,
        VASE,
        BARREL,
        COIN,
        COLLECTIBLE,
        BOMBARDMENT_ZONE,
        BOMBARDMENT_DANGER_ZONE,
        MANIVELA,
        THROW_STONE,
        BREAKABLE_WALL,
        USABLE_CANNON,
        ROPE,
        HANDLE,
        DROPPED_CANNONBALL,
        SABIO,
        BOAT,
        AQUATIC_COIN,
        PROJECTILE_STOPPER,
        PALM_TREE,
        MOVING_SPIKED_BALL,
        BOMBARDMENT_POINT,
        SCRUB_BROWN,
        SCRUB_GREEN,
        SCRUB_PURPLE,
        WATER_ROCK1,
        WATER_ROCK2,
        WATER_ROCK3,
        ROOTS,
        STARFISH,
        SHELL1,
        SHELL2,
        VOLCANIC_TREE,
        VOLCAN,
        SHELL3,
        FLOATING_TILE_SHADOW,
        DANGERLAVA,

        VOLCAN2,

        MAP_CENTER,

        HELP_MOVE,
        HELP_BREAK,
        HELP_JUMP,
        HELP_OLDMAN,
        BOAT_BLOCKER
    }

    [Header("Help bubble")]
    public BubbleImageType bubbleImageType;

    public InGameObjectType objectType;
    public bool IsActive;

    [HideInInspector]
    public int objectID;

    protected Animator _anim;

    void Start()
    {
        _anim = GetComponent<Animator>();
    }
    /// <summary>
    /// DEvuelve si la distacnia es suficiente para estar interactuando
    /// Si el margén de error para el floor es 0 y el floor es igual devuelve true,
    /// Si el floor supera el margen es false
    /// </summary>
    /// <returns></returns>
    public bool CheckFloor(int playerFloor, int floorGap)
    {
        // This is true only when the gap is within floorMargin and the player's floor minus the
        // gap equals this floor. For floor 2 and margin 1, player floor 3 with gap 1 passes, but
        // gap 0 or gap 2 fails.
        if (floorGap > floorMargin || playerFloor - floorGap != floor)
            return false;

        return true;
    }

    public virtual void OnPlayerEnter()
    {
        IsActive = true;

        if (bubbleImageType != BubbleImageType.None)
        {
            HelpBubbleManager.Instance.fadeInBubble(bubbleImageType);
        }
        // Objects without an Animator skip the trigger.
        if (_anim)
        {
            _anim.SetTrigger("PlayerEntered");
        }
    }

    public virtual void OnPlayerExit()
    {


        if (bubbleImageType != BubbleImageType.None)
        {
            HelpBubbleManager.Instance.fadeOutBubble();
        }

        IsActive = false;


    }
}
