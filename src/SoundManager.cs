// Plays the game's sounds.
using System.Collections.Generic;
using UnityEngine;
using Enums = Constants.Enums;

public class SoundManager : MonoSingleton<SoundManager>
{
    private readonly Dictionary<int, AudioSource> channels = new Dictionary<int, AudioSource>();

    /// <summary>
    /// Plays clip, or where it is null the clip named after id, looped when asked, on the audio
    /// source of channel; a new sound on a channel takes the place of the one before.
    /// </summary>
    public void Play(Enums.SoundId id, bool loop, AudioClip clip, int channel)
    {
        AudioSource source;
        if (!this.channels.TryGetValue(channel, out source))
        {
            source = this.gameObject.AddComponent<AudioSource>();
            this.channels[channel] = source;
        }
        source.clip = clip ?? Resources.Load<AudioClip>(id.ToString());
        source.loop = loop;
        source.Play();
    }
}
