using UnityEngine;

/// <summary>
/// Spawns a flag on the object tagged Hole when a prefab is set.
/// </summary>
public class FlagCreator : MonoBehaviour
{
    public GameObject flagPrefab;
    void Start()
    {
        GameObject temp = GameObject.FindGameObjectWithTag("Hole");
        if (temp && flagPrefab != null)
        {
           GameObject created = Instantiate(flagPrefab,temp.transform.position, Quaternion.identity);
            // Parented so the flag moves with the hole.
            created.transform.parent = temp.transform;
            created.transform.position = temp.transform.position;
        }
        // Passing temp as context selects the hole when the log entry is clicked.
        if (temp)
            Debug.Log(temp.name,temp);

    }
}
