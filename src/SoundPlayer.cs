/*
 * Instance finds or creates one SoundPlayer and caches it; Play then uses that object's single
 * AudioSource, so each clip replaces the one set before.
 */
using UnityEngine;

/// <summary>
/// Plays interface sounds: the scene's SoundPlayer, else one made on demand.
/// </summary>
public class SoundPlayer : MonoBehaviour
{
    private static SoundPlayer instance;

    public static SoundPlayer Instance
    {
        get
        {
            // Unity's overloaded == makes a destroyed instance compare equal to null, so it is
            // looked up or made again.
            if (instance == null)
            {
                instance = FindObjectOfType<SoundPlayer>();
                if (instance == null)
                {
                    instance = new GameObject("SoundPlayer").AddComponent<SoundPlayer>();
                }
            }
            return instance;
        }
    }

    public void Play(AudioClip clip)
    {
        // The AudioSource is added on first use, so the object needs none set up in advance.
        AudioSource source = GetComponent<AudioSource>();
        if (source == null)
        {
            source = gameObject.AddComponent<AudioSource>();
        }
        source.clip = clip;
        source.Play();
    }
}
