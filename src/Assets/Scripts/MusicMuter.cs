/*
 * Switches the "Music" preference between 1 (off) and 2 (on, the default when unset), and sets
 * this button's animation and sprite to match. Music reads the same key every frame.
 */
using UnityEngine;

public class MusicMuter : MonoBehaviour {
    public Sprite TurnedOff;
    public Sprite TurnedOn;

	// Use this for initialization
	void Start () {
        // Any stored value other than 1 or 2 leaves the button unchanged here and in
        // TurnOnOffMusic.
        if(PlayerPrefs.GetInt("Music", 2) == 1)
        {
            gameObject.GetComponent<Animation>().Play("TurnOff");
            gameObject.GetComponent<UnityEngine.UI.Image>().sprite = TurnedOff;
        }else if (PlayerPrefs.GetInt("Music", 2) == 2)
        {
            gameObject.GetComponent<Animation>().Play("TurnOn");
            gameObject.GetComponent<UnityEngine.UI.Image>().sprite = TurnedOn;
        }
	}
	
	/// <summary>
	/// Called by the button: 1 becomes 2 with "TurnOn", and 2 becomes 1 with "TurnOff".
	/// </summary>
	public void TurnOnOffMusic()
    {
        if (PlayerPrefs.GetInt("Music", 2) == 1)
        {
            PlayerPrefs.SetInt("Music", 2);
            gameObject.GetComponent<Animation>().Play("TurnOn");
            gameObject.GetComponent<UnityEngine.UI.Image>().sprite = TurnedOn;
        }
        else if (PlayerPrefs.GetInt("Music", 2) == 2)
        {
            PlayerPrefs.SetInt("Music", 1);
            gameObject.GetComponent<Animation>().Play("TurnOff");
            gameObject.GetComponent<UnityEngine.UI.Image>().sprite = TurnedOff;
        }
    }
}
