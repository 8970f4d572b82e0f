/*
 * Plays clips picked by group and index on a fixed set of sources, reached through the Ins that
 * Awake sets; StopSound stops a source only while it still holds that clip.
 */
using UnityEngine;

public class AudioManager : MonoBehaviour
{
    public static AudioManager Ins;

    public AudioSource[] audioSources;
    public AudioClip[] puzzleRooms;
    // the clip groups that PlaySound and StopSound number, 0 to 11
    public AudioClip[][] soundGroups;

    private void Awake()
    {
        Ins = this;
    }

    public void PlaySound(int group, int clip, int source = 0, bool loop = false)
    {
        audioSources[source].clip = soundGroups[group][clip];
        audioSources[source].loop = loop;
        audioSources[source].Play();
    }

    public void StopSound(int group, int clip, int source)
    {
        if (audioSources[source].clip == soundGroups[group][clip])
        {
            audioSources[source].Stop();
        }
    }
}
