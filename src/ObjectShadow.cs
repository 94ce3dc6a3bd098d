/*
 * Drops a shadow sprite from its object's floor down to the first tile beneath it that belongs to
 * the matching lower floor, and sets its sorting order from that ground height. The search runs
 * once, one frame after the shadow is enabled, or on every frame while moveable is set.
 */
using System.Collections;
using UnityEngine;

public class ObjectShadow : MonoBehaviour
{
    public bool moveable;
    int _floor;
    int _floorGap;

    SpriteRenderer _shadowSpriteRenderer;
    public LayerMask tilesMask;
    private Collider2D[] _floorColliders;
    Vector3 _currentPosition = Vector3.zero;

    void Start()
    {
        RefreshFloorInfo();
        _currentPosition = transform.position;
        _shadowSpriteRenderer = GetComponent<SpriteRenderer>();
    }

    public void RefreshFloorInfo()
    {
        // The floor comes from the nearest InGameObject up the hierarchy; without one, the last
        // value is kept, which is 0 at first.
        InGameObject inGameObject = GetComponentInParent<InGameObject>();
        if (inGameObject)
        {
            _floor = inGameObject.floor;
        }
    }

    void OnEnable()
    {
        // The coroutine yields before its first placement, so Start has set the floor and the
        // sprite renderer by then.
        StartCoroutine(Reposition());
    }

    void OnDisable()
    {
        StopAllCoroutines();
    }

    IEnumerator Reposition()
    {
        do {
            yield return null;
            // Undoes the previous placement's drop so the search starts again at the object's own
            // height.
            _currentPosition = transform.position;
            _currentPosition.y += _floorGap * Geometry.FloorHeight;
            _floorGap = 0;

            bool groundFound = false;
            while (!groundFound)
            {
                // Floor -2 ends the search without a tile check, so a floor 0 object with no tiles
                // below it settles two FloorHeights down.
                if (_floor - _floorGap == -2)
                {
                    groundFound = true;
                }
                else
                {
                    _floorColliders = Physics2D.OverlapPointAll(_currentPosition, tilesMask);
                    foreach (Collider2D floorCollider in _floorColliders)
                    {
                        // Every collider on tilesMask needs a Tile component; for an object on
                        // floor 3, a match at floor 1 means a gap of 2.
                        if (floorCollider.GetComponent<Tile>().floor == _floor - _floorGap)
                        {
                            groundFound = true;
                            break;
                        }
                    }
                }
                if (!groundFound)
                {
                    _currentPosition.y -= Geometry.FloorHeight;
                    _floorGap++;
                }
            }
            transform.position = _currentPosition;
            _shadowSpriteRenderer.sortingOrder = Geometry.CalculateGroundSorting(_currentPosition.y, _floor - _floorGap, -0.4f) + Geometry.SortingOffset;

        } while (moveable);
    }
}
