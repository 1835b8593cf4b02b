/*
 * Relays a state ID to every subscriber of the static event; without subscribers nothing happens.
 */
using UnityEngine;

public class BallManager : MonoBehaviour {
    public delegate void EnterState(string stateID);
    public static event EnterState onEnterState;
    
    public static void enterState(string stateID) {
        if(onEnterState != null) {
            onEnterState(stateID);
        }
    }
}
