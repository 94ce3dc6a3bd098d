using UnityEngine;

/// <summary>
/// Animates a liquid surface by moving its material's texture offset: the texture is a sheet of
/// AnimTileX by AnimTileY frames, played left to right and top to bottom at animSpeedFPS, while
/// the whole surface drifts at scrollSpeed.
/// </summary>
public class LiquidAnim : MonoBehaviour
{
    [Header("Frames")]
    public int AnimTileX = 1;
    public int AnimTileY = 1;
    public float animSpeedFPS = 10f;
    public int framesCount = 1;

    [Header("Scroll")]
    [Tooltip("Tamaño en unidades del mundo que cubre la textura")]
    public Vector2 textureSize = new Vector2(1, 1);
    [Tooltip("Unidades del mundo por segundo")]
    public Vector2 scrollSpeed = Vector2.zero;

    private Renderer _renderer;
    private float _animTime;
    private Vector2 _scroll = Vector2.zero;

    private void Awake()
    {
        _renderer = GetComponent<Renderer>();
    }

    private void Update()
    {
        if (!_renderer) return;

        int tilesX = Mathf.Max(AnimTileX, 1);
        int tilesY = Mathf.Max(AnimTileY, 1);
        int frames = Mathf.Min(Mathf.Max(framesCount, 1), tilesX * tilesY);

        // Current frame of the sheet; with no speed it stays on the first one.
        _animTime += Time.deltaTime;
        int frame = 0;
        if (animSpeedFPS > 0)
        {
            frame = Mathf.FloorToInt(_animTime * animSpeedFPS) % frames;
        }

        Vector2 frameSize = new Vector2(1f / tilesX, 1f / tilesY);
        Vector2 frameOffset = new Vector2((frame % tilesX) * frameSize.x, 1f - frameSize.y - (frame / tilesX) * frameSize.y);

        // Scroll in fractions of the texture, kept within 0..1
        if (textureSize.x != 0) _scroll.x = wrap(_scroll.x + scrollSpeed.x / textureSize.x * Time.deltaTime);
        if (textureSize.y != 0) _scroll.y = wrap(_scroll.y + scrollSpeed.y / textureSize.y * Time.deltaTime);

        Material material = _renderer.material;
        material.mainTextureScale = frameSize;
        material.mainTextureOffset = new Vector2(frameOffset.x + _scroll.x * frameSize.x, frameOffset.y + _scroll.y * frameSize.y);
    }

    private static float wrap(float value)
    {
        return value - Mathf.FloorToInt(value);
    }
}
