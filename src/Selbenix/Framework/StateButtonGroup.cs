using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
namespace Selbenix.Framework
{
    /// <summary>
    /// At Start, registers a listener on each child StateButton's Button so that any click sets
    /// isPushed to false on every child.
    /// </summary>
    public class StateButtonGroup : MonoBehaviour
    {
        StateButton[] buttons;

        void Start()
        {
            buttons = GetComponentsInChildren<StateButton>();
            foreach (StateButton button in buttons)
            {
                button.GetComponent<Button>().onClick.AddListener(DisableAllButtons);
            }
        }

        void DisableAllButtons()
        {
            foreach (StateButton button in buttons)
            {
                button.isPushed = false;
            }
        }
    }
}
