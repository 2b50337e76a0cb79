/*
 * Defines the serializable account data: a user with their children, devices and bought apps, plus
 * per-language text and lists of sign-in countries. Every class derives from NorvovelBaseClass,
 * whose ToString turns the object into JSON with JsonUtility, so logging any of them prints its
 * public fields.
 */
using System;
using System.Collections.Generic;
using Selbenix.M_Server;
using UnityEngine;

[Serializable]
public class NorvovelBaseClass
{
    public override string ToString()
    {
        // JsonUtility serializes the object's actual type, so a User prints all of its own fields.
        // That includes the nested lists of children, devices and apps, since those classes are
        // marked Serializable.
        return JsonUtility.ToJson(this);
    }
}

[Serializable]
public class User : NorvovelBaseClass
{
    public string email = string.Empty;
    public string lastName = string.Empty;
    public string token = string.Empty;
    public string refresh = string.Empty;
    public string firstName = string.Empty;
    public string language = "EN_GB";
    public string country = "UNKNOWN";
    public string typeName = string.Empty;
    public string classRoomLevel = string.Empty;
    public bool isAmbassador = false;
    public bool hasSmartNumbers = false;
    public bool hasSmartLetters = false;
    public bool hasSmartLettersLow = false;
    /// <summary>
    /// Lists start empty rather than null, so joining them, as the debug panel does, gives an empty
    /// string for a fresh User.
    /// </summary>
    public List<NorvovelApp> products = new List<NorvovelApp>();
    public List<Child> children = new List<Child>();
    public List<Device> devices = new List<Device>();
}

[Serializable]
public class Child : NorvovelBaseClass
{
    public bool isActiv = false;
    public string firstName = string.Empty;
    public List<NorvovelApp> products = new List<NorvovelApp>();
    public ServerDate birthDate = new ServerDate();
}

[Serializable]
public class Device : NorvovelBaseClass
{
    public int widthResolution = 0;
    public int heightResolution = 0;
    public string device = "unknown";
    public string brand = "unknown";
    public string os = "unknown";
    public string name = "unknown";
    /// <summary>
    /// -1 and 'unknown' are the values a Device keeps until its fields are assigned.
    /// </summary>
    public float pixelWidth = -1f;
    public float pixelHeight = -1f;
    public int requests = 1;
    /// <summary>
    /// JsonUtility writes enum fields such as these statuses as their integer values.
    /// </summary>
    public DeviceStatus status = DeviceStatus.NotSet;
    public DeviceStatus statusSN = DeviceStatus.NotSet;
    public DeviceStatus statusSL = DeviceStatus.NotSet;
    public DeviceStatus statusKK = DeviceStatus.NotSet;
    public DeviceStatus statusSLlow = DeviceStatus.NotSet;
}

[Serializable]
public class NorvovelApp : NorvovelBaseClass
{
    public int timeUsage = 0;
    public string typeString = string.Empty;
    public string version = "0";
}

[Serializable]
public class LocalizedNorvovelText : NorvovelBaseClass
{
    /// <summary>
    /// There is one field per language, named like the LanguageCode values, so a JSON entry keyed
    /// by language code fills the matching field. Any language field never set shows 'TEXT NOT
    /// FOUND'.
    /// </summary>
    public string key = string.Empty;
    public string fr_FR = "TEXT NOT FOUND";
    public string en_GB = "TEXT NOT FOUND";
    public string en_US = "TEXT NOT FOUND";
    public string es_ES = "TEXT NOT FOUND";
    public string de_DE = "TEXT NOT FOUND";
    public string nl_NL = "TEXT NOT FOUND";
    public string nl_BE = "TEXT NOT FOUND";
    public string it_IT = "TEXT NOT FOUND";
    public string pt_PT = "TEXT NOT FOUND";
    public string sv_SE = "TEXT NOT FOUND";
    public string da_DK = "TEXT NOT FOUND";
    public string pl_PL = "TEXT NOT FOUND";
    public string ca_ES = "TEXT NOT FOUND";
    public string pt_BR = "TEXT NOT FOUND";
    public string eu_ES = "TEXT NOT FOUND";
    public string tr_TR = "TEXT NOT FOUND";
    public string fr_BE = "TEXT NOT FOUND";
    public string fr_CH = "TEXT NOT FOUND";
    public string br_FR = "TEXT NOT FOUND";
    public string ja_JP = "TEXT NOT FOUND";
    public string zh_CN = "TEXT NOT FOUND";
    public string ru_RU = "TEXT NOT FOUND";
    public string fi_FI = "TEXT NOT FOUND";
    public string no_NO = "TEXT NOT FOUND";
}

[Serializable]
public class SignInCountries : NorvovelBaseClass
{
    /// <summary>
    /// Serialized as two JSON arrays of strings under these field names.
    /// </summary>
    public List<string> countriesTop = new List<string>();
    public List<string> countriesBottom = new List<string>();
}
