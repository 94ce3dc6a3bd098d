using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Named pools of prefab instances, found through the static Pools map.
/// </summary>
public class ObjectPool : MonoBehaviour
{
    public string _poolName;
    public GameObject _prefab;
    public int _objectCount;

    private GameObject[] _pool;
    private int nextIndex;

    public static Dictionary<string, ObjectPool> Pools;

    private void Awake()
    {
        // The first pool created makes the shared map and keeps its own object across scene loads.
        if (Pools == null)
        {
            DontDestroyOnLoad(gameObject);
            Pools = new Dictionary<string, ObjectPool>();
        }

        // A pool destroyed with its scene is replaced by the next one with its name.
        if (!Pools.ContainsKey(_poolName) || !Pools[_poolName])
        {
            Pools[_poolName] = this;

            if (_prefab != null)
            {
                _pool = new GameObject[_objectCount];
                StartCoroutine(instantiateObjects());
            }
        }
        else
        {
            // A pool with a name that is already registered removes only this component, leaving
            // the living pool with that name in use.
            Destroy(this);
        }
    }

    /// <summary>
    /// Spreads instantiation over frames, one object per frame starting on the next frame, to avoid
    /// a spike at load.
    /// </summary>
    private IEnumerator instantiateObjects()
    {
        yield return null;

        for (int i = 0; i < _objectCount; i++)
        {
            // A slot already handed out by GetGameObject is kept.
            if (!_pool[i])
            {
                _pool[i] = Instantiate(_prefab, transform);
                _pool[i].SetActive(false);
            }
            yield return null;
        }
    }

    public GameObject GetGameObject(Vector3 position)
    {
        if (_pool != null)
        {

            int i = nextIndex;
            // Round-robin reuse: once every slot has been handed out, the oldest object is moved
            // and returned again, even if it is still active.
            nextIndex = (nextIndex + 1) % _pool.Length;

            // A slot not made yet by instantiateObjects is made now.
            if (!_pool[i])
            {
                _pool[i] = Instantiate(_prefab, transform);
            }

            _pool[i].transform.position = position;
            _pool[i].SetActive(true);
            return _pool[i];
        }

        return null;
    }

    public void ResetPool()
    {
        if (_pool != null)
        {
            for (int i = 0; i < _pool.Length; i++)
            {
                _pool[i].SetActive(false);
            }
        }
    }
}
