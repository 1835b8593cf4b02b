/*
 * Component holding a private GameScript field and no methods.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class PlayState : MonoBehaviour {
    GameScript m_gameScript;
}
