/*
 * Gathers every AudioSource under this GameObject at Start and indexes each one by its clip's
 * name, so each public method can play a fixed clip: "background", "speed", "fail", "successful",
 * "mistake", "correct" or "count321". The audioReady flag guards each of these named methods, and
 * they log an error instead of playing when it is false. The result methods stop the "speed" clip
 * first, and Fail and Successful also stop "background", so two cues never overlap. Pause and
 * resume act on the global AudioListener rather than on these sources, so they affect all audio in
 * the scene.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// This is a script for control all musics in scene.
/// Adapter class AudioSource and AudioListener provided by unity.
///	It takes responsibility for parase audio sources under its GameObject, 
/// rename its audio source, initialize each other audio source.
/// It's neccessary give audio clip name to each audio source before start the scene ,
/// otherwise these audio source can not working well.
/// </summary>
public class MusicController : MonoBehaviour
{
    private AudioSource[] audioSources;

    //All audio key words , used to search audio source fast.
    private Dictionary<string, int> audioDictionay;

    //Music controller ready for playing audio source
    private bool audioReady;

    private void Start()
    {
        // Sources on inactive children are not returned by this call, so they never get a
        // dictionary entry.
        audioSources = GetComponentsInChildren<AudioSource>();
        audioDictionay = new Dictionary<string, int>();

        for (int i = 0; i < audioSources.Length; i++)
        {
            // Each source must have a clip assigned, or reading clip.name throws. Dictionary.Add
            // throws ArgumentException on a duplicate clip name; that ends Start before audioReady
            // is set, so it keeps its default of false.
            audioDictionay.Add(audioSources[i].clip.name, i);
        }

        // The check needs the clip names to be exact, because every later lookup uses a fixed key.
        // A name that is absent makes the indexer throw KeyNotFoundException even while audioReady
        // is true.
        if (audioDictionay.Count == audioSources.Length)
        {
            audioReady = true;
        }
        else
        {
            audioReady = false;
        }
    }

    private void Update()
    {

    }

    /// <summary>
    /// Calls Stop on every source, even on sources that are not playing, so it resets them all to
    /// the start of their clips.
    /// </summary>
    public void InitMusic()
    {
        for (int i = 0; i < audioSources.Length; i++)
        {
            audioSources[i].Stop();
        }
    }

    public void PlayBackGroundMusic()
    {
        if (audioReady)
        {
            audioSources[audioDictionay["background"]].Play();
        }
        else
        {
            Debug.LogError("ERROR:POS MusicController.cs FUNC PlayBackGroundMusic audio source not ready");
        }
    }

    public void Speed()
    {
        if (audioReady)
        {
            audioSources[audioDictionay["speed"]].Play();
        }
        else
        {
            Debug.LogError("ERROR:POS-->MusicController.cs FUNC-->Speed audio source not ready");
        }
    }

    public void Fail()
    {
        if (audioReady)
        {
            // Only the "speed" and "background" cues are cut here; "mistake" or "correct" may keep
            // playing under "fail".
            if (audioSources[audioDictionay["speed"]].isPlaying)
            {
                audioSources[audioDictionay["speed"]].Stop();
            }
            if (audioSources[audioDictionay["background"]].isPlaying)
            {
                audioSources[audioDictionay["background"]].Stop();
            }
            audioSources[audioDictionay["fail"]].Play();
        }
        else
        {
            Debug.LogError("ERROR:POS-->MusicController.cs FUNC-->Fail audio source not ready");
        }
    }

    public void Successful()
    {
        if (audioReady)
        {
            if (audioSources[audioDictionay["speed"]].isPlaying)
            {
                audioSources[audioDictionay["speed"]].Stop();
            }
            if (audioSources[audioDictionay["background"]].isPlaying)
            {
                audioSources[audioDictionay["background"]].Stop();
            }
            audioSources[audioDictionay["successful"]].Play();
        }
        else
        {
            Debug.LogError("ERROR:POS-->MusicController.cs FUNC-->Successful audio source not ready");
        }
    }

    /// <summary>
    /// Mistake and Correct stop only "speed" and leave "background" running.
    /// </summary>
    public void Mistake()
    {
        if (audioReady)
        {
            if (audioSources[audioDictionay["speed"]].isPlaying)
            {
                audioSources[audioDictionay["speed"]].Stop();
            }
            audioSources[audioDictionay["mistake"]].Play();
        }
        else
        {
            Debug.LogError("ERROR:POS-->MusicController.cs FUNC-->Mistake audio source not ready");
        }
    }

    public void Correct()
    {
        if (audioReady)
        {
            if (audioSources[audioDictionay["speed"]].isPlaying)
            {
                audioSources[audioDictionay["speed"]].Stop();
            }
            audioSources[audioDictionay["correct"]].Play();
        }
        else
        {
            Debug.LogError("ERROR:POS-->MusicController.cs FUNC-->correct audio source not ready");
        }
    }

    public void Count321(float delaytime)
    {
        if (audioReady)
        {
            // PlayDelayed takes seconds. For example, 1.5 starts the countdown clip 1.5 seconds
            // after the call.
            audioSources[audioDictionay["count321"]].PlayDelayed(delaytime);
        }
        else
        {
            Debug.LogError("ERROR:POS-->MusicController.cs FUNC-->Count321 audio source not ready");
        }
    }

    public void StopAllMusic()
    {
        for (int i = 0; i < audioSources.Length; i++)
        {
            if (audioSources[i].isPlaying)
            {
                audioSources[i].Stop();
            }
        }
    }


    public void PauseMusic()
    {
        // AudioListener.pause is static and pauses all AudioSources in the scene, not only the
        // sources held here. ResumeMusic clears the same flag.
        AudioListener.pause = true;
    }

    public void ResumeMusic()
    {
        AudioListener.pause = false;
    }

}
