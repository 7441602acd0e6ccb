/*
 * Saves the current scene name under "LN", then plays the given fader's "FadeOut" and loads "Shop"
 * one second later.
 */
using UnityEngine;
using System.Collections;

public class ShopLauncher : MonoBehaviour {

	public void StartShop(GameObject fader) {
        PlayerPrefs.SetString("LN", Application.loadedLevelName);
        StartCoroutine(wait(fader));
    }

    private IEnumerator wait(GameObject fader) {
        fader.GetComponent<Animation>().Play("FadeOut");
        yield return new WaitForSeconds(1f);
        Application.LoadLevel("Shop");
    }
}
