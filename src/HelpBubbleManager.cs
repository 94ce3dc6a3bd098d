using UnityEngine;
using System.Collections;
using UnityEngine.UI;

/// <summary>
/// Shows a help bubble image over three background sprites with a black shadow copy, fading alpha
/// in and out.
/// </summary>
public class HelpBubbleManager : MonoBehaviour
{
    static private HelpBubbleManager s_helpBubble = null;
    public BubbleImagesSO bubbleImagesSO;
    public SpriteRenderer backgroundSpriteRenderer;
    public SpriteRenderer backgroundSpriteRenderer2;
    public SpriteRenderer backgroundSpriteRenderer3;
    public SpriteRenderer imageSpriteRenderer;
    public SpriteRenderer imageSpriteRenderer2;

    bool bubbleIsShow;

    public float fadeInSpeed = 0.5f;
    public float fadeOutSpeed = 0.5f;

    public static HelpBubbleManager Instance
    {
        get { return s_helpBubble; }
    }

    void Awake()
    {
        // The last instance to wake replaces the static reference, with no persistence across
        // scenes.
        s_helpBubble = this;

    }

    public void fadeInBubble(BubbleImageType imageType)
    {
        imageSpriteRenderer.sprite = bubbleImagesSO.getSpriteFromType(imageType);
        imageSpriteRenderer2.sprite = bubbleImagesSO.getSpriteFromType(imageType);

        if (!bubbleIsShow)
        {
            // A fade-in only stops running fades when the bubble is hidden, so a running fade-out
            // is cancelled.
            StopAllCoroutines();
            StartCoroutine(FadeInBanner());
        }
    }

    public void fadeOutBubble()
    {
        StopAllCoroutines();
        StartCoroutine(FadeOutBanner());
    }


    IEnumerator FadeInBanner()
    {
        // Set at the start of the fade, so a second call during the fade does not stop it.
        bubbleIsShow = true;
        Color newBannerColor = backgroundSpriteRenderer.color;
        Color newImageColor = imageSpriteRenderer.color;

        // Alpha rises by fadeInSpeed per second: at 0.5 a full fade from 0 takes two seconds.
        while (backgroundSpriteRenderer.color.a < 1)
        {
            newBannerColor = backgroundSpriteRenderer.color;
            newImageColor = imageSpriteRenderer.color;
            newBannerColor.a += Time.deltaTime * fadeInSpeed;
            newImageColor.a += Time.deltaTime * fadeInSpeed;
            backgroundSpriteRenderer.color = newBannerColor;
            backgroundSpriteRenderer2.color = newBannerColor;
            backgroundSpriteRenderer3.color = newBannerColor;
            imageSpriteRenderer.color = newImageColor;

            // The shadow sprite copies the image alpha but is always black.
            Color _negroSombra = newImageColor;
            _negroSombra.r = 0f;
            _negroSombra.g = 0f;
            _negroSombra.b = 0f;
            imageSpriteRenderer2.color = _negroSombra;


            yield return null;
        }


        // The last step can overshoot 1, so the final alpha is set exactly.
        newBannerColor.a = 1;
        newImageColor.a = 1;
        backgroundSpriteRenderer.color = newBannerColor;
        backgroundSpriteRenderer2.color = newBannerColor;
        backgroundSpriteRenderer3.color = newBannerColor;
        imageSpriteRenderer.color = newImageColor;

        Color _negroSombra2 = newImageColor;
        _negroSombra2.r = 0f;
        _negroSombra2.g = 0f;
        _negroSombra2.b = 0f;
        imageSpriteRenderer2.color = _negroSombra2;

    }

    IEnumerator FadeOutBanner()
    {
        bubbleIsShow = false;
        Color newBannerColor = backgroundSpriteRenderer.color;
        Color newImageColor = imageSpriteRenderer.color;

        

        // Stops at 0.02 rather than 0, then snaps to 0 below, so float steps cannot leave the loop
        // running.
        while (backgroundSpriteRenderer.color.a > 0.02f)
        {
            newBannerColor = backgroundSpriteRenderer.color;
            newImageColor = imageSpriteRenderer.color;
            newBannerColor.a -= Time.deltaTime * fadeOutSpeed;
            newImageColor.a -= Time.deltaTime * fadeOutSpeed;
            backgroundSpriteRenderer.color = newBannerColor;
            backgroundSpriteRenderer2.color = newBannerColor;
            backgroundSpriteRenderer3.color = newBannerColor;
            imageSpriteRenderer.color = newImageColor;

            Color _negroSombra = newImageColor;
            _negroSombra.r = 0f;
            _negroSombra.g = 0f;
            _negroSombra.b = 0f;
            imageSpriteRenderer2.color = _negroSombra;


            yield return null;
        }
        newBannerColor.a = 0;
        newImageColor.a = 0;
        backgroundSpriteRenderer.color = newBannerColor;
        backgroundSpriteRenderer2.color = newBannerColor;
        backgroundSpriteRenderer3.color = newBannerColor;
        imageSpriteRenderer.color = newImageColor;

        Color _negroSombra2 = newImageColor;
        _negroSombra2.r = 0f;
        _negroSombra2.g = 0f;
        _negroSombra2.b = 0f;
        imageSpriteRenderer2.color = _negroSombra2;

    }
}
