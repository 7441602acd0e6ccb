/*
 * Drives the main menu. Escape quits only in the "Menu" scene, and Play fades out and then loads
 * "LevelMenu". Two handlers swap the "Highlighted" and "Pressed" clips between a given object and
 * MenuPanel to open or close the panel.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class MenuClickListeners : MonoBehaviour {

    #region Editor

    public RectTransform MenuPanel;
    public GameObject Fader;

    #endregion Editor

    void Update() {
        if(Input.GetKeyDown(KeyCode.Escape) && Application.loadedLevelName.Equals("Menu")) {
            Application.Quit();
        }
    }

    public void OnPlayButtonClicked()
    {
        StartCoroutine(waitPlay());
    }

    public void OnMenuStrated(GameObject gameplay) {
        gameplay.GetComponent<Animation>().Play("Highlighted");
        MenuPanel.GetComponent<Animation>().Play("Pressed");
    }

    public void OnMenuClosed(GameObject gameplay) {
        gameplay.GetComponent<Animation>().Play("Pressed");
        MenuPanel.GetComponent<Animation>().Play("Highlighted");
    }

    /// <summary>
    /// The one-second wait gives "FadeOut" time to play before "LevelMenu" loads.
    /// </summary>
    private IEnumerator waitPlay() {
        Fader.GetComponent<Animation>().Play("FadeOut");
        yield return new WaitForSeconds(1f);
        Application.LoadLevel("LevelMenu");
    }

    public void Animate() {
        gameObject.GetComponent<Animation>().Play("Pressed");
    }
}
