/*
 * Base class for objects the player can press or that other objects trigger. Start links an object
 * to its objectToActivate by raising that target's required count and adding itself to the
 * target's list; subclasses implement Activate. Entering range on land shows the pressable part
 * and starts a pulsing scale on the pivot. Leaving hides the prompt and lets the pulse shrink
 * back.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public abstract class InteractuableObject : InGameObject
{

    [Header("Interactuable Object")]
    public GameObject pressablePart;

    public GameObject ActivationRange;

    [Header("Activation")]
    public bool remotelyActivated;

    [Tooltip("Use if the when activating this object activates another")]
    public InteractuableObject objectToActivate;

    /// <summary>
    /// This list is filled by linkers' Start calls, not in the Inspector.
    /// </summary>
    internal List<InteractuableObject> objectsThatActivateMe = new List<InteractuableObject>();
       
    [Header("Quick Time Event")]
    public QuickTimeEventManager.QuickTimeEvents quickTimeEvent;

    [HideInInspector]
    public int objectToActivateID;

    [Header("Default highlight")]
    [Tooltip("Use when highlight is default")]
    public GameObject pivote;
    public GameObject highlightHalo;
    public bool highlightOnlyY = false;
    internal Transform objectTransform;

    public float scaleMultiplier = 1.1f;
    public float scaleSpeed = 0.5f;
    internal Vector2 initialScale;
    internal Vector2 targetScale;
    internal bool palpitando;
    Coroutine pulseRoutine;

    /// <summary>
    /// Counts how many linked objects must activate this one. It stays zero unless other objects
    /// point here.
    /// </summary>
    internal int numberOfActivationNeeded;

    public virtual void Start()
    {
        // pivote must be assigned, because every pulse scales its transform.
        objectTransform = pivote.transform;

        initialScale = objectTransform.localScale;
        // With a scale of (1,1) and multiplier 1.1, the pulse peaks near (1.1,1.1).
        targetScale.x = objectTransform.localScale.x * scaleMultiplier;
        targetScale.y = objectTransform.localScale.y * scaleMultiplier;

        if (objectToActivate)
        {
            // A target's count includes a linker only after that linker's Start has run.
            objectToActivate.numberOfActivationNeeded++;
            objectToActivate.objectsThatActivateMe.Add(this);
        }
    }

    /// <summary>
    /// Activo la parte que debe estar activa en caso de estar cerca del jugador
    /// </summary>
    public override void OnPlayerEnter()
    {
        base.OnPlayerEnter();

        // Off land, the base enter still sets IsActive and the bubble, but no prompt or highlight
        // appears.
        if (LevelManager.Instance.playerState != LevelManager.PlayerState.ON_LAND)
            return;


        if (!remotelyActivated)
        {
            pressablePart.SetActive(true);
            HighlightWhenPressable();
        }
    }

    public override void OnPlayerExit()
    {
        base.OnPlayerExit();
        // Exit has no land check, so the prompt is hidden in any state.
        if (!remotelyActivated)
        {
            pressablePart.SetActive(false);
            NormalStateWhenNotPressable();
        }
    }

    public virtual void HighlightWhenPressable()
    {
        // NormalStateWhenNotPressable clears this flag, which ends the pulse loop and starts the
        // shrink back.
        palpitando = true;
        if (highlightHalo)
        {
            highlightHalo.SetActive(true);
        }
        if (highlightOnlyY)
        {
            StartPulse(PalpitarY());
        }
        else
        {

            StartPulse(PalpitarCompleto());
        }
    }

    /// <summary>
    /// A pulse still shrinking back from an earlier highlight is stopped, so only one writes the scale.
    /// </summary>
    internal void StartPulse(IEnumerator pulse)
    {
        if (pulseRoutine != null)
        {
            StopCoroutine(pulseRoutine);
        }
        pulseRoutine = StartCoroutine(pulse);
    }

    public virtual void NormalStateWhenNotPressable()
    {
        palpitando = false;
        if (highlightHalo)
        {
            highlightHalo.SetActive(false);
        }
    }

    


    IEnumerator PalpitarY()
    {
        bool aumentar = true;
        Vector2 settingScale = objectTransform.localScale;
        while (palpitando)
        {
            if (aumentar)
            {
                // The turn check runs before the step, so the scale passes the target by one
                // frame's step before it shrinks. At speed 0.5, a rise from 1 to 1.1 takes about
                // 0.2 seconds.
                if (settingScale.y > targetScale.y)
                {
                    aumentar = false;
                }
                settingScale.y += Time.deltaTime * scaleSpeed;
            }
            else
            {
                if (settingScale.y < initialScale.y)
                {
                    aumentar = true;
                }


                settingScale.y -= Time.deltaTime * scaleSpeed;
            }
            objectTransform.localScale = settingScale;
            yield return 0;
        }

        // After the highlight ends, the height steps down until it reaches its initial value.
        while (settingScale.y > initialScale.y)
        {
            settingScale.y -= Time.deltaTime * scaleSpeed;
            objectTransform.localScale = settingScale;
            yield return 0;
        }

    }

    IEnumerator PalpitarCompleto()
    {
        bool aumentar = true;
        Vector2 settingScale = objectTransform.localScale;

        while (palpitando)
        {
            if (aumentar)
            {
                // Only x decides when to turn. y changes by the same absolute amount, so a (1,2)
                // pivot grows to about (1.1,2.1) rather than in proportion.
                if (settingScale.x > targetScale.x)
                {
                    aumentar = false;
                }
                settingScale.x += Time.deltaTime * scaleSpeed;
                settingScale.y += Time.deltaTime * scaleSpeed;
            }
            else
            {
                if (settingScale.x < initialScale.x)
                {
                    aumentar = true;
                }


                settingScale.x -= Time.deltaTime * scaleSpeed;
                settingScale.y -= Time.deltaTime * scaleSpeed;
            }

            objectTransform.localScale = settingScale;

            yield return 0;
        }


        while (settingScale.x > initialScale.x)
        {
            settingScale.x -= Time.deltaTime * scaleSpeed;
            settingScale.y -= Time.deltaTime * scaleSpeed;
            objectTransform.localScale = settingScale;
            yield return 0;
        }
    }

    /// <summary>
    /// activator is the linked object that triggered the call, or null when the call has no source.
    /// </summary>
    public abstract void Activate(InteractuableObject activator = null);

    void OnDrawGizmosSelected()
    {
        if (objectToActivate)
        {
            Gizmos.color = Color.blue;
            // Draws an editor-only line from this object to the one it activates.
            Gizmos.DrawLine(transform.position, objectToActivate.transform.position);
        }
    }
}
