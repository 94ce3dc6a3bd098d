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
        Color newTextColor = imageSpriteRenderer.color;

        // Alpha rises by fadeInSpeed per second: at 0.5 a full fade from 0 takes two seconds.
        while (backgroundSpriteRenderer.color.a < 1)
        {
            newBannerColor = backgroundSpriteRenderer.color;
            newTextColor = imageSpriteRenderer.color;
            newBannerColor.a += Time.deltaTime * fadeInSpeed;
            newTextColor.a += Time.deltaTime * fadeInSpeed;
            backgroundSpriteRenderer.color = newBannerColor;
            backgroundSpriteRenderer2.color = newBannerColor;
            backgroundSpriteRenderer3.color = newBannerColor;
            imageSpriteRenderer.color = newTextColor;

            // The shadow sprite copies the image alpha but is always black.
            Color _negroSombra = newTextColor;
            _negroSombra.r = 0f;
            _negroSombra.g = 0f;
            _negroSombra.b = 0f;
            imageSpriteRenderer2.color = _negroSombra;


            yield return null;
        }


        // The last step can overshoot 1, so the final alpha is set exactly.
        newBannerColor.a = 1;
        newTextColor.a = 1;
        backgroundSpriteRenderer.color = newBannerColor;
        backgroundSpriteRenderer2.color = newBannerColor;
        backgroundSpriteRenderer3.color = newBannerColor;
        imageSpriteRenderer.color = newTextColor;

        Color _negroSombra2 = newTextColor;
        _negroSombra2.r = 0f;
        _negroSombra2.g = 0f;
        _negroSombra2.b = 0f;
        imageSpriteRenderer2.color = _negroSombra2;

    }

    IEnumerator FadeOutBanner()
    {
        bubbleIsShow = false;
        Color newBannerColor = backgroundSpriteRenderer.color;
        Color newTextColor = imageSpriteRenderer.color;

        

        // Stops at 0.02 rather than 0, then snaps to 0 below, so float steps cannot leave the loop
        // running.
        while (backgroundSpriteRenderer.color.a > 0.02f)
        {
            newBannerColor = backgroundSpriteRenderer.color;
            newTextColor = imageSpriteRenderer.color;
            newBannerColor.a -= Time.deltaTime * fadeOutSpeed;
            newTextColor.a -= Time.deltaTime * fadeOutSpeed;
            backgroundSpriteRenderer.color = newBannerColor;
            backgroundSpriteRenderer2.color = newBannerColor;
            backgroundSpriteRenderer3.color = newBannerColor;
            imageSpriteRenderer.color = newTextColor;

            Color _negroSombra = newTextColor;
            _negroSombra.r = 0f;
            _negroSombra.g = 0f;
            _negroSombra.b = 0f;
            imageSpriteRenderer2.color = _negroSombra;


            yield return null;
        }
        newBannerColor.a = 0;
        newTextColor.a = 0;
        backgroundSpriteRenderer.color = newBannerColor;
        backgroundSpriteRenderer2.color = newBannerColor;
        backgroundSpriteRenderer3.color = newBannerColor;
        imageSpriteRenderer.color = newTextColor;

        Color _negroSombra2 = newTextColor;
        _negroSombra2.r = 0f;
        _negroSombra2.g = 0f;
        _negroSombra2.b = 0f;
        imageSpriteRenderer2.color = _negroSombra2;

    }
}
