using System.Collections;
using UnityEngine;

/// <summary>
/// Persistent music and sound effects. Each clip is a child AudioSource named after it; nothing
/// plays while DataManager.Music is off.
/// </summary>
public class MusicManager : MonoBehaviour
{
    private static bool created = false;
    static private MusicManager s_musicManager = null;

    public static MusicManager Instance
    {
        get { return s_musicManager; }
    }

    [HideInInspector]
    public string currentMusic;

    void Awake()
    {
        if (!created)
        {
            s_musicManager = this;
            DontDestroyOnLoad(gameObject);
            created = true;
        }
        else
        {
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// Safe to call with no MusicManager in the scene.
    /// </summary>
    public static void PlayEffect(string effectName)
    {
        if (s_musicManager && DataManager.Music)
        {
            s_musicManager.Play(effectName);
        }
    }

    public void PlayMusic(string musicName, float delay)
    {
        StartCoroutine(PlayMusicAfter(musicName, delay));
    }

    /// <summary>
    /// Plays a jingle over the current music, which goes on.
    /// </summary>
    public void MixMusic(string musicName)
    {
        if (DataManager.Music)
        {
            Play(musicName);
        }
    }

    IEnumerator PlayMusicAfter(string musicName, float delay)
    {
        yield return new WaitForSeconds(delay);
        currentMusic = musicName;
        if (DataManager.Music)
        {
            Play(musicName);
        }
    }

    void Play(string clipName)
    {
        Transform clip = transform.Find(clipName);
        if (clip != null)
        {
            clip.GetComponent<AudioSource>().Play();
        }
    }
}
