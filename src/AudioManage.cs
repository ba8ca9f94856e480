using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Sound effects by index; the AudioSource on the same object plays the menu music.
/// </summary>
public class AudioManage : MonoBehaviour
{
    public static AudioManage Instance;
    //音效 0..6
    public List<AudioClip> AudioClips = new List<AudioClip>();

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        AudioSource music = GetComponent<AudioSource>();
        if (!music.isPlaying)
        {
            music.Play();
        }
    }

    /// <summary>
    /// Plays clip index once after delay seconds. "Audio" 0 is the HUD's sound switch turned off;
    /// a missing key counts as on.
    /// </summary>
    public void Play(int index, float delay = 0)
    {
        if (PlayerPrefs.GetInt("Audio", 1) == 0)
        {
            return;
        }
        StartCoroutine(PlayLater(index, delay));
    }

    IEnumerator PlayLater(int index, float delay)
    {
        yield return new WaitForSeconds(delay);
        GetComponent<AudioSource>().PlayOneShot(AudioClips[index]);
    }
}
