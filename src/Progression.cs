/*
 * Serializable position in the lesson tree as zone, sequence and activity indices, all starting at
 * 0.
 */
using UnityEngine;


[System.Serializable]
public class Progression:NorvovelBaseClass
{
    public int indexZone = 0;
    public int indexSequence = 0;
    public int indexActivity = 0;
}
