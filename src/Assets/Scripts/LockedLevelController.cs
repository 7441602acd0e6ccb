/*
 * On start compares the player's star count, "SimpleCount" for Type 1 or "RealCount" for Type 2,
 * with Needed. If the count is short it shows how many stars are missing, otherwise it deactivates
 * Parent.
 */
using UnityEngine;
using UnityEngine.UI;

public class LockedLevelController : MonoBehaviour {
    #region Editor

    public GameObject Parent;
    public int Needed;
    public Text count;
    public int Type; //1 - simple; 2 - realistic
    #endregion Editor
    
    void Start () {
        if (Type == 1)
        {
            // Example: Needed 10 with 7 stars shows "3", while 10 or more stars hides Parent. Any
            // other Type changes nothing.
            if (Needed > PlayerPrefs.GetInt("SimpleCount"))
            {
                count.text = (Needed - PlayerPrefs.GetInt("SimpleCount")).ToString();
            }
            else
            {
                Parent.SetActive(false);
            }
        }
        else if(Type == 2)
        {
            if(Needed > PlayerPrefs.GetInt("RealCount"))
            {
                count.text = (Needed - PlayerPrefs.GetInt("RealCount")).ToString();
            }
            else
            {
                Parent.SetActive(false);
            }
        }
	}
}
