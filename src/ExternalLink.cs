/*
 * A MonoBehaviour whose Awake runs no code when the object loads.
 */
using UnityEngine;

public class ExternalLink : MonoBehaviour
{
    void Awake()
    {
    }
}
