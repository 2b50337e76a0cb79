/*
 * Toggles a LocalizedImage between the key it had at Awake and m_keyClickedImage; Click flips the
 * state, while ActivateStateClick and DesactivateStateClick force it.
 */
using UnityEngine;
using Selbenix.Framework;
using UnityEngine.EventSystems;

[RequireComponent(typeof(EventTrigger))]
[RequireComponent(typeof(LocalizedImage))]
public class StateEventTrigger : MonoBehaviour {

    private string m_keyImage;

    public string m_keyClickedImage;

    private bool m_isClicked;

    public bool IsClicked
    {
        get
        {
            return m_isClicked;
        }
    }

    void Awake()
    {
        // The unclicked key is read once here; m_keyClickedImage is set on the component.
        m_keyImage = GetComponent<LocalizedImage>().key;
    }

    public void Click()
    {
        Debug.Log("Change state : " + name);

        m_isClicked = !m_isClicked;

        if (m_isClicked)
        {
            GetComponent<LocalizedImage>().ChangeImage(m_keyClickedImage);
        }
        else {
            GetComponent<LocalizedImage>().ChangeImage(m_keyImage);
        }
    }

    public void DesactivateStateClick()
    {
        m_isClicked = false;
        GetComponent<LocalizedImage>().ChangeImage(m_keyImage);
    }

    public void ActivateStateClick()
    {
        m_isClicked = true;
        GetComponent<LocalizedImage>().ChangeImage(m_keyClickedImage);
    }

}
