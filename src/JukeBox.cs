/*
 * Plays a list of clips through one AudioSource, reached through the lazily found singleton ii.
 * IPlay starts a clip and launches IPlayJukeBox, which keeps starting the next clip while State is
 * "Playing". IStop and IFadeOut end that loop by setting State to "Stopped".
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using Vexe.Runtime;
using Vexe.Runtime.Types;

public class JukeBox : BaseBehaviour
{
    #region Singleton Variables
    static JukeBox _ii = null;
    /// <summary>
    /// Searches the scene on first use and again after the cached object is destroyed; returns null
    /// if no JukeBox exists.
    /// </summary>
    public static JukeBox ii
    {
        get
        {
            if (_ii == null)
                _ii = (JukeBox)UnityEngine.Object.FindObjectOfType(typeof(JukeBox));
            return _ii;
        }
    }
    #endregion

    public List<AudioClip> musicCollection;
    public AudioSource audioSource;
    public int clipPlayingIndex;
    public bool repeat;
    public string State;
    void Start()
    {
    }

    public IEnumerator IPlayJukeBox()
    {
        
        while(State == "Playing")
        {
            if (!audioSource.isPlaying)
            {
                if (!repeat)
                {   
                    clipPlayingIndex++;
                }
                // Wraps past the last clip. Example: with 3 clips, finishing index 2 moves to 3,
                // which resets to 0.
                if(clipPlayingIndex > musicCollection.Count-1)
                {
                    clipPlayingIndex = 0;
                }
                audioSource.clip = musicCollection[clipPlayingIndex];
                audioSource.Play();

            }
            // In repeat mode the index stays put and the same clip is replayed, checked every
            // frame instead of every second.
            if (!repeat)
            {
                yield return new WaitForSeconds(1);
            }
            else
            {
                yield return null;
            }
        }
    }


    public IEnumerator IPlay(int songIndex)
    {
        State = "Playing";
        // songIndex must be a valid index into musicCollection.
        clipPlayingIndex = songIndex;
        audioSource.clip = musicCollection[clipPlayingIndex];
        audioSource.Play();
        StartCoroutine(IPlayJukeBox());
        yield return new WaitForSeconds(0.1f);
    }

    public IEnumerator IStop()
    {
        State = "Stopped";
        audioSource.Stop();
        yield return new WaitForSeconds(0.1f);
    }

    public IEnumerator IFadeOut()
    {
        yield return StartCoroutine(AudioFadeOut.FadeOut(audioSource, .5f));
        State = "Stopped";
        yield return new WaitForSeconds(0.1f);
    }
	void Update ()
    {
	    
	}
}
