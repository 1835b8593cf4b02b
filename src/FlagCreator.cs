using UnityEngine;

/// <summary>
/// Spawns a flag on the object tagged Hole when a prefab is set.
/// </summary>
public class FlagCreator : MonoBehaviour
{
    public GameObject flagPrefab;
    void Start()
    {
        GameObject hole = GameObject.FindGameObjectWithTag("Hole");
        if (hole && flagPrefab != null)
        {
           GameObject created = Instantiate(flagPrefab,hole.transform.position, Quaternion.identity);
            // Parented so the flag moves with the hole.
            created.transform.parent = hole.transform;
            created.transform.position = hole.transform.position;
        }
        // Passing hole as context selects the hole when the log entry is clicked.
        if (hole)
            Debug.Log(hole.name,hole);

    }
}
