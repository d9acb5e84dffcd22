/*
 * Keeps one persistent AudioSource that plays a growing list of clips in order. The static methods
 * reach the single instance, QueueAudioClip appends to the list, and Update starts the next queued
 * clip whenever the source is silent. After the last clip has played, index stays at the end and
 * nothing more plays until another clip is queued. The static methods rely on instance, which
 * Start sets, so callers must run after it.
 */
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class AudioManager : MonoBehaviour
{
    private AudioSource audioSource;

    [SerializeField] public List<AudioClip> audioClips = new List<AudioClip>();

    public AudioClip introClip;
    public AudioClip loopClip;
    public AudioClip endClip;

    public static AudioManager instance;

    /// <summary>
    /// Starts at -1 so that the first advance plays clip 0.
    /// </summary>
    private int index = -1;

    // Start is called before the first frame update
    void Start()
    {
        DontDestroyOnLoad(this);

        if (instance == null)
        {
            instance = this;
        }
        else
        {
            Destroy(gameObject);
        }

        audioSource = GetComponent<AudioSource>();

        QueueAudioClip(introClip);
    }
    public static void PlayNextAudioClipNow()
    {

        // Stops at the last list entry: with 3 clips, index moves -1, 0, 1, 2 and then stays at 2.
        if (instance.index < instance.audioClips.Count-1)
        {
            instance.index++;
            instance.audioSource.clip = instance.audioClips[instance.index];
            instance.audioSource.Play();
        }
       
    }

    public static void PlayOneShotAudioClip(int audioIndex)
    {
        instance.audioSource.PlayOneShot(instance.audioClips[audioIndex]);
    }

    public static void PlayOneShotAudioClip(AudioClip audioClip)
    {
        instance.audioSource.PlayOneShot(audioClip);
    }

    public static void QueueAudioClip(AudioClip audioClip)
    {
        instance.audioClips.Add(audioClip);
    }

    public static void Play()
    {
        instance.audioSource.Play();
    }

    public static void Pause()
    {
        instance.audioSource.Pause();
    }

    public static void UnPause()
    {
        instance.audioSource.UnPause();
    }

    

    // Update is called once per frame
    void Update()
    {
        if (!audioSource.isPlaying)
        {
            PlayNextAudioClipNow();
            return;
        }
    }
}
