/*
 * Pairs a Unity Touch with an integer id; neither constructor sets fingId.
 */
using UnityEngine;

/// <summary>
/// This class is the object the Analyse script will be working with.
/// </summary>
public class Contact
{
    public Touch t;
    public int id;
    public int fingId;

    public Contact(Touch t, int id)
    {
        this.t = t;
        this.id = id;
    }

    public Contact()
    {
    }
}
