/*
 * Plays the attached clip on a new GameObject marked DontDestroyOnLoad and destroyed after the
 * clip's length, so the sound survives scene loads and overlapping calls each get their own
 * AudioSource.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(AudioSource))]
public class PersistentAudioSource : MonoBehaviour {

    private AudioSource audioSource;

    void Awake()
    {
        audioSource = GetComponent<AudioSource>();
    }

    public void Play()
    {
        GameObject soundObject = new GameObject();
        soundObject.name = audioSource.clip.name;
        AudioSource newAudioSource = soundObject.AddComponent<AudioSource>();

        newAudioSource.clip = audioSource.clip;
        newAudioSource.Play();

        DontDestroyOnLoad(newAudioSource.gameObject);
        Destroy(newAudioSource.gameObject, audioSource.clip.length);
    }
}
