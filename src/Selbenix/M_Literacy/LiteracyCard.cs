/*
 * Empty MonoBehaviour that adds no behaviour of its own to its GameObject.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Selbenix.M_Literacy
{
    public class LiteracyCard : MonoBehaviour
    {

    }
}
