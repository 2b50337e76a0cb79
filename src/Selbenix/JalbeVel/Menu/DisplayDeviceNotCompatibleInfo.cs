/*
 * Writes the current device value and its width and height resolution into a Text once at Start,
 * in the form device - width - height.
 */
using System.Text;
using UnityEngine;
using UnityEngine.UI;

namespace Selbenix.JalbeVel.Menu
{
    public class DisplayDeviceNotCompatibleInfo : MonoBehaviour
    {
        [SerializeField] private Text text;

        private void Start()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(NorvovelDeviceUtility.getCurrentDevice().device);
            sb.Append(" - ");
            sb.Append(NorvovelDeviceUtility.getCurrentDevice().widthResolution);
            sb.Append(" - ");
            sb.Append(NorvovelDeviceUtility.getCurrentDevice().heightResolution);

            text.text = sb.ToString();
        }
    }
}
