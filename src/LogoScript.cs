/*
 * If DataManager.Music is on, plays the intro music and then the voice 2.5 seconds later. The
 * object is kept across scene loads until it destroys itself after 7 seconds.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LogoScript : MonoBehaviour {
    private AudioSource _musicaEntrada;
    public AudioSource _vozEntrada;

    void Start()
    {
        _musicaEntrada = GetComponent<AudioSource>();
        StartCoroutine(SecuenciaSonidos());
        DontDestroyOnLoad(gameObject);

        Invoke("DestruirLogo", 7.0f);
        // Stops the device screen from dimming while the app runs.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
    }

    public void DestruirLogo()
    {
        Destroy(this.gameObject);
    }

    IEnumerator SecuenciaSonidos()
    {
        if (DataManager.Music)
        {
            _musicaEntrada.Play();
        }

        yield return new WaitForSeconds(2.5f);

        if (DataManager.Music)
        {
            _vozEntrada.Play();
        }
    }
}
