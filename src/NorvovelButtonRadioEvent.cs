/*
 * Serializable UnityEvent with a bool argument, so listeners can be assigned in the Inspector.
 */
using UnityEngine;
using UnityEngine.Events;

[System.Serializable]
public class NorvovelButtonRadioEvent: UnityEvent<bool>
{
}
