using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Beside the Tile of a breakable tile. Stepping on it starts the crumble; when it ends the
/// collider is switched off and the player falls through. Every breakable tile is listed in
/// AllTiles, so LevelManager can call reactivateTile on all of them on a respawn.
/// </summary>
public class TileBreakable : MonoBehaviour
{
    public static List<TileBreakable> AllTiles = new List<TileBreakable>();

    [Header("Breakable")]
    [Tooltip("Segundos que tarda en caer desde que se pisa")]
    public float timeToBreak = 0.6f;
    [Tooltip("Alpha que le queda al tile justo antes de caer")]
    public float alphaBeforeBreak = 0.3f;
    public ParticleSystem breakFX;

    private bool _broken;
    private bool _colliderWasEnabled;
    private Collider2D _tileCollider;
    private List<SpriteRenderer> _renderers = new List<SpriteRenderer>();
    private Color[] _colors;
    private bool[] _renderersWereEnabled;

    private void Awake()
    {
        _tileCollider = GetComponent<Collider2D>();
        if (!AllTiles.Contains(this)) AllTiles.Add(this);
    }

    private void OnDestroy()
    {
        AllTiles.Remove(this);
    }

    /// <summary>
    /// Called every frame the player stands on it: only the first call does anything.
    /// </summary>
    public void breakTile()
    {
        if (_broken) return;
        _broken = true;

        // Renderers are read now, because decorations are added after Awake.
        GetComponentsInChildren<SpriteRenderer>(true, _renderers);
        _colors = new Color[_renderers.Count];
        _renderersWereEnabled = new bool[_renderers.Count];
        for (int i = 0; i < _renderers.Count; i++)
        {
            _colors[i] = _renderers[i].color;
            _renderersWereEnabled[i] = _renderers[i].enabled;
        }
        if (_tileCollider) _colliderWasEnabled = _tileCollider.enabled;

        MusicManager.PlayEffect("break wood");
        StartCoroutine(Crumble());
    }

    IEnumerator Crumble()
    {
        float time = 0f;
        while (time < timeToBreak)
        {
            time += Time.deltaTime;
            float alpha = Mathf.Lerp(1f, alphaBeforeBreak, time / timeToBreak);
            setAlpha(alpha);
            yield return null;
        }

        // Sin collider deja de sostener al jugador
        if (_tileCollider) _tileCollider.enabled = false;
        for (int i = 0; i < _renderers.Count; i++)
        {
            if (_renderers[i]) _renderers[i].enabled = false;
        }
        if (breakFX) breakFX.Play();
    }

    /// <summary>
    /// Puts the tile back as it was before it was stepped on.
    /// </summary>
    public void reactivateTile()
    {
        if (!_broken) return;
        StopAllCoroutines();
        _broken = false;

        if (_tileCollider) _tileCollider.enabled = _colliderWasEnabled;
        for (int i = 0; i < _renderers.Count; i++)
        {
            if (!_renderers[i]) continue;
            _renderers[i].color = _colors[i];
            _renderers[i].enabled = _renderersWereEnabled[i];
        }
        if (breakFX) breakFX.Stop();
    }

    private void setAlpha(float alpha)
    {
        for (int i = 0; i < _renderers.Count; i++)
        {
            if (!_renderers[i]) continue;
            Color color = _colors[i];
            color.a = _colors[i].a * alpha;
            _renderers[i].color = color;
        }
    }
}
