/*
 * Menu scene switching: Back loads build index 0; LoadStore records a LastScene name before
 * opening Store.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
 
public class SceneManagerController : MonoBehaviour
{

    // Use this for initialization
    public void Start ()
    {
		
	}

    public void Back()
    {
        SceneManager.LoadScene(0);
    }

	public void LoadStore()
	{
		PlayerPrefs.SetString ("LastScene", "LevelSelection(Original)");

		SceneManager.LoadScene("Store");
	}

	

}
