/*
 * Score screen. When asked to show stars, it sets up and activates a star effect, then reveals
 * follow-up controls after a delay. First-time players, who have no FirstTimePlayer preference,
 * get the menu items hidden and a dedicated panel after 5 seconds. Other players get the next and
 * shop buttons after 4 seconds. Retry reloads the active scene by name.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Gui_Score : GuiWindow
{

    public GameObject nextButton, shopButton;
    public GameObject[] menuItems;
    public GameObject firstTimePlayerPanel;
    public AudioClip starSound;
    public GameObject bg;
    public GameObject stars;

    public void ShowStars(int amount)
    {
        // These fields are assigned before SetActive, so they are already in place when the star
        // object activates.
        stars.GetComponent<starFxController>().ea = amount;
        Debug.Log("Stars is " + stars.GetComponent<starFxController>().ea + "Amount Passed in is " + amount);
        stars.GetComponent<starFxController>().delay = .6f;
        stars.SetActive(true);
        StartCoroutine(Show());
    }

    public void PlayStarSound()
    {
    }

    IEnumerator Show()
    {
        // WaitForSeconds counts scaled time, so a timeScale of zero holds back both reveals.
        if (!PlayerPrefs.HasKey("FirstTimePlayer"))
        {
            //Hide All non needed menu items
            yield return new WaitForSeconds(5f);

            foreach (GameObject g in menuItems)
            {
                Debug.Log("GameOBject to turn off is " + g.name);
                g.SetActive(false);
            }

            firstTimePlayerPanel.SetActive(true);
            yield break;

        }
        else
        {
            //Shows Stars
            yield return new WaitForSeconds(4f);

            //Can go to next Level Now
            nextButton.SetActive(true);
            shopButton.SetActive(true);
        }

    }

    public void Retry()
    {
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }

}
