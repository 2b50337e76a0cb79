/*
 * Shared string, colour and scene helpers. toCapitalize feeds NorvovelText's capitalise case, and
 * splitJsonArray turns a flat JSON array into typed objects. generateMailContactUs builds a mailto
 * link whose body carries device details from NorvovelDeviceUtility and app details from
 * GameManager, escaped with escapeURL.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Selbenix;
using Selbenix.Framework;
using Selbenix.Utils;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class NorvovelMainUtility {
    /// <summary>
    /// To the capitalize.
    /// </summary>
    /// <returns>The capitalize.</returns>
    /// <param name="_str">String.</param>
    public static string toCapitalize(string _str) {
        // French title-casing rules are used whatever the app language. ToTitleCase leaves words
        // that are already in capitals unchanged.
        System.Globalization.TextInfo textInfo = new System.Globalization.CultureInfo("fr-FR", false).TextInfo;
        return textInfo.ToTitleCase(_str);
    }

    /// <summary>
    /// Escapes the URL.
    /// </summary>
    /// <returns>The URL.</returns>
    /// <param name="url">URL.</param>
    public static string escapeURL(string url) {
        return WWW.EscapeURL(url).Replace("+", "%20");
    }

    /// <summary>
    /// Splits the json array in list of NorvovelBaseClass.
    /// </summary>
    /// <returns>The json array.</returns>
    /// <param name="_json">Json.</param>
    public static List<NorvovelBaseClass> splitJsonArray(string _json, Type _type) {
        List<NorvovelBaseClass> objects = new List<NorvovelBaseClass>();
        // Expects an array of flat objects such as [{"a":1},{"a":2}]. Input of two characters or
        // fewer, such as "[]", gives an empty list.
        if (_json.Length > 2) {
            // Dropping two characters at each end and splitting on "},{" leaves "a":1 and "a":2,
            // which are wrapped in braces again below.
            _json = _json.Substring(2, _json.Length - 4);
            string[] objectTexts = _json.Split(new string[] { "},{" }, StringSplitOptions.RemoveEmptyEntries);
            NorvovelBaseClass baseClass;
            for (int i = 0; i < objectTexts.Length; i++) {
                objectTexts[i] = "{" + objectTexts[i] + "}";
                // Only Device and LocalizedNorvovelText get their own type. Any other Type fills a
                // plain NorvovelBaseClass, and JsonUtility skips fields it doesn't have.
                if (_type == typeof(Device)) {
                    baseClass = new Device();
                } else if (_type == typeof(Selbenix.M_Localization.Core.LocalizedNorvovelText)) {
                    baseClass = new Selbenix.M_Localization.Core.LocalizedNorvovelText();
                } else {
                    baseClass = new NorvovelBaseClass();
                }
                JsonUtility.FromJsonOverwrite(objectTexts[i], baseClass);
                objects.Add(baseClass);
            }
        }
        return objects;
    }

    /// <summary>
    /// _errorFromServer defaults to "None" and is written as it is into the technical section.
    /// </summary>
    public static string generateMailContactUs(string _errorFromServer = "None") {
        string toMail = "contact@selbenix.example";
        string mailBody = string.Empty;
        string subject = "App Questions";
        Device device = NorvovelDeviceUtility.getCurrentDevice();

        // The body language follows the stored current_language preference, with any value
        // containing "fr" giving French. The language reported inside the body comes from
        // LocalizationManagerOLD instead.
        string currentLanguage = PlayerPrefsUtility.get("current_language", string.Empty).ToLower();
        if (currentLanguage.Contains("fr")) {
            mailBody = "Veuillez remplir les informations suivantes:"
									+ "\nNom : "
									+ "\nTéléphone : "
									+ "\nNom de l'entreprise (si applicable): "
									+ "\n<strong><font color=\"#00A0F0\">Expliquez-nous votre problème :</font></strong> "
									+ "\n\n\n"
									+ "-----------------------------------------------------------------------"
									+ "\nInformations sur votre tablette dont nous avons besoin pour vous aider: (veuillez ne pas modifier ces informations)"
									+ "\nApplication nom : " + GameManager.appName.ToString() + " v" + GameManager.appVersion
									+ "\nApplication langue : " + LocalizationManagerOLD.instance.currentLanguageKey
									+ "\nScène : " + SceneManager.GetActiveScene().name
									+ "\nTablette Modèle : " + device.device
									+ "\nTablette Nom  : " + SystemInfo.deviceName.ToLower()
									+ "\nTablette Type   : " + SystemInfo.deviceType.ToString()
									+ "\nTablette Système: " + SystemInfo.operatingSystem
									+ "\nTablette Largeur: " + device.widthResolution + " px"
									+ "\nTablette Hauteur: " + device.heightResolution + " px"
									+ "\nErreur lors de la requête serveur : " + _errorFromServer
									+ "\n";
        } else {
            mailBody = "Please fill the following informations:"
									+ "\nName: "
									+ "\nPhone number: "
									+ "\ncompany name (if applicable): "
									+ "\n<strong><font color=\"#00A0F0\">Please explain your issue:</font></strong> "
									+ "\n\n\n"
									+ "-----------------------------------------------------------------------"
									+ "\nTechnical informations we need to help you to solve the problem: (please do not change these informations)"
									+ "\nApplication name: " + GameManager.appName.ToString() + " v" + GameManager.appVersion
									+ "\nApplication language: " + LocalizationManagerOLD.instance.currentLanguageKey
									+ "\nScene: " + SceneManager.GetActiveScene().name
									+ "\nDevice Model: " + device.device
									+ "\nDevice Name : " + SystemInfo.deviceName.ToLower()
									+ "\nDevice Type  : " + SystemInfo.deviceType.ToString()
									+ "\nDevice System: " + SystemInfo.operatingSystem
									+ "\nDevice Width: " + device.widthResolution
									+ "\nDevice Height: " + device.heightResolution
									+ "\nError on server request: " + _errorFromServer
									+ "\n";
        }

        // Address, subject and body are escaped separately, so the body's newlines and symbols
        // survive as query values.
        return "mailto:" + escapeURL(toMail) + "?subject=" + escapeURL(subject) + "&body=" + escapeURL(mailBody);
    }



    public static Color changeAlpha(Color _color, float _newAlpha) {
        // Color is a struct, so the caller's colour is left unchanged.
        Color newColor = _color;
        newColor.a = _newAlpha;
        return newColor;
    }

    public static List<string> getAllApplicationScenes() {
        List<string> scenes = new List<string>();
        // Names from both scene enums are merged and sorted alphabetically. A name present in both
        // enums appears twice.
        scenes.AddRange(new List<string>(System.Enum.GetNames(typeof(NorvovelScenes))));
        scenes.AddRange(new List<string>(System.Enum.GetNames(typeof(ApplicationScenes))));
        scenes.Sort();
        return scenes;
    }

    public static bool IsEmailValid(string _value) {
        try {
            // ignore case validation, faster (no more to lower) + autotrim
            return Regex.IsMatch(_value.Trim(), @"^(("""")("""".+?(?<!\\)""""@)|(([0-9a-z_]((\.(?!\.))|[-!#\$%&'\*\+\=\?\^`\{\}\|~\w])*)(?<=[0-9a-z]|[_\-])@))((\[)(\[(\d{1,3}\.){3}\d{1,3}\])|(([0-9a-z_][-0-9a-z_]*[0-9a-z_]*\.)+[a-z0-9][\-a-z0-9]{0,22}[a-z0-9]))$", RegexOptions.IgnoreCase, TimeSpan.FromMilliseconds(250));
        } catch (RegexMatchTimeoutException) {
            // A match that runs longer than 250 ms counts as invalid instead of throwing.
            return false;
        }
    }
}
