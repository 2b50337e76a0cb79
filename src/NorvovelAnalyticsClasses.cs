using System.Collections.Generic;

[System.Serializable]
public class NorvovelAnalyticsEventList : NorvovelBaseClass
{
    public List<NorvovelAnalyticsEvent> events;
}

[System.Serializable]
public class NorvovelAnalyticsEvent : NorvovelBaseClass
{
    public string eventName;

    public List<NorvovelAnalyticsEventProperty> eventProperties;

    /// <summary>
    /// Value only used for GOOGLE. Transform GOOGLE's categories to simple values
    /// </summary>
    public string propertyChoice = string.Empty;
}

[System.Serializable]
public class NorvovelAnalyticsEventProperty : NorvovelBaseClass
{
    public string propertyName;

    /// <summary>
    /// Value only used for Amplitude. Amplitude allows to send client data that we don't know at building
    /// </summary>
    public bool isEditable;

    public List<string> propertyValues;

    /// <summary>
    /// Value only used for Amplitude. This is the name of the custom values sent by client. It will directly be used as propertyValue value
    /// </summary>
    public string propertyValueChoice = string.Empty;
}
