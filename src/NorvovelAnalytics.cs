using System.Collections.Generic;
using UnityEngine;
using System.Linq;

/// <summary>
/// NorvovelAnalytics is a static class which is accessible from anywhere in code.
/// Architecture :
/// By default the static class "NorvovelAnalytics" will load all JSON files into Resources/Analytics/ and Sort-Merge them into plain and simple lists (Google & Amplitude)
/// - To thes lists you can get all saved events or only one event //Strings// by name 
/// - You can also get specific Properties giving name of Event for Amplitude and given Event giving name of Property for Google
/// - Google is linked to Category, so the index parameter is used into Category array with categoryArray parameter to get to .name and then the linked action
/// </summary>
public static class NorvovelAnalytics
{
    // Necessary to initialize NorvovelAnalytics only the first time it is used. If forcing initialization(forceInit=true), database will be load at each call of initAnalytics(true)
    private static bool isInitialized = false;

    // Google and Amplitude are the only two analytics implemented today. This is the plain lists for GOOGLE
    private static List<NorvovelAnalyticsEvent> googleAnalyticsEvents;

    // Google and Amplitude are the only two analytics implemented today. This is the plain lists for AMPLITUDE
    private static List<NorvovelAnalyticsEvent> amplitudeAnalyticsEvents;

    /// <summary>
    /// A possibility to clean analytics at each call. Iinit parameter to true if you done any changes in analytics. I will be reload and resort
    /// </summary>
    /// <param name="_forceInit"></param>
    public static void initAnalytics(bool _forceInit)
    {
        if (_forceInit)
        {
            isInitialized = false;
        }

        initAnalytics();
    }

    /// <summary>
    /// Init method is called at each getting method to allow no need to call this methode again in client.
    /// So we don't wanna call it more than once
    /// </summary>
    private static void initAnalytics()
    {
        if (!isInitialized)
        {
            Debug.Log("INIT ANALYTICS");

            googleAnalyticsEvents = new List<NorvovelAnalyticsEvent>();
            amplitudeAnalyticsEvents = new List<NorvovelAnalyticsEvent>();

            // Always take in account every file into this Folder. Events with the same name are merged.
            TextAsset[] analyticsFiles = Resources.LoadAll<TextAsset>("Analytics");

            if (analyticsFiles.Length > 0)
            {
                foreach (TextAsset file in analyticsFiles)
                {
                    if (!file.name.Contains("google") && !file.name.Contains("amplitude"))
                    {
                        Debug.LogError("The file " + file.name + " is inside the Resources/Analytics/ folder but cannot be parsed because its name does not contains google or amplitude.");
                        continue;
                    }

                    NorvovelAnalyticsEventList eventsFile = JsonUtility.FromJson<NorvovelAnalyticsEventList>(file.text);

                    foreach (NorvovelAnalyticsEvent eventToAdd in eventsFile.events)
                    {
                        if (file.name.Contains("google"))
                        {
                            addOrMergeEventInList(eventToAdd, googleAnalyticsEvents);
                        }
                        else if (file.name.Contains("amplitude"))
                        {
                            addOrMergeEventInList(eventToAdd, amplitudeAnalyticsEvents);
                        }
                    }
                }

                // Display name of events sorted alphabetically into every dropdown from Editor. Important because Amplitude split event in action, it will simplify read.
                googleAnalyticsEvents = sortAnalyticsLists(googleAnalyticsEvents);
                amplitudeAnalyticsEvents = sortAnalyticsLists(amplitudeAnalyticsEvents);

                isInitialized = true;
            }
            else
            {
                Debug.LogError("You have to provide at least one analytics file. initAnalytics() failed");
            }
        }
    }

    public static List<string> getAmplitudeAnalyticsEventsNames()
    {
        if (!isInitialized)
        {
            initAnalytics();
        }

        List<string> _names = new List<string>();
        foreach (NorvovelAnalyticsEvent _event in amplitudeAnalyticsEvents)
        {
            _names.Add(_event.eventName);
        }

        _names.Insert(0, "None");
        return _names;
    }

    public static List<string> getGoogleAnalyticsEventsNames()
    {
        if (!isInitialized)
        {
            initAnalytics();
        }

        List<string> _names = new List<string>();
        foreach (NorvovelAnalyticsEvent _event in googleAnalyticsEvents)
        {
            _names.Add(_event.eventName);
        }

        _names.Insert(0, "None");
        return _names;
    }

    public static List<NorvovelAnalyticsEventProperty> getAmplitudePropertiesFromEventName(string _eventName)
    {
        if (!isInitialized)
        {
            initAnalytics();
        }

        foreach (NorvovelAnalyticsEvent _event in amplitudeAnalyticsEvents)
        {
            if (_event.eventName.Equals(_eventName))
            {
                return _event.eventProperties;
            }
        }

        return null;
    }

    public static List<NorvovelAnalyticsEventProperty> getGooglePropertiesFromEventName(string _eventName)
    {
        if (!isInitialized)
        {
            initAnalytics();
        }

        foreach (NorvovelAnalyticsEvent _event in googleAnalyticsEvents)
        {
            if (_event.eventName.Equals(_eventName))
            {
                return _event.eventProperties;
            }
        }

        return null;
    }

    public static NorvovelAnalyticsEventProperty getGoogleSelectedEventPropertyByEvent(NorvovelAnalyticsEvent _eventRef, string _propertyName)
    {
        foreach (NorvovelAnalyticsEventProperty _category in _eventRef.eventProperties)
        {
            if (_category.propertyName.Equals(_propertyName))
            {
                return _category;
            }
        }

        return null;
    }

    public static NorvovelAnalyticsEventProperty getGoogleSelectedEventPropertyByName(string _eventRefName, string _propertyName)
    {
        if (!isInitialized)
        {
            initAnalytics();
        }

        foreach (NorvovelAnalyticsEvent _event in googleAnalyticsEvents)
        {
            if (_event.eventName.Equals(_eventRefName))
            {
                foreach (NorvovelAnalyticsEventProperty _category in _event.eventProperties)
                {
                    if (_category.propertyName.Equals(_propertyName))
                    {
                        return _category;
                    }
                }
            }
        }

        return null;
    }

    public static string[] getCategoryArrayValues(NorvovelAnalyticsEventProperty _property)
    {
        return _property.propertyValues.ToArray();
    }

    public static string[] getGoogleEventPropertyArrayValues(string _eventRef)
    {
        if (!isInitialized)
        {
            initAnalytics();
        }

        List<string> _properties = new List<string>();
        foreach (NorvovelAnalyticsEvent _event in googleAnalyticsEvents)
        {
            if (_event.eventName.Equals(_eventRef))
            {
                foreach (NorvovelAnalyticsEventProperty _category in _event.eventProperties)
                {
                    _properties.Add(_category.propertyName);
                }

                return _properties.ToArray();
            }
        }

        return null;
    }

    public static int getGoogleCategoryIndexByName(string _eventRef, string _propertyName)
    {
        if (!isInitialized)
        {
            initAnalytics();
        }

        foreach (NorvovelAnalyticsEvent _event in googleAnalyticsEvents)
        {
            if (_event.eventName.Equals(_eventRef))
            {
                for (int i = 0; i < _event.eventProperties.Count; ++i)
                {
                    if (_event.eventProperties[i].propertyName.Equals(_propertyName))
                    {
                        return i;
                    }
                }
            }
        }

        return 0;
    }

    /// <summary>
    /// Used every time analytics lists are impacted
    /// </summary>
    /// <param name="_listOfEvents"></param>
    /// <returns></returns>
    private static List<NorvovelAnalyticsEvent> sortAnalyticsLists(List<NorvovelAnalyticsEvent> _listOfEvents)
    {
        List<NorvovelAnalyticsEvent> _sortedEvents = new List<NorvovelAnalyticsEvent>();

        List<NorvovelAnalyticsEventProperty> _sortedProperties = new List<NorvovelAnalyticsEventProperty>();
        int index = 0;

        List<string> eventsNames = new List<string>();
        List<string> propertiesNames = new List<string>();

        foreach (NorvovelAnalyticsEvent _event in _listOfEvents)
        {
            eventsNames.Add(_event.eventName);
        }

        eventsNames.Sort();

        for (int sortedEventIndex = 0; sortedEventIndex < eventsNames.Count; sortedEventIndex++)
        {
            index = _listOfEvents.FindIndex(e => e.eventName.Equals(eventsNames[sortedEventIndex]));
            _sortedEvents.Add(_listOfEvents[index]);
        }

        foreach (NorvovelAnalyticsEvent _event in _sortedEvents)
        {
            propertiesNames.Clear();
            _sortedProperties.Clear();

            foreach (NorvovelAnalyticsEventProperty _property in _event.eventProperties)
            {
                propertiesNames.Add(_property.propertyName);
                _property.propertyValues.Sort();
            }
            propertiesNames.Sort();

            for (int sortedPropertyIndex = 0; sortedPropertyIndex < propertiesNames.Count; sortedPropertyIndex++)
            {
                index = _event.eventProperties.FindIndex(e => e.propertyName.Equals(propertiesNames[sortedPropertyIndex]) && !_sortedProperties.Contains(e));
                _sortedProperties.Add(_event.eventProperties[index]);
            }
            _event.eventProperties.Clear();
            _event.eventProperties.AddRange(_sortedProperties);
        }

        return _sortedEvents;
    }

    private static void addOrMergeEventInList(NorvovelAnalyticsEvent _eventToAdd, List<NorvovelAnalyticsEvent> _listOfEvents)
    {
        int index = _listOfEvents.FindIndex(e => e.eventName.Equals(_eventToAdd.eventName));

        if (index > -1)
        {
            _listOfEvents[index].eventProperties.AddRange(_eventToAdd.eventProperties);
        }
        else
        {
            _listOfEvents.Add(_eventToAdd);
        }
    }
}
