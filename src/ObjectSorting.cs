using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Sorts an object's renderers by the row and floor it stands on, the same way PlayerSorting does
/// for the player. Renderers keep their offsets from the prefab, because only the change of order
/// is applied. The shadow (ObjectShadow) sorts itself and is left out.
/// </summary>
public class ObjectSorting : MonoBehaviour
{
    public bool moveable;
    int _floor;
    int _sortingOrder;

    private List<Renderer> _renderers;

    void Start()
    {
        RefreshFloorInfo();
    }

    /// <summary>
    /// Reads the floor of the InGameObject it belongs to and sorts again at once.
    /// </summary>
    public void RefreshFloorInfo()
    {
        InGameObject inGameObject = GetComponentInParent<InGameObject>();
        if (inGameObject)
        {
            _floor = inGameObject.floor;
        }
        Sort();
    }

    void OnEnable()
    {
        StartCoroutine(Resort());
    }

    void OnDisable()
    {
        StopAllCoroutines();
    }

    /// <summary>
    /// Sorts after the first frame (the object may have been placed after OnEnable) and then every
    /// frame while it is moveable.
    /// </summary>
    IEnumerator Resort()
    {
        do
        {
            yield return null;
            Sort();
        } while (moveable);
    }

    private void Sort()
    {
        if (_renderers == null)
        {
            CollectRenderers();
        }

        int newSortingOrder = Geometry.CalculateGroundSorting(transform.position.y, _floor, -0.4f) + Geometry.SortingOffset;
        int delta = newSortingOrder - _sortingOrder;
        _sortingOrder = newSortingOrder;

        foreach (Renderer objectRenderer in _renderers)
        {
            if (objectRenderer) objectRenderer.sortingOrder += delta;
        }
    }

    private void CollectRenderers()
    {
        _renderers = new List<Renderer>();
        GetComponentsInChildren<Renderer>(true, _renderers);
        // Fuera las sombras y lo que ordena otro ObjectSorting de un hijo
        _renderers.RemoveAll(r => r.GetComponent<ObjectShadow>() != null || sortingOwner(r.transform) != this);
    }

    /// <summary>
    /// The nearest ObjectSorting from the renderer up, active or not.
    /// </summary>
    private static ObjectSorting sortingOwner(Transform rendererTransform)
    {
        for (Transform t = rendererTransform; t != null; t = t.parent)
        {
            ObjectSorting sorting = t.GetComponent<ObjectSorting>();
            if (sorting != null) return sorting;
        }
        return null;
    }
}
