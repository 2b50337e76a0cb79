/*
 * Serializable save data: a list of players, each with a name and the names of their current zone,
 * sequence and activity.
 */
using System.Collections.Generic;
using UnityEngine;


[System.Serializable]
public class Players:NorvovelBaseClass
{
    public List<Player> players= new List<Player>();
}

[System.Serializable]
public class Player : NorvovelBaseClass
{
    public string name = string.Empty;
    public string currentZone = string.Empty;
    public string currentSequence = string.Empty;
    public string currentActivity = string.Empty;
    
}
