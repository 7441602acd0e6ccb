/*
 * Reads level progress from PlayerPrefs and gives each level button a completed, available or
 * locked sprite. Start picks a key set by scene: the plain keys in the "LevelMenu" scene, and the
 * keys ending in "r" in any other scene. It makes sure "1-1" is available and caches the three
 * progress strings in fields. CheckForLocks then adds the first level of each set whose "Lock"
 * child is inactive to the available string, both in PlayerPrefs and in the cached field.
 * UpdateLevelsImages reads only the cached fields, so it has to run after CheckForLocks.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Linq;

public class LevelController : MonoBehaviour {
    #region Editor

    /// <summary>
    /// Set at index i is treated as set number i + 1, so the order of this array decides which
    /// "N-1" level each set unlocks.
    /// </summary>
    public GameObject[] LevelSets;

    public Sprite Avaliable;
    public Sprite Locked;
    public Sprite Completed;

    /// <summary>
    /// Level names such as "1-1" are concatenated with no separator, for example "1-11-2", and
    /// membership is tested by substring Contains.
    /// </summary>
    private string CompletedLevels;
    private string AvaliableLevels;
    private string LockedLevels;

    public Text SimpleCount;
    public Text RealCount;

    #endregion Editor

    /// <summary>
    /// False in "LevelMenu" and true in any other scene. It decides which PlayerPrefs key
    /// CheckForLocks writes.
    /// </summary>
    private bool isRealistic;

    void Start() {
        SimpleCount.text = (PlayerPrefs.GetInt("SimpleCount")).ToString();
        RealCount.text = (PlayerPrefs.GetInt("RealCount")).ToString();
        if (Application.loadedLevelName.Equals("LevelMenu")) {
            isRealistic = false;
            // If the stored string does not contain "1-1", it is set to exactly "1-1", so the
            // first level is available on a first run.
            if (!PlayerPrefs.GetString("Avaliable").Contains("1-1")) {
                PlayerPrefs.SetString("Avaliable", "1-1");
            }

            CompletedLevels = PlayerPrefs.GetString("Completed");
            AvaliableLevels = PlayerPrefs.GetString("Avaliable");
            LockedLevels = PlayerPrefs.GetString("Locked");
        } else {
            isRealistic = true;
            if (!PlayerPrefs.GetString("Avaliabler").Contains("1-1")) {
                PlayerPrefs.SetString("Avaliabler", "1-1");
            }

            CompletedLevels = PlayerPrefs.GetString("Completedr");
            AvaliableLevels = PlayerPrefs.GetString("Avaliabler");
            LockedLevels = PlayerPrefs.GetString("Lockedr");
        }

        // Runs before UpdateLevelsImages so that a set unlocked this frame already shows its first
        // level as available.
        CheckForLocks();

        UpdateLevelsImages();
    }

    void CheckForLocks() {
        for(int i = 0; i < LevelSets.Length; i++) {
            foreach (Transform child in LevelSets[i].transform) {
                if (child.gameObject.name.Equals("Lock")) {
                    // An inactive "Lock" child counts as an unlocked set. For index 2 this appends
                    // "3-1" if it is absent, so "1-1" becomes "1-13-1".
                    if(!child.gameObject.active) {
                        if (!isRealistic) {
                            if(!PlayerPrefs.GetString("Avaliable").Contains((i + 1) + "-1")) {
                                PlayerPrefs.SetString("Avaliable", PlayerPrefs.GetString("Avaliable") + (i + 1) + "-1");
                                // Updates the cached copy as well, so UpdateLevelsImages sees the
                                // new level without reading PlayerPrefs again.
                                AvaliableLevels = AvaliableLevels + (i + 1) + "-1";
                            }
                        }
                        else
                        {
                            if (!PlayerPrefs.GetString("Avaliabler").Contains((i + 1) + "-1"))
                            {
                                PlayerPrefs.SetString("Avaliabler", PlayerPrefs.GetString("Avaliabler") + (i + 1) + "-1");
                                AvaliableLevels = AvaliableLevels + (i + 1) + "-1";
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Precedence is completed, then available, then locked, and a name found in no string also
    /// gets Locked. Example: Completed "1-11-2" and Available "1-11-3" give "1-2" Completed, "1-3"
    /// Available and "1-4" Locked.
    /// </summary>
    void UpdateLevelsImages() {
        for(int i = 0; i < LevelSets.Length; i++) {
            foreach(Transform child in LevelSets[i].transform) {
                // Skips the set's own "Image" child. Every other child, including "Lock", is
                // handled as a level button, and only its nested "Image" child's sprite changes.
                if (!child.name.Equals("Image")) {
                    if (CompletedLevels.Contains(child.name)) {
                        foreach(Transform sprite in child.transform) {
                            if (sprite.name.Equals("Image")) {
                                sprite.GetComponent<Image>().sprite = Completed;
                            }
                        }
                    }
                    else if (AvaliableLevels.Contains(child.name)) {
                        foreach(Transform sprite in child.transform) {
                            if (sprite.name.Equals("Image")) {
                                sprite.GetComponent<Image>().sprite = Avaliable;
                            }
                        }
                    }
                    else if (LockedLevels.Contains(child.name)) {
                        foreach(Transform sprite in child.transform) {
                            if (sprite.name.Equals("Image")) {
                                sprite.GetComponent<Image>().sprite = Locked;
                            }
                        }
                    }
                    else {
                        foreach(Transform sprite in child.transform) {
                            if (sprite.name.Equals("Image")) {
                                sprite.GetComponent<Image>().sprite = Locked;
                            }
                        }
                    }
                }
            }
        }
    }

}
