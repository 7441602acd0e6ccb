/*
 * Plays looping music while the "Music" preference is 2, which is also the default when unset, and
 * pauses it while the preference is 1. Update reads the preference every frame, so a toggle made
 * elsewhere takes effect at once.
 */
using UnityEngine;

public class Music : MonoBehaviour {

    public AudioSource music;

    void Start () {
        if (PlayerPrefs.GetInt("Music", 2) == 2)
        {
            music.loop = true;
            music.Play();
        }
    }
	
	void Update () {
        if (PlayerPrefs.GetInt("Music", 2) == 1 && music.isPlaying)
        {
            music.Pause();
        }
        else if (PlayerPrefs.GetInt("Music", 2) == 2 && !music.isPlaying)
        {
            music.Play();
        }
    }

    void OnDestroy()
    {
        music.Stop();
    }
}
