/*
 * Spawns three prefabs from Resources, at most once each, then removes the scene object that
 * called for them.
 */
using UnityEngine;

public class CreateDalsarioAPI : MonoBehaviour
{
    public void CreateAPI()
    {
        // Instantiate adds "(Clone)" to the copy's name, so this lookup finds a copy spawned by an
        // earlier call and stops a duplicate.
        if(!GameObject.Find("ZenmerexGames_banner(Clone)"))
        {
            Instantiate(Resources.Load("ZenmerexGames_banner"), Vector3.zero, Quaternion.identity);
        }

        if(!GameObject.Find("Handlers(Clone)"))
        {
            Instantiate(Resources.Load("Handlers"), Vector3.zero, Quaternion.identity);
        }

        if(!GameObject.Find("ZenmerexGames_ha(Clone)"))
        {
            Instantiate(Resources.Load("ZenmerexGames_ha"), Vector3.zero, Quaternion.identity);
        }
        
        // Removes the object named ZenmerexCreator at once, not at end of frame.
        DestroyImmediate(GameObject.Find("ZenmerexCreator"));
    }
}
