/*
 * Turns menu buttons and the back key into scene loads. Each load first plays the Fader's
 * "FadeOut" and waits one second. Level scenes are named "Level" plus a number, with an "r" before
 * the number for the realistic kind. Both the Escape routing and the next-level name built in
 * OnNextLevel depend on that naming. Starting a level stores its button name under "CurrentLevel",
 * and OnNextLevel advances that name to match the scene it loads. Several handlers do nothing
 * while StarsGameController.lvlCompleteAnimationStart is set.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Linq;
using System;

public class LevelMenuClickListeners : MonoBehaviour {
    #region Editor

    public RectTransform MenuPanel;
    public GameObject Fader;

    public Sprite spinStarEmpty;
    public Sprite spinStarFilled;
    public Sprite spinStarLocked;

    #endregion Editor

    /// <summary>
    /// "LevelMenu" leads to "Menu", any other name with a lowercase "r" leads to
    /// "LevelRealisticMenu", and the rest lead to "LevelMenu". Contains is case-sensitive, so
    /// "LevelRealisticMenu" itself takes the last branch.
    /// </summary>
    void Update() {
        if (Input.GetKeyDown(KeyCode.Escape)) {
            if (Application.loadedLevelName.Equals("LevelMenu")) {
                StartCoroutine(LaunchLevel("Menu"));
            } else if (Application.loadedLevelName.Contains("r")){
                StartCoroutine(LaunchLevel("LevelRealisticMenu"));
            }
            else {
                StartCoroutine(LaunchLevel("LevelMenu"));
            }
        }
    }

    public void OnBackClicked() {
        StartCoroutine(LaunchLevel("Menu"));
    }

    /// <summary>
    /// Plays "Highlighted" on the given object and "Pressed" on MenuPanel. OnMenuClose plays the
    /// same two clips with the roles swapped.
    /// </summary>
    public void OnMenuStarted(GameObject gameplay) {
        if (!StarsGameController.lvlCompleteAnimationStart) {
            gameplay.GetComponent<Animation>().Play("Highlighted");
            MenuPanel.GetComponent<Animation>().Play("Pressed");
        }
    }

    public void OnMenuClose(GameObject gameplay) {
        gameplay.GetComponent<Animation>().Play("Pressed");
        MenuPanel.GetComponent<Animation>().Play("Highlighted");
    }

    public void OnReloadLevel() {
        StartCoroutine(Reload());
    }

    /// <summary>
    /// Example: in scene "Levelr12" the digits give 12, so "Levelr13" loads, and a "CurrentLevel"
    /// of "2-4" becomes "2-5".
    /// </summary>
    public void OnNextLevel() {
        if (StarsGameController.NextAvaliable) {
            string num = string.Empty;
            // Every digit in the scene name is concatenated in order, so the name must hold a
            // single number. A name with no digits makes int.Parse throw.
            for (int i = 0; i < Application.loadedLevelName.Length; i++) {
                if (Char.IsDigit(Application.loadedLevelName[i]))
                    num += Application.loadedLevelName[i];
            }
            int number = int.Parse(num);
            number++;
            if (Application.loadedLevelName.Contains("r")) {
                num = Convert.ToString(number);
                num = "r" + num;
            }
            else {
                num = Convert.ToString(number);
            }
            PlayerPrefs.SetString("CurrentLevel", GetNewLevelName(PlayerPrefs.GetString("CurrentLevel")));
            StartCoroutine(wait(num));
        }
    }

    /// <summary>
    /// Keeps everything up to and including "-" and increments the integer after it, so "3-9"
    /// becomes "3-10". With no "-", IndexOf gives -1 and the whole string is incremented, so "7"
    /// becomes "8".
    /// </summary>
    private string GetNewLevelName(string old) {
        int id = old.IndexOf("-");
        string str = old.Substring(0, id + 1);
        str+=Convert.ToString(Convert.ToInt32(old.Substring(id+1, old.Length - 1 - id)) + 1);
        return str;
    }

    private IEnumerator Reload() {
        Fader.GetComponent<Animation>().Play("FadeOut");
        yield return new WaitForSeconds(1f);
        Application.LoadLevel(Application.loadedLevelName);
    }

    private IEnumerator wait(string number) {
        Fader.GetComponent<Animation>().Play("FadeOut");
        yield return new WaitForSeconds(1f);
        Application.LoadLevel("Level" + number);
    }

    /// <summary>
    /// Scans this button's children. An empty or filled star sprite starts level "Levelr" + level
    /// with Type 2, and a locked sprite plays "Unavaliable". A child with no Image or Animation
    /// throws, and the empty catch ends the scan silently.
    /// </summary>
    public void OnRealisticStart(int level) {
        try {
            foreach (Transform child in gameObject.transform) {
                if (child.GetComponent<Image>().sprite == spinStarEmpty ||
                    child.GetComponent<Image>().sprite == spinStarFilled) {
                    child.GetComponent<Animation>().Play("StartSpin");
                    PlayerPrefs.SetString("CurrentLevel", gameObject.name);
                    PlayerPrefs.SetInt("Type", 2);
                    PlayerPrefs.SetString("CurrentLevel", gameObject.name);
                    StartCoroutine(wait("r" + Convert.ToString(level)));
                }
                else if (child.GetComponent<Image>().sprite == spinStarLocked) {
                    child.GetComponent<Animation>().Play("Unavaliable");
                }
            }
        } catch (Exception) {
        }
    }

    /// <summary>
    /// Same scan as OnRealisticStart, but it stores Type 1, also writes "lvlname", and loads
    /// "Level" + level.
    /// </summary>
    public void OnLevelStart(int level) {
        try {
            foreach (Transform child in gameObject.transform) {
                if (child.GetComponent<Image>().sprite == spinStarEmpty ||
                    child.GetComponent<Image>().sprite == spinStarFilled) {
                    child.GetComponent<Animation>().Play("StartSpin");
                    PlayerPrefs.SetString("CurrentLevel", gameObject.name);
                    PlayerPrefs.SetInt("Type", 1);
                    PlayerPrefs.SetString("lvlname", gameObject.name);
                    StartCoroutine(wait(Convert.ToString(level)));
                }
                else if (child.GetComponent<Image>().sprite == spinStarLocked) {
                    child.GetComponent<Animation>().Play("Unavaliable");
                }
            }
        } catch (Exception) {
        }
    }

    /// <summary>
    /// The one-second wait lets "FadeOut" play before Application.LoadLevel switches the scene.
    /// </summary>
    private IEnumerator LaunchLevel(string level) {
        Fader.GetComponent<Animation>().Play("FadeOut");
        yield return new WaitForSeconds(1f);
        Application.LoadLevel(level);
    }

    public void OnLevelBackPressed() {
        if (!StarsGameController.lvlCompleteAnimationStart) {
            StartCoroutine(LaunchLevel("LevelMenu"));
        }
    }

    public void OnRealisticBackPressed() {
        if (!StarsGameController.lvlCompleteAnimationStart) {
            StartCoroutine(LaunchLevel("LevelRealisticMenu"));
        }
    }

    /// <summary>
    /// Public entry for UI events that pass a scene name directly.
    /// </summary>
    public void StartLevel(string level) {
        StartCoroutine(LaunchLevel(level));
    }
}
