/*
 * Shows Unity Ads full-screen adverts on two triggers: every fifth scene start, counted through
 * the NumberOfRestarts value kept in PlayerPrefs, and a 300-second countdown that Update ticks
 * down. Both triggers run ShowAd, which does nothing once RemoveAdverts is non-zero.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Advertisements;

public class Adverts : MonoBehaviour {

    float NumberOfRestarts;
    public float RemoveAdverts;
    float Timer = 300f;

    void Start () {
        RemoveAdverts = PlayerPrefs.GetFloat("RemoveAdverts");
        NumberOfRestarts = PlayerPrefs.GetFloat("NumberOfRestarts");
        // The count carries over between launches and reloads. For example, a stored 4 becomes 5
        // here, so the next Update shows an advert and sets the count back to 0.
        NumberOfRestarts++;
        PlayerPrefs.SetFloat("NumberOfRestarts", NumberOfRestarts);
    }
	
	void Update ()
    {

        if (NumberOfRestarts >= 5 && !Advertisement.isShowing)
        {
            NumberOfRestarts = 0;
            PlayerPrefs.SetFloat("NumberOfRestarts", NumberOfRestarts);
            StartCoroutine(ShowAd());
        }

        if (Timer < 0 && !Advertisement.isShowing)
        {
            Timer = 300f;
            StartCoroutine(ShowAd());
        }
        else
        {
            Timer = Timer - Time.deltaTime;
        }
	}

    public void SetRemoveAdverts()
    {
        PlayerPrefs.SetFloat("RemoveAdverts", 1f);
        RemoveAdverts = PlayerPrefs.GetFloat("RemoveAdverts");
    }

    IEnumerator ShowAd()
    {

        // Zero, which is what PlayerPrefs.GetFloat returns for a missing key, means adverts are
        // still on.
        if (RemoveAdverts == 0)
        {
        while (!Advertisement.IsReady())
        {
            yield return null;
        }

        Advertisement.Show();
        yield return new WaitForSeconds(1);
        Timer = 300f;
        }

    }
}
