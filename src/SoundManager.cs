/*
 * Plays named sounds as 2D audio from a pool of AudioSources on its own GameObject. Play looks a
 * name up in soundAsset and picks a weighted variant with optional random volume and pitch. It
 * then hands the variant to PlayClip2D, which reuses an idle source or adds one. The pool starts
 * at eight sources and never shrinks, and global mute follows SoundVariable.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;


public class SoundManager : AbstractManager
{

    /// <summary>
    /// Number of sources created in Awake.
    /// </summary>
    private const int startSizeInit = 8;
    public SoundAsset soundAsset;

    List<AudioSource> sources;

    public override void OnInit()
    {
        DontDestroyOnLoad(gameObject);
        Debug.Log("INIT SoundManager");
    }

    private void Awake()
    {
        sources = new List<AudioSource>();
        for (int i = 0; i < startSizeInit; i++)
        {
            AddAudioSource();
        }
    }

    /// <summary>
    /// Runs before the first scene loads, so AudioListener.volume follows each later SoundVariable
    /// change: true sets it to 1 and false to 0.
    /// </summary>
    [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.BeforeSceneLoad)]
    public static void LoadSoundSettings()
    {
        SoundVariable.Instance.React.OnChange += (v) =>
        {
            AudioListener.volume = v ? 1 : 0;
        };
    }


    SoundItemObject GetItem(string name)
    {
        // The match ignores case, and the result is null if no group has the name.
        return soundAsset.items.FirstOrDefault(x => x.Name.ToLower() == name.ToLower());
    }

    public void Play(string name)
    {
        var item = GetItem(name);

        if (item != null)
        {
            if (item.Items != null && item.Items.Count > 0)
            {
                // With variant chances of 70 and 30, the first plays about seven times in ten.
                var rand = item.Items.RandomChance();
                if (rand.clip != null)
                {
                    var effVolume = rand.isRandomVolume ? UnityEngine.Random.Range(rand.minRandomVolume, rand.maxRandomVolume) : 1;
                    var effPitch = rand.isRandomPitch ? UnityEngine.Random.Range(rand.minRandomPitch, rand.maxRandomPitch) : 1;

                    PlayClip2D(rand.clip, rand.isLoop, effVolume, effPitch);
                }
            }
        }
    }
    public void Stop(string name)
    {
        // Matches the clip asset's name, not the group name passed to Play. Clearing loop lets
        // PlayClip2D reuse the source.
        var source = sources.FirstOrDefault(x => x.clip != null && x.clip.name.ToLower() == name.ToLower());
        if (source != null)
        {
            source.Stop();
            source.loop = false;
        }
    }

    public void PlayClip2D(AudioClip clip, bool loop = false, float volume = 1.0f, float pitch = 1f)
    {
        // Idle means neither playing nor looping, so a looping source is not reused until Stop
        // clears its flag. When all eight sources are busy, a ninth is added.
        var freeSource = sources.FirstOrDefault(x => !x.isPlaying && !x.loop);
        if (freeSource == null)
        {
            freeSource = AddAudioSource();
        }

        freeSource.clip = clip;
        freeSource.volume = volume;
        freeSource.pitch = pitch;
        freeSource.loop = loop;
        freeSource.spatialBlend = 0;
        freeSource.Play();
    }

    AudioSource AddAudioSource()
    {
        AudioSource aud = gameObject.AddComponent<AudioSource>();
        aud.spatialBlend = 0;
        sources.Add(aud);

        return aud;
    }
}
