/*
 * Locked door that shows the lock matching neededKey each time it is enabled and points
 * highlightHalo and pivote at that lock. On player entry it shows a help bubble when the player
 * lacks the key, fires PlayerEntered on an Animator if present, and enables the pressable part
 * unless remotely activated. Activate counts numberOfActivationNeeded down; once it reaches zero
 * with the key held, it plays Open, consumes the key and clears the objective arrow.
 * openDoorAnimEnded then removes the blocking object and the activation range.
 */
using System.Collections.Generic;
using UnityEngine;

public class Door : InteractuableObject
{
    [Header("Door")]
    public KeysType neededKey;

    public GameObject NonPassable;
    public GameObject DoorSpriteGO;

    [Header("TypeOfLocks")]
    public GameObject CerrojoCirculoSimboloMas;
    public GameObject CerrojoTriangularSimboloMenos;
    public GameObject CerrojoCuadradoSimboloMenor;
    public GameObject CerrojoTresLlaves;

    public GameObject haloCirculo;
    public GameObject haloTriangular;
    public GameObject haloCuadrado;
    public GameObject haloTresLlaves;

    bool openingAnimPlaying = false;

    public enum KeysType {None , Round, Square , Triangle, All}

    void OnEnable()
    {
        deactivateAllLocks();
        // KeysType.None matches no case, so such a door shows no lock and keeps whatever
        // highlightHalo and pivote it already had.
        switch (neededKey)
        {
            case KeysType.Round:
                CerrojoCirculoSimboloMas.SetActive(true);
                highlightHalo = haloCirculo;
                pivote = CerrojoCirculoSimboloMas;
                break;
            case KeysType.Square:
                CerrojoCuadradoSimboloMenor.SetActive(true);
                highlightHalo = haloCuadrado;
                pivote = CerrojoCuadradoSimboloMenor;
                break;
            case KeysType.Triangle:
                CerrojoTriangularSimboloMenos.SetActive(true);
                highlightHalo = haloTriangular;
                pivote = CerrojoTriangularSimboloMenos;
                break;
            case KeysType.All:
                CerrojoTresLlaves.SetActive(true);
                highlightHalo = haloTresLlaves;
                pivote = CerrojoTresLlaves;
                break;
        }
    }

    void deactivateAllLocks()
    {
        CerrojoCirculoSimboloMas.SetActive(false);
        CerrojoTriangularSimboloMenos.SetActive(false);
        CerrojoCuadradoSimboloMenor.SetActive(false);
        CerrojoTresLlaves.SetActive(false);
    }

    /// <summary>
    /// Replaces the base behaviour without calling it, setting IsActive directly.
    /// </summary>
    public override void OnPlayerEnter()
    {
        IsActive = true;

        if (bubbleImageType != BubbleImageType.None && !LevelManager.Instance.doesPlayerHasKey(neededKey))
            HelpBubbleManager.Instance.fadeInBubble(bubbleImageType);

        if (gameObject.GetComponent<Animator>())
        {
            gameObject.GetComponent<Animator>().SetTrigger("PlayerEntered");
        }

        if (!remotelyActivated)
        {
            pressablePart.SetActive(true);
            HighlightWhenPressable();
        }
    }

    public override void Activate(InteractuableObject activator = null)
    {
        // Doors needing a key ignore activations while the player lacks it, so those calls neither
        // count down nor remove the activator.
        if (neededKey == KeysType.None || LevelManager.Instance.doesPlayerHasKey(neededKey))
        {
            if (activator != null)
            {
                objectsThatActivateMe.Remove(activator);
            }

            // Example: with numberOfActivationNeeded at 2, the first keyed activation leaves 1 and
            // nothing opens; the second reaches 0 and opens the door.
            numberOfActivationNeeded--;
            if (numberOfActivationNeeded <= 0 && !openingAnimPlaying)
            {
                GetComponent<Animator>().Play("Open", -1, 0f);

                pressablePart.SetActive(false);
                MusicManager.PlayEffect("door");

                ObjectiveArrowManager.Instance.setNewObjectiveToPoint(null);

                if (neededKey != KeysType.None)
                {
                    LevelManager.Instance.useKey(neededKey);
                }

                // Later activations that still reach zero or below will not replay Open or consume
                // a second key.
                openingAnimPlaying = true;
                bubbleImageType = BubbleImageType.None;
            }
        }                    
    }

    public void openDoorAnimEnded()
    {
        NonPassable.SetActive(false);
        ActivationRange.SetActive(false);
    }
}
