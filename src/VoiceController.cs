/*
 * Voice lines played on one AudioSource. The start clip plays on Start. Clear and Enemy only play
 * when the source is idle, with a one-in-ten chance, and never repeat the clip that was set last.
 */
using UnityEngine;

public class VoiceController : MonoBehaviour
{
    public AudioClip start;
    public AudioClip clear;
    public AudioClip enemy;

    public static VoiceController inst;

    AudioSource asrc;
    // Use this for initialization
    void Start()
    {
        inst = this;

        asrc = GetComponent<AudioSource>();

        if (asrc.isPlaying) return;
        asrc.clip = start;
        asrc.Play();
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void Clear()
    {
        // Random.Range(0,10) returns 0 to 9, so the line passes 1 time in 10. Clear is also held
        // back while start is still the loaded clip.
        if (asrc.isPlaying || asrc.clip == clear || asrc.clip == start || Random.Range(0, 10) != 0) return;

        asrc.clip = clear;
        asrc.Play();
    }

    public void Enemy()
    {
        if (asrc.isPlaying || asrc.clip == enemy || Random.Range(0, 10) != 0 ) return;
        asrc.clip = enemy;
        asrc.Play();
    }
}
