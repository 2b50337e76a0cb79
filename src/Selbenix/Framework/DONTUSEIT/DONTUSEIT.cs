/*
 * Declares an empty MonoBehaviour with no fields, methods or behaviour.
 */
using UnityEngine;

namespace Selbenix.Framework.DONTUSEIT
{
    public class DONTUSEIT : MonoBehaviour
    {
    }
}
