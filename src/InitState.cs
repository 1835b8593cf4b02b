/*
 * Loads whether the tutorial was shown from the ShownTutorial key into GameScript; SkipTutorial
 * sets it true and saves 1 under that key.
 */
using System;
using UnityEngine;

public class InitState : MonoBehaviour {
    GameScript m_gameScript;

    void Start()
    {
        m_gameScript = FindObjectOfType<GameScript>();

        m_gameScript.shownTutorial = PlayerPrefs.GetInt("ShownTutorial") == 1 ? true : false;
    }
    public void SkipTutorial()
    {
        m_gameScript.shownTutorial = true;
        PlayerPrefs.SetInt("ShownTutorial",System.Convert.ToInt32(m_gameScript.shownTutorial));
    }
}
