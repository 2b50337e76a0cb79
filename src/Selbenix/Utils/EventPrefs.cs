/*
 * Declares one concrete UnityEvent subclass per payload type, covering booleans, characters,
 * numbers, strings, vectors, quaternions, textures, audio clips, touches and colors. Each is
 * marked Serializable so Unity can serialize fields of that type and let listeners be wired in the
 * Inspector.
 */
using System;
using UnityEngine;
using UnityEngine.Events;

namespace Selbenix.Utils
{
    #region UnityEvent defs

    /// <summary>
    /// The classes are empty; each only fixes the generic argument, and listeners are invoked with
    /// one value of that type.
    /// </summary>
    [Serializable]
    public class UnityBoolEvent : UnityEvent<Boolean> { }

    [Serializable]
    public class UnityCharEvent : UnityEvent<char> { }

    [Serializable]
    public class UnityIntEvent : UnityEvent<int> { }

    [Serializable]
    public class UnityFloatEvent : UnityEvent<float> { }

    [Serializable]
    public class UnityLongEvent : UnityEvent<long> { }

    [Serializable]
    public class UnityDoubleEvent : UnityEvent<double> { }

    [Serializable]
    public class UnityStringEvent : UnityEvent<string> { }

    [Serializable]
    public class UnityVector2Event : UnityEvent<Vector2> { }

    [Serializable]
    public class UnityVector3Event : UnityEvent<Vector3> { }

    [Serializable]
    public class UnityVector4Event : UnityEvent<Vector4> { }

    [Serializable]
    public class UnityQuaternionEvent : UnityEvent<Quaternion> { }

    [Serializable]
    public class UnityTextureEvent : UnityEvent<Texture> { }

    [Serializable]
    public class UnityTexture2DEvent : UnityEvent<Texture2D> { }

    [Serializable]
    public class UnityTexture3DEvent : UnityEvent<Texture3D> { }

    [Serializable]
    public class UnityRenderTextureEvent : UnityEvent<RenderTexture> { }

    [Serializable]
    public class UnityAudioClipEvent : UnityEvent<AudioClip> { }

    [Serializable]
    public class UnityTouchEvent : UnityEvent<Touch> { }

    [Serializable]
    public class UnityColorEvent : UnityEvent<Color> { }

    [Serializable]
    public class UnityColor32Event : UnityEvent<Color32> { }
    #endregion
}
