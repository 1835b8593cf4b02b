/*
 * Offers a quit action that closes the application; the editor ignores it.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class PauseState : MonoBehaviour {

    public void QuitGame()
    {
        Application.Quit();
    }

   
}
