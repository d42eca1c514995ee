/*
 * Keeps a static table of MMusic components keyed by their game object name, so any script can
 * stop one track, stop every track, or change one shared volume. Each instance adds itself in
 * Awake and takes its entry out again in OnDestroy. Setting volume stores the value and pushes it
 * to every registered AudioSource, and instances that wake later read the stored value in Awake.
 */
using System.Collections;
using UnityEngine;

public class MMusic : MonoBehaviour
{
    //audios
    public static Hashtable musics;

    private static float _volume = 1f;
    public static float volume
    {
        get
        {
            return _volume;
        }
        set
        {
            _volume = value;
            //set volume audio source
            if (musics != null)
            {
                foreach (MMusic music in musics.Values)
                {
                    music.GetComponent<AudioSource>().volume = _volume;
                }
            }
        }
    }

    public static MMusic Instance;

    private void Awake()
    {
        if(musics == null)
        {
            musics = new Hashtable();
        }

        GetComponent<AudioSource>().volume = _volume;

        // A second object with a name already in the table is not added, so Stop, StopAll and
        // later volume changes never reach it.
        if (!musics.ContainsKey(name))
        {
            musics.Add(name, this);
        }
    }

    public void Play()
    {
        GetComponent<AudioSource>().Play();
    }

    //---static

    public static void Stop(string name)
    {
        foreach (MMusic music in musics.Values)
        {
            if (music.gameObject.name == name)
            {
                music.GetComponent<AudioSource>().Stop();
                break;
            }
        }
    }

    public static void StopAll()
    {
        foreach (MMusic music in musics.Values)
        {
            music.GetComponent<AudioSource>().Stop();
        }
    }

    private void OnDestroy()
    {
        // Only the registered object of that name takes its entry with it.
        if ((MMusic)musics[name] == this)
        {
            musics.Remove(name);
        }
    }

}
