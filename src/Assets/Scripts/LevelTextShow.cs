/*
 * Shows the "CurrentLevel" preference, or empty text when it is unset, in this object's Text on
 * start.
 */
using UnityEngine;

public class LevelTextShow : MonoBehaviour {

	// Use this for initialization
	void Start () {
        gameObject.GetComponent<UnityEngine.UI.Text>().text = PlayerPrefs.GetString("CurrentLevel", string.Empty);
	}
	
}
