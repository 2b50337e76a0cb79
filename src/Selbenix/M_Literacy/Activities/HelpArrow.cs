/*
 * The arrow a What Do You view can show as help; the view only holds it.
 */
using UnityEngine;

namespace Selbenix.M_Literacy.Activities
{
    public class HelpArrow : MonoBehaviour
    {
    }
}
