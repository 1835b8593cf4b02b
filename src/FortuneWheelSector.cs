/*
 * Serializable data for one wheel sector, edited in the inspector: reward amount, selection
 * chance, an optional text object and an event invoked on selection.
 */
using UnityEngine;
using UnityEngine.Events;

[System.Serializable]
public class FortuneWheelSector
{
    [Tooltip("Value of reward")]
    public int RewardValue = 100;
    [Tooltip("Chance that this sector will be randomly selected")]
    [Range(0f, 100f)]
    public int Probability = 100;
    [Tooltip("Text object where value will be placed (not required)")]
    public GameObject ValueTextObject;
    [Tooltip("Method that will be invoked if this sector will be randomly selected")]
    public UnityEvent RewardCallback;
}
