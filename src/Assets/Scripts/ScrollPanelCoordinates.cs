/*
 * Keeps a level-menu panel's horizontal position across scene loads. Start restores the left and
 * right offsets from PlayerPrefs, and OnDestroy saves them. "LevelMenu" and "LevelRealisticMenu"
 * use separate keys.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScrollPanelCoordinates : MonoBehaviour {
	// Use this for initialization
	void Start () {
        float left = 0;
        float right = 0;
        if (Application.loadedLevelName.Equals("LevelMenu")) {
            // The current offset is the default, so on a first visit the panel keeps its designed
            // layout.
            left = PlayerPrefs.GetFloat("left", gameObject.GetComponent<RectTransform>().offsetMin.x);
            right = PlayerPrefs.GetFloat("right", gameObject.GetComponent<RectTransform>().offsetMax.x);
        }else if (Application.loadedLevelName.Equals("LevelRealisticMenu")) {
            left = PlayerPrefs.GetFloat("leftr", gameObject.GetComponent<RectTransform>().offsetMin.x);
            right = PlayerPrefs.GetFloat("rightr", gameObject.GetComponent<RectTransform>().offsetMax.x);
        }
        // In any other scene left and right stay 0, so both x offsets become 0 while y is kept.
        gameObject.GetComponent<RectTransform>().offsetMin = new Vector2(left, gameObject.GetComponent<RectTransform>().offsetMin.y);
        gameObject.GetComponent<RectTransform>().offsetMax = new Vector2(right, gameObject.GetComponent<RectTransform>().offsetMax.y);
    }

    void OnDestroy() {
        if(Application.loadedLevelName.Equals("LevelMenu")) {
            PlayerPrefs.SetFloat("left", gameObject.GetComponent<RectTransform>().offsetMin.x);
            PlayerPrefs.SetFloat("right", gameObject.GetComponent<RectTransform>().offsetMax.x);
        }else if (Application.loadedLevelName.Equals("LevelRealisticMenu")){
            PlayerPrefs.SetFloat("leftr", gameObject.GetComponent<RectTransform>().offsetMin.x);
            PlayerPrefs.SetFloat("rightr", gameObject.GetComponent<RectTransform>().offsetMax.x);
        }
    }
}
