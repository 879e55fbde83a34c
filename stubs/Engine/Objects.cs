// Stand-in for the Unity engine's object model: objects, game objects, components, transforms
// and behaviours. No rendering or physics; PlayerLoop drives their messages by name.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    public class Object
    {
        string objectName;
        internal bool destroyed;

        public virtual string name { get => objectName; set => objectName = value; }

        internal virtual bool IsDead => destroyed;

        static bool IsNull(Object o) => o is null || o.IsDead;

        public static bool operator ==(Object a, Object b)
        {
            if (IsNull(a) || IsNull(b)) return IsNull(a) && IsNull(b);
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public override bool Equals(object other) => other is Object o ? this == o : other == null && IsDead;

        public override int GetHashCode() => RuntimeHelpers.GetHashCode(this);

        public override string ToString() => name;

        public static void Destroy(Object obj)
        {
            if (!IsNull(obj)) PlayerLoop.destroyQueue.Add(obj);
        }

        public static void DestroyImmediate(Object obj) => PlayerLoop.DestroyNow(obj);

        public static void DontDestroyOnLoad(Object target)
        {
            // Climbs to the root and keeps that; Unity honours DontDestroyOnLoad only on a root
            // object and warns otherwise.
            var go = target as GameObject ?? ((Component)target).gameObject;
            while (go.transform.parent != null) go = go.transform.parent.gameObject;
            go.kept = true;
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            var go = original as GameObject ?? ((Component)(Object)original).gameObject;
            var map = new Dictionary<Object, Object>();
            var clone = Clone(go, null, map);
            clone.name = go.name + "(Clone)";
            foreach (var pair in map)
                if (pair.Key is Component c && !(c is Transform)) CopyFields(c, pair.Value, map);
            PlayerLoop.WakeHierarchy(clone);
            return (T)map[original];
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            var clone = Instantiate(original);
            ((Object)clone as GameObject ?? ((Component)(Object)clone).gameObject).transform.localPosition = position;
            return clone;
        }

        static GameObject Clone(GameObject src, Transform parent, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(src.name, src.transform is RectTransform ? new[] { typeof(RectTransform) } : new Type[0]);
            copy.active = src.active;
            copy.transform.localPosition = src.transform.localPosition;
            copy.transform.localScale = src.transform.localScale;
            if (src.transform is RectTransform r) ((RectTransform)copy.transform).sizeDelta = r.sizeDelta;
            if (parent != null) copy.transform.SetParent(parent, false);
            map[src] = copy;
            map[src.transform] = copy.transform;
            foreach (var c in src.components.Skip(1))
            {
                var cc = (Component)RuntimeHelpers.GetUninitializedObject(c.GetType());
                copy.Attach(cc);
                map[c] = cc;
            }
            foreach (var child in src.transform.children) Clone(child.gameObject, copy.transform, map);
            return copy;
        }

        // Copies the fields a scene would serialize; references into the original hierarchy are
        // pointed at the clone's own objects.
        static void CopyFields(Component from, Object to, Dictionary<Object, Object> map)
        {
            // Copies every field that is not a delegate, private unserialized ones too; Unity
            // copies only serialized fields, public or marked SerializeField.
            for (var t = from.GetType(); t != typeof(Behaviour) && t != typeof(MonoBehaviour) && t != typeof(Component); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!typeof(Delegate).IsAssignableFrom(f.FieldType))
                        f.SetValue(to, CloneValue(f.GetValue(from), map));
            if (to is Behaviour b) b.enabledSelf = ((Behaviour)from).enabledSelf;
        }

        static object CloneValue(object value, Dictionary<Object, Object> map)
        {
            switch (value)
            {
                case Object o:
                    return map.TryGetValue(o, out var mapped) ? mapped : o;
                case Array a:
                    var arr = (Array)a.Clone();
                    for (int i = 0; i < arr.Length; i++) arr.SetValue(CloneValue(arr.GetValue(i), map), i);
                    return arr;
                case IList list when value.GetType().IsGenericType:
                    var copy = (IList)Activator.CreateInstance(value.GetType());
                    foreach (var item in list) copy.Add(CloneValue(item, map));
                    return copy;
                case Events.UnityEvent e:
                    return e.Clone(d => d.Target is Object t && map.TryGetValue(t, out var m) ? Delegate.CreateDelegate(d.GetType(), m, d.Method) : d);
                default:
                    return value;
            }
        }

        public static Object[] FindObjectsOfType(Type type) =>
            PlayerLoop.LiveComponents().Where(c => type.IsInstanceOfType(c) && c.gameObject.activeInHierarchy).ToArray();
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true, kept, asset;

        public Transform transform { get; }

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            transform = components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
            Attach(transform);
            PlayerLoop.objects.Add(this);
            foreach (var t in components)
                if (t != typeof(RectTransform)) AddComponent(t);
        }

        internal void Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
            if (c is MonoBehaviour mb) PlayerLoop.behaviours.Add(mb);
            if (PlayerLoop.loading > 0) PlayerLoop.pending.Add(c);
        }

        public bool activeSelf => active;

        public bool activeInHierarchy => active && !asset && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (active == value) return;
            active = value;
            if (value) PlayerLoop.WakeHierarchy(this);
            else PlayerLoop.StopHierarchy(this);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            Attach(c);
            if (PlayerLoop.loading == 0 && activeInHierarchy) PlayerLoop.Wake(c);
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();

        public T[] GetComponentsInChildren<T>()
        {
            var found = new List<T>(components.OfType<T>());
            foreach (var child in transform.children)
                if (child.gameObject.active) found.AddRange(child.gameObject.GetComponentsInChildren<T>());
            return found.ToArray();
        }

        public void SendMessage(string methodName)
        {
            // A name that no component answers is silently ignored; Unity's default SendMessage
            // logs an error when nothing receives it.
            foreach (var mb in components.OfType<MonoBehaviour>().ToList()) PlayerLoop.Call(mb, methodName);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public override string name { get => gameObject?.name; set => gameObject.name = value; }

        internal override bool IsDead => destroyed || (gameObject is not null && gameObject.destroyed);

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();

        public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();
    }

    public class Transform : Component
    {
        internal Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get; set; }

        public Vector3 localScale { get; set; } = Vector3.one;

        public Transform parent { get => parentTransform; set => SetParent(value, true); }

        // Positions are kept as local values; there is no world space to preserve.
        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            parentTransform?.children.Remove(this);
            parentTransform = newParent;
            newParent?.children.Add(this);
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition { get => localPosition; set => localPosition = new Vector3(value.x, value.y, localPosition.z); }

        public Vector2 sizeDelta { get; set; }
    }

    public class Behaviour : Component
    {
        internal bool enabledSelf = true;
        internal bool awoken, started;

        /// <summary>
        /// Only a flag: no OnEnable or OnDisable is ever sent, here or on SetActive, unlike Unity.
        /// </summary>
        public bool enabled { get => enabledSelf; set => enabledSelf = value; }
    }

    public class MonoBehaviour : Behaviour
    {
        /// <summary>
        /// Starts even on an inactive object; Unity refuses and logs an error there.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine) => PlayerLoop.StartCoroutine(this, routine);

        public void StopAllCoroutines() => PlayerLoop.coroutines.RemoveAll(c => c.owner == this);

        public void Invoke(string methodName, float time) =>
            PlayerLoop.invokes.Add(new PlayerLoop.Invocation { owner = this, method = methodName, at = Time.time + time });

        public void CancelInvoke() => PlayerLoop.invokes.RemoveAll(i => i.owner == this);

        public void CancelInvoke(string methodName) => PlayerLoop.invokes.RemoveAll(i => i.owner == this && i.method == methodName);

        public static void print(object message) => Debug.Log(message);
    }
}
