/*
 * Fills one popup with an event name, up to three of its properties as "key -> value" lines and
 * two user fields from AccountManager, then makes it visible and schedules its own destruction
 * eight seconds later.
 */
using System.Collections.Generic;
using UnityEngine;

public class GodModeAnalytics : MonoBehaviour
{
    [SerializeField] private NorvovelText eventName;
    [SerializeField] private NorvovelText propertyOne;
    [SerializeField] private NorvovelText propertyTwo;
    [SerializeField] private NorvovelText propertyThree;

    [SerializeField] private NorvovelText userPropertyOne;
    [SerializeField] private NorvovelText userPropertyTwo;

    private CanvasGroup canvasGroup;
    public void Awake()
    {
        // Cached here because displayAnalytics sets the alpha; on an inactive copy, the SetActive
        // call at the start of displayAnalytics runs this first.
        canvasGroup = GetComponent<CanvasGroup>();
    }

    public void displayAnalytics(string _eventName, Dictionary<string, object> _properties)
    {
        // We display the object
        gameObject.SetActive(true);

        // We write the event
        eventName.text = _eventName;

        // we retrieve all the Properties we send
        int count = 0;

        // we clean the text
        propertyOne.text    = string.Empty;
        propertyTwo.text    = string.Empty;
        propertyThree.text  = string.Empty;

        userPropertyOne.text = string.Empty;
        userPropertyTwo.text = string.Empty;

        // Only the first three entries in the dictionary's enumeration order are shown; count
        // keeps rising for the rest, but no case matches them.
        foreach (KeyValuePair<string, object> entry in _properties)
        {
            switch(count)
            {
                case 0:
                    propertyOne.text = entry.Key + " -> " + entry.Value;
                    break;
                case 1:
                    propertyTwo.text = entry.Key + " -> " + entry.Value;
                    break;
                case 2:
                    propertyThree.text = entry.Key + " -> " + entry.Value;
                    break;
            }

            count++;
        }

        // We write the userType
        userPropertyOne.text = AccountManager.getUserProfileType();
        userPropertyTwo.text = AccountManager.isUserLoggedIn();

        // we display
        canvasGroup.alpha = 1;

        // we destory after 8 sec.
        Invoke("destroyGameObject", 8);
    }

    private void hidePanel()
    {
        canvasGroup.alpha = 0;
    }

    private void destroyGameObject()
    {
        Destroy(gameObject);
    }
}
