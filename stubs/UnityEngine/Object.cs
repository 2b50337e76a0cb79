// Stand-in of the Unity engine: Object, GameObject, Component, Behaviour, MonoBehaviour and ScriptableObject.
// Objects live in a plain list; lifecycle messages (Awake, OnEnable, Start, Update, OnDisable, OnDestroy)
// are found by reflection and called by the frame loop in Engine.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Object makes destroyed objects compare equal to null and copies them in Instantiate.
    /// CloneHierarchy builds fresh components, then copyFields and CloneValue fill them through a
    /// map from each original to its copy, so references inside the copied hierarchy point at the
    /// copy. Engine.activate is called only after the fields are filled. AddComponent and
    /// CreateInstance fill null serialized fields through initSerialized.
    /// </summary>
    public class Object
    {
        private string _name;
        internal bool destroyed;

        public virtual string name
        {
            get => _name;
            set => _name = value;
        }

        /// <summary>
        /// This hash-based ID can repeat between live objects, whereas Unity's instance IDs are
        /// unique.
        /// </summary>
        public int GetInstanceID() => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);

        public override bool Equals(object o) => o is Object other ? this == other : (o == null && destroyed);
        public override int GetHashCode() => GetInstanceID();
        public override string ToString() => name + " (" + GetType().FullName + ")";

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public static T Instantiate<T>(T original) where T : Object => (T)Clone(original, null);

        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Clone(original, parent);

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => Instantiate(original, position, rotation, null);

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            T clone = (T)Clone(original, parent);
            Transform t = clone is GameObject g ? g.transform : (clone as Component)?.transform;
            if (t != null) { t.position = position; t.rotation = rotation; }
            return clone;
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Instantiate<Object>(original, position, rotation);

        public static void Destroy(Object obj) => Destroy(obj, 0f);

        public static void Destroy(Object obj, float t)
        {
            if (obj == null) return;
            Engine.destroyQueue.Add((obj, Time.time + t));
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            // The root of any object is marked here, whereas Unity accepts only root objects or
            // their components and ignores others with a warning.
            if (go != null) go.transform.root.gameObject.dontDestroy = true;
        }

        public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();

        /// <summary>
        /// Only components are searched, so GameObject and ScriptableObject types always give an
        /// empty array here, unlike Unity.
        /// </summary>
        public static T[] FindObjectsOfType<T>() where T : Object =>
            Engine.sceneObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.components)
                .Where(c => !(c is Behaviour b) || b.enabled).OfType<T>().ToArray();

        #region Clone

        private static Object Clone(Object original, Transform parent)
        {
            if (original is ScriptableObject so)
            {
                // Every field, including non-serialized private ones, is copied by reference,
                // whereas Unity deep-copies only serialized fields.
                var copySo = (ScriptableObject)Activator.CreateInstance(so.GetType(), true);
                foreach (FieldInfo f in so.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    f.SetValue(copySo, f.GetValue(so));
                copySo.name = so.name + "(Clone)";
                return copySo;
            }
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<object, object>();
            GameObject copy;
            using (Engine.building())
            {
                copy = CloneHierarchy(source, map);
                copy.name = source.name + "(Clone)";
                foreach (var pair in map.ToList())
                    if (pair.Key is Component c) copyFields(c, (Component)pair.Value, map);
                if (parent != null) copy.transform.SetParent(parent, false);
            }
            Engine.activate(copy);
            return original is GameObject ? copy : (Object)map[original];
        }

        private static GameObject CloneHierarchy(GameObject source, Dictionary<object, object> map)
        {
            var copy = new GameObject(source.name) { tag = source.tag, activeSelfField = source.activeSelf };
            map[source] = copy;
            copy.components.Clear();
            foreach (Component c in source.components)
            {
                var cc = (Component)Activator.CreateInstance(c.GetType(), true);
                cc.attach(copy);
                map[c] = cc;
                if (c is Transform t) copy.transform = (Transform)cc;
            }
            foreach (Transform child in source.transform.children)
                CloneHierarchy(child.gameObject, map).transform.SetParent(copy.transform, false);
            return copy;
        }

        private static readonly HashSet<string> engineState = new HashSet<string> { "_go", "awoken", "started", "enabledCalled", "coroutines" };
        private static readonly object skip = new object();

        private static void copyFields(Component from, Component to, Dictionary<object, object> map)
        {
            if (from is Transform ft)
            {
                var tt = (Transform)to;
                tt.localPosition = ft.localPosition; tt.localScale = ft.localScale; tt.localRotation = ft.localRotation;
                if (ft is RectTransform fr && tt is RectTransform tr) { tr.sizeDelta = fr.sizeDelta; tr.pivot = fr.pivot; }
                return;
            }
            for (Type t = from.GetType(); t != null && t != typeof(Object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    bool engineField = t.Assembly == typeof(Object).Assembly;
                    if (engineField ? engineState.Contains(f.Name) : !isSerialized(f)) continue;
                    object value = CloneValue(f.GetValue(from), map);
                    if (value != skip) f.SetValue(to, value);
                }
        }

        /// <summary>As Unity's serializer does: serialized lists, arrays, strings and serializable classes are never null.</summary>
        internal static void initSerialized(object target, int depth = 0)
        {
            if (depth > 7) return;
            for (Type t = target.GetType(); t != null && t != typeof(object) && t.Assembly != typeof(Object).Assembly; t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!isSerialized(f) || f.GetValue(target) != null) continue;
                    Type ft = f.FieldType;
                    if (ft == typeof(string)) f.SetValue(target, "");
                    else if (ft.IsArray) f.SetValue(target, Array.CreateInstance(ft.GetElementType(), 0));
                    else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(target, Activator.CreateInstance(ft));
                    else if (ft.IsClass && !ft.IsAbstract && ft.IsSerializable && !typeof(Object).IsAssignableFrom(ft) && !typeof(Delegate).IsAssignableFrom(ft)
                        && ft.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
                    {
                        object value = Activator.CreateInstance(ft, true);
                        f.SetValue(target, value);
                        initSerialized(value, depth + 1);
                    }
                }
        }

        internal static bool isSerialized(FieldInfo f) =>
            !f.IsStatic && !f.IsInitOnly && !f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField), true));

        private static object CloneValue(object value, Dictionary<object, object> map)
        {
            if (value == null || value is string || value.GetType().IsPrimitive || value.GetType().IsEnum) return value;
            if (value is Object o) return map.TryGetValue(o, out var m) ? m : o;
            if (value is Delegate d)
            {
                var parts = d.GetInvocationList().Select(x => x.Target is Object target && map.TryGetValue(target, out var nt)
                    ? Delegate.CreateDelegate(x.GetType(), nt, x.Method) : x);
                return Delegate.Combine(parts.ToArray());
            }
            if (map.TryGetValue(value, out var seen)) return seen;
            Type type = value.GetType();
            if (value is Array array)
            {
                var copy = Array.CreateInstance(type.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++) copy.SetValue(CloneValue(array.GetValue(i), map), i);
                return copy;
            }
            if (value is IList list && type.IsGenericType)
            {
                var copy = (IList)Activator.CreateInstance(type);
                foreach (object item in list) copy.Add(CloneValue(item, map));
                return copy;
            }
            if (type.IsValueType) return value;
            if (!type.IsSerializable) return skip;
            object clone = Activator.CreateInstance(type, true);
            map[value] = clone;
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object v = CloneValue(f.GetValue(value), map);
                    if (v != skip) f.SetValue(clone, v);
                }
            return clone;
        }

        #endregion
    }

    public sealed class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        internal bool activeSelfField = true;
        internal bool dontDestroy;
        internal bool isAsset;

        public Transform transform { get; internal set; }
        /// <summary>
        /// Any string can be set here, whereas Unity throws when the tag is not defined.
        /// </summary>
        public string tag = "Untagged";

        public GameObject() : this("New Game Object") { }

        public GameObject(string name)
        {
            this.name = name;
            isAsset = Engine.assetMode;
            // Every GameObject gets a RectTransform here, whereas Unity gives a plain Transform.
            transform = new RectTransform();
            transform.attach(this);
            Engine.register(this);
        }

        public GameObject(string name, params Type[] types) : this(name)
        {
            foreach (Type t in types) AddComponent(t);
        }

        public bool activeSelf => activeSelfField;

        public bool activeInHierarchy => !destroyed && activeSelfField && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public SceneManagement.Scene scene => new SceneManagement.Scene(dontDestroy ? "DontDestroyOnLoad" : Engine.activeScene);

        public void SetActive(bool value)
        {
            if (value == activeSelfField) return;
            bool wasActive = activeInHierarchy;
            if (!value) Engine.deactivate(this);
            activeSelfField = value;
            if (!wasActive && activeInHierarchy) Engine.activate(this);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            initSerialized(c);
            c.attach(this);
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (Type req in new[] { r.m_Type0, r.m_Type1 })
                    if (req != null && GetComponent(req) == null) AddComponent(req);
            if (Engine.buildDepth > 0 || isAsset) return c;
            if (activeInHierarchy) Engine.wake(c);
            return c;
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));

        public Component GetComponent(Type type) => components.FirstOrDefault(c => type.IsInstanceOfType(c) && !c.destroyed);

        public T[] GetComponents<T>() => components.Where(c => !c.destroyed).OfType<T>().ToArray();

        public T GetComponentInChildren<T>(bool includeInactive = false) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();

        public T[] GetComponentsInChildren<T>(bool includeInactive = false) =>
            transform.selfAndDescendants().Where(g => includeInactive || g.activeInHierarchy).SelectMany(g => g.GetComponents<T>()).ToArray();

        public T GetComponentInParent<T>()
        {
            // Inactive parents are searched too, whereas Unity's GetComponentInParent skips
            // inactive objects by default.
            for (Transform t = transform; t != null; t = t.parent)
            {
                T found = t.gameObject.GetComponent<T>();
                if (found != null) return found;
            }
            return default;
        }

        /// <summary>
        /// Only an exact name is matched, whereas Unity also accepts a path with '/'.
        /// </summary>
        public static GameObject Find(string name) =>
            Engine.sceneObjects().FirstOrDefault(g => g.activeInHierarchy && g.name == name);
    }

    public class Component : Object
    {
        internal GameObject _go;

        internal virtual void attach(GameObject go)
        {
            _go = go;
            go.components.Add(this);
        }

        public GameObject gameObject => _go;
        public Transform transform => _go?.transform;
        public string tag { get => _go.tag; set => _go.tag = value; }

        public override string name { get => _go?.name; set => _go.name = value; }

        public T GetComponent<T>() => _go.GetComponent<T>();
        public Component GetComponent(Type type) => _go.GetComponent(type);
        public T[] GetComponents<T>() => _go.GetComponents<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => _go.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => _go.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>() => _go.GetComponentInParent<T>();
    }

    public class Behaviour : Component
    {
        private bool _enabled = true;
        internal bool awoken, started, enabledCalled;

        public bool enabled
        {
            get => _enabled;
            set
            {
                if (_enabled == value) return;
                _enabled = value;
                if (!value && enabledCalled) Engine.disable(this);
                else if (value && awoken && _go.activeInHierarchy && Engine.buildDepth == 0) Engine.enable(this);
            }
        }

        public bool isActiveAndEnabled => _enabled && _go != null && _go.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        internal readonly List<Coroutine> coroutines = new List<Coroutine>();

        public Coroutine StartCoroutine(IEnumerator routine) => Engine.startCoroutine(this, routine);

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null) routine.stop();
        }

        public void StopCoroutine(IEnumerator routine)
        {
            foreach (Coroutine c in coroutines.Where(c => c.routine == routine).ToList()) c.stop();
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine c in coroutines.ToList()) c.stop();
        }

        /// <summary>
        /// The call runs as a coroutine here, so StopCoroutine and StopAllCoroutines cancel it,
        /// whereas in Unity only CancelInvoke does.
        /// </summary>
        public void Invoke(string methodName, float time) => StartCoroutine(invokeLater(methodName, time));

        private IEnumerator invokeLater(string methodName, float time)
        {
            yield return new WaitForSeconds(time);
            Engine.call(this, methodName);
        }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject
        {
            // Awake and OnEnable are not called here, whereas Unity calls them on creation.
            var so = (T)Activator.CreateInstance(typeof(T), true);
            initSerialized(so);
            return so;
        }
    }

    public class MissingComponentException : Exception
    {
        public MissingComponentException(string message) : base(message) { }
    }
}
