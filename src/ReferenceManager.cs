using UnityEngine;

//Reference Manager is used so that we dont have to use Find.Object() as often because its supposedly expensive
public class ReferenceManager : Singleton<ReferenceManager>
{

    public SaveAndLoad saveAndLoad;


    // Use this for initialization
    void Awake ()
    {
        // Requires SaveAndLoad on the same GameObject; otherwise saveAndLoad stays null.
        saveAndLoad = GetComponent<SaveAndLoad>();
  
    }
	
}
