/*
 * Loads learning zones once from JSON text assets under Resources and caches them in two lists:
 * zones for the current app and zones from the Norvovel folder. Every lookup checks isInitialized
 * first and loads lazily, so callers need no setup call. initZones(true) forces a reload that
 * replaces both lists. Lookups pick a list by the _isNorvovelZone flag, then match a zone by name or
 * stored index and a sequence by keyName or index. getTag builds the zero-padded zone/sequence
 * label that the analytics initializer upper-cases.
 */
using Selbenix;
using Selbenix.M_Literacy;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class ZonesManager
{
    #region variables

    private static List<Zone> zones;
    private static List<Zone> norvovelZones;

    static bool isInitialized = false;

    #endregion variables

    #region API

    /// <summary>
    /// Clearing the flag first makes the private initZones rebuild both lists from Resources even
    /// when they were already loaded.
    /// </summary>
    public static void initZones(bool _forceInit)
    {
        if (_forceInit) isInitialized = false;
        initZones();
    }

    /// <summary>
    /// Initialize zones using JSON text assets from Resources.
    /// </summary>
    static void initZones()
    {
        // Both lists are recreated here, so a reload also discards anything callers added to lists
        // they got earlier.
        if (isInitialized == false)
        {
            zones = new List<Zone>();
            norvovelZones = new List<Zone>();
            Zone loadedZone = new Zone();

            // Zones tuto
            TextAsset[] zonesTutorial = Resources.LoadAll<TextAsset>($"Zones/{ GameManager.appName}");
            // Each text asset in the app-named folder is parsed as one Zone; the order LoadAll
            // returns does not matter because the list is sorted afterwards.
            int length = zonesTutorial.Length;
            if (length > 0)
            {
                for (int i = 0; i < length; i++)
                {
                    loadedZone = JsonUtility.FromJson<Zone>(zonesTutorial[i].text);
                    zones.Add(loadedZone);
                }
                // Sorting on the zone's index field keeps getAllZones and getAllZoneNames in index
                // order, e.g. stored indexes 2, 0, 1 come back as 0, 1, 2.
                zones.Sort((z1, z2) => z1.index.CompareTo(z2.index));
                zones.ForEach(z => z.sequences = z.sequences.OrderBy(s => s.index).ToList());
               
                // The flag is set if either folder yields at least one asset; when both are empty
                // it stays false, and every later lookup retries the load.
                isInitialized = true;
            }
            else
            {
                Debug.Log("No zone found");
            }


            // Norvovel. Zones sequence
            TextAsset[] norvovelZoneAssets = Resources.LoadAll<TextAsset>($"Zones/Norvovel");
            length = norvovelZoneAssets.Length;
            if (length > 0)
            {
                for (int i = 0; i < length; i++)
                {
                    loadedZone = JsonUtility.FromJson<Zone>(norvovelZoneAssets[i].text);
                    norvovelZones.Add(loadedZone);
                }
                norvovelZones.Sort((z1, z2) => z1.index.CompareTo(z2.index));
                norvovelZones.ForEach(z => z.sequences = z.sequences.OrderBy(s => s.index).ToList());

                isInitialized = true;
            }
            else
            {
                Debug.Log("No Norvovel zone found");
            }
        }
    }

    /// <summary>
    /// Return all zone names in current app (tutorial, Norvovel zones )
    /// </summary>
    public static List<string> getAllZoneNames(bool _isNorvovelZone = false)
    {
        if (!isInitialized)
            initZones();

        if (_isNorvovelZone)
        {
            return norvovelZones.Select(zone => zone.name).ToList();
        }
        else
        {
            return zones.Select(zone => zone.name).ToList();
        }

    }

    /// <summary>
    /// Returns the cached list itself, not a copy, so changes made by the caller alter what every
    /// later lookup sees.
    /// </summary>
    public static List<Zone> getAllZones(bool _isNorvovelZone = false)
    {
        if (!isInitialized)
            initZones();

        if (_isNorvovelZone)
        {
            return norvovelZones;
        }
        else
        {
            return zones;
        }
    }

    /// <summary>
    /// Names are compared exactly with string.Equals; null is returned when no zone has that name.
    /// </summary>
    public static Zone getZone(string _name, bool _isNorvovelZone = false)
    {
        if (!isInitialized)
            initZones();

        if (_isNorvovelZone)
        {
            return norvovelZones.Find(zone => zone.name.Equals(_name));
        }
        else
        {
            return zones.Find(zone => zone.name.Equals(_name));
        }
    }

    public static Zone getZone(int _index, bool _isNorvovelZone = false)
    {
        if (!isInitialized)
            initZones();

        if (_isNorvovelZone)
        {
            return norvovelZones.Find(zone => zone.index == _index);
        }
        else
        {
            return zones.Find(zone => zone.index == _index);
        }

    }

    /// <summary>
    /// The zone must exist, because Find returns null for an unknown zone and reading its sequences
    /// then throws; an unknown sequence name in an existing zone returns null instead.
    /// </summary>
    public static Sequence getSequence(string _zoneName, string _sequenceName, bool _isNorvovelZone = false)
    {
        if (!isInitialized)
            initZones();

        if (_isNorvovelZone)
        {
            return norvovelZones.Find(zone => zone.name.Equals(_zoneName)).sequences.FirstOrDefault(sequence => sequence.keyName.Equals(_sequenceName));
        }
        else
        {
            return zones.Find(zone => zone.name.Equals(_zoneName)).sequences.FirstOrDefault(sequence => sequence.keyName.Equals(_sequenceName));
        }
    }

    /// <summary>
    /// Matches the stored index fields, not list positions, under the same rule: a missing zone
    /// throws and a missing sequence returns null.
    /// </summary>
    public static Sequence getSequence(int _zoneIndex, int _sequenceIndex, bool _isNorvovelZone = false)
    {
        if (!isInitialized)
            initZones();

        if (_isNorvovelZone)
        {
            return norvovelZones.Find(zone => zone.index == _zoneIndex).sequences.FirstOrDefault(sequence => sequence.index == _sequenceIndex);
        }
        else
        {
            return zones.Find(zone => zone.index == _zoneIndex).sequences.FirstOrDefault(sequence => sequence.index == _sequenceIndex);
        }
    }

    /// <summary>
    /// Gathers the activities of every sequence in the app zone list only; Norvovel zones are left
    /// out.
    /// </summary>
    public static IEnumerable<Activity> getAllActivitiesInCurrentApp()
    {
        if (!isInitialized)
            initZones();

        List<Activity> activities = new List<Activity>();
        zones.forEach(zone =>
        {
            zone.sequences.forEach(seq =>
            {
                activities.AddRange(seq.activities);
            });
        });

        return activities;
    }

    /// <summary>
    /// Adds one to both stored indexes before formatting, so zone index 0 and sequence index 4 give
    /// "z01.s05".
    /// </summary>
    public static string getTag(Zone _zone, Sequence _sequence)
    {
        return getTag(_zone.index + 1, _sequence.index + 1);
    }

    /// <summary>
    /// Numbers below 10 get a leading zero and larger ones are written as they are, e.g. (12, 3)
    /// gives "z12.s03".
    /// </summary>
    public static string getTag(int _zone, int _sequence)
    {
        string result = "z";

        if (_zone < 10)
            result += "0";

        result += _zone + ".s";

        if (_sequence < 10)
            result += "0";

        result += _sequence;

        return result;
    }
    #endregion API
}
