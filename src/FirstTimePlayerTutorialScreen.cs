/*
 * Button handler that switches to the scene named Store.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
public class FirstTimePlayerTutorialScreen : MonoBehaviour
{

    public void LoadStore()
    {
        SceneManager.LoadScene("Store");
    }
}
