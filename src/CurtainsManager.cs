/*
 * Runs a loading overlay that persists across scenes: it closes over the screen, runs a callback
 * once fully closed, and opens again later. Each close request starts a coroutine that shows
 * loadingCanvas, plays a fade-in animation and polls a flag. animCurtainsAreClosed sets that flag,
 * and then the action runs. The OpenCurtains variants play the fade-out, and animCurtainsAreOpened
 * hides the canvas. A new close request stops any pending one, so only the latest action runs.
 */
using System.Collections;
using UnityEngine;

public class CurtainsManager : MonoBehaviour
{
    public delegate void ActionWhenClosedDelegate();

    /// <summary>
    /// Static flag shared across scenes: the first instance becomes the singleton, and every later
    /// copy destroys itself in Awake.
    /// </summary>
    private static bool created = false;
    static CurtainsManager s_curtainsManager = null;

	public static CurtainsManager Instance {
		get {
			return s_curtainsManager;
		}
	}

    [HeaderAttribute("Loading")]
    public GameObject loadingCanvas;
    public GameObject loadingScene;
    public Animator villianAnimator;
    public Transform imageToRotate;

    /// <summary>
    /// Set by animCurtainsAreClosed; the close coroutines check it every frame.
    /// </summary>
    bool curtainsAreClosed = false;
    bool closingCurtains = false;
    /// <summary>
    /// Each rotate step turns by Time.deltaTime times rotateSpeed, which gives roughly 80 degrees
    /// per second at the default.
    /// </summary>
    float waitForNextRotate = 0.01f;
    public float rotateSpeed = 80f;

    Vector3 vectorForward = Vector3.forward;
    Coroutine closeRoutine;

    void Awake()
    {
        if (!created)
        {
            s_curtainsManager = this;
            DontDestroyOnLoad(gameObject);
            created = true;
        }
        else
        {
            Destroy(gameObject);
        }
    }

	// Use this for initialization
	void Start ()
    {
        closingCurtains = false;
    }

    public void ActivateCurtainsAndDo(ActionWhenClosedDelegate action)
    {
        if (closingCurtains)
        {
            // Stops the close still running, so only the last action runs.
            StopCoroutine(closeRoutine);
        }

        closeRoutine = StartCoroutine(CloseCourtains(action));
    }

    public void ActivateCurtainsWithSceneAndDo(ActionWhenClosedDelegate action)
    {
        if (closingCurtains)
        {
            StopCoroutine(closeRoutine);
        }

        closeRoutine = StartCoroutine(CloseCourtainsWithScene(action));
    }


    public void OpenCurtains()
    {
        GetComponent<Animator>().Play("FadeOutLoadingCanvas", -1, 0f);
        // Marks no close as pending, so the next close request does not try to stop closeRoutine.
        closingCurtains = false;
    }

    public void OpenCurtainsWithScene()
    {
        GetComponent<Animator>().Play("FadeOutLoadingCanvasWithScene", -1, 0f);
        closingCurtains = false;
    }

    IEnumerator CloseCourtainsWithScene(ActionWhenClosedDelegate action)
    {
        // Reset before the animation starts, so a true left over from an earlier close does not
        // release the wait at once.
        curtainsAreClosed = false;
        closingCurtains = true;
        loadingCanvas.SetActive(true);

        villianAnimator.Play("VillainIddle", -1, 0f);
        // The sound sequence runs as its own coroutine and keeps playing even if this close is
        // replaced.
        StartCoroutine(PlayEffect());
        GetComponent<Animator>().Play("FadeInLoadingCanvasWithScene", -1, 0f);

        // If animCurtainsAreClosed is never called, the action never runs.
        while (!curtainsAreClosed)
        {
            yield return null;
        }

        if (action != null)
        {
            action();
        }
        yield return null;
    }

    IEnumerator CloseCourtains(ActionWhenClosedDelegate action)
    {
        curtainsAreClosed = false;
        closingCurtains = true;
        loadingCanvas.SetActive(true);

        // The spinner keeps turning until animCurtainsAreOpened hides the loading canvas.
        StartCoroutine(Rotar());
        GetComponent<Animator>().Play("FadeInLoadingCanvas", -1, 0f);

        while (!curtainsAreClosed)
        {
            yield return null;
        }

        if (action != null)
        {
            action();
        }
        yield return null;
    }

    public void animCurtainsAreClosed()
    {
        curtainsAreClosed = true;
    }

    public void animCurtainsAreOpened()
    {
        // Hiding the canvas also ends the Rotar loop.
        loadingCanvas.SetActive(false);
    }

    public void animStartSceneAnim()
    {
        villianAnimator.Play("VillainHechizo", - 1, 0f);
    }

    IEnumerator Rotar()
    {
        // activeInHierarchy becomes false once loadingCanvas or any of its parents is disabled.
        while(loadingCanvas.activeInHierarchy)
        {
            imageToRotate.Rotate(vectorForward * Time.deltaTime * rotateSpeed);
            yield return new WaitForSeconds(waitForNextRotate);
        }
    }

    IEnumerator PlayEffect()
    {
        // The effects start at 0, 1.8, 2.3, 2.8 and 4.3 seconds.
        MusicManager.PlayEffect("loading music");
        yield return new WaitForSeconds(1.8f);
        MusicManager.PlayEffect("loading gem");
        yield return new WaitForSeconds(0.5f);
        MusicManager.PlayEffect("loading laught");
        yield return new WaitForSeconds(0.5f);
        MusicManager.PlayEffect("loading seagull");
        yield return new WaitForSeconds(1.5f);
        MusicManager.PlayEffect("loading seagull");
    }
}
