/*
 * Declares one concrete UnityEvent subclass per argument type, covering bool, numbers, vectors,
 * colours, scene objects and assets. Unity cannot serialize the generic UnityEvent<T> itself, so
 * these non-generic [Serializable] subclasses are what let a field of that event type appear in
 * the inspector and keep the listeners wired to it.
 */
using System;
using UnityEngine;
using UnityEngine.Events;

namespace Selbenix.Events
{
    /// <summary>
    /// Each subclass adds no members; Invoke passes its single argument straight to every listener
    /// registered on it.
    /// </summary>
    [Serializable]
    public class BoolEvent : UnityEvent<bool> { }

    [Serializable]
    public class IntEvent : UnityEvent<int> { }

    [Serializable]
    public class FloatEvent : UnityEvent<float> { }

    [Serializable]
    public class StringEvent : UnityEvent<string> { }

    [Serializable]
    public class Vector2Event : UnityEvent<Vector2> { }

    [Serializable]
    public class Vector3Event : UnityEvent<Vector3> { }

    [Serializable]
    public class Vector4Event : UnityEvent<Vector4> { }

    [Serializable]
    public class RectEvent : UnityEvent<Rect> { }

    [Serializable]
    public class QuaternionEvent : UnityEvent<Quaternion> { }

    [Serializable]
    public class ColorEvent : UnityEvent<Color> { }

    [Serializable]
    public class TransformEvent : UnityEvent<Transform> { }

    [Serializable]
    public class GameObjectEvent : UnityEvent<GameObject> { }

    [Serializable]
    public class ComponentEvent : UnityEvent<Component> { }

    [Serializable]
    public class SpriteEvent : UnityEvent<Sprite> { }

    [Serializable]
    public class TextureEvent : UnityEvent<Texture> { }

    [Serializable]
    public class Texture2DEvent : UnityEvent<Texture2D> { }

    [Serializable]
    public class WebCamTextureEvent : UnityEvent<WebCamTexture> { }

    [Serializable]
    public class AudioClipEvent : UnityEvent<AudioClip> { }

    [Serializable]
    public class AssetBundleEvent : UnityEvent<AssetBundle> { }
}
