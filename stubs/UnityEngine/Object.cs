// Stand-in for UnityEngine.Object (Unity engine): names, "destroyed equals null", Destroy, Instantiate, Find*.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        static int nextId;
        readonly int id = ++nextId;
        readonly int world = Player.World;   // Player.Reset starts a new world: older objects count as destroyed
        internal bool destroyed;
        string objName = "";

        public virtual string name { get => objName; set => objName = value; }
        public int GetInstanceID() => id;
        public override string ToString() => name + " (" + GetType().FullName + ")";

        internal bool IsDead => destroyed || world != Player.World;

        static bool IsNull(Object o) => o is null || o.IsDead;
        public static bool operator ==(Object a, Object b) =>
            IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !IsNull(o);

        /// <summary>
        /// In this stub only GameObjects are removed: a Component passed here is queued but stays
        /// alive, unlike Unity, which removes it from its object.
        /// </summary>
        public static void Destroy(Object obj, float t = 0f) => Player.QueueDestroy(obj, t);

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go is not null) go.kept = true;
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object =>
            (T)Instantiate((Object)original, position, rotation);

        /// <summary>
        /// Here the original must be a GameObject, and a Component throws InvalidCastException,
        /// whereas Unity copies the Component's GameObject and returns the copied Component.
        /// </summary>
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) =>
            Copy((GameObject)original, position, rotation);

        public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();
        public static Object FindObjectOfType(Type type) => Found(type).FirstOrDefault();
        /// <summary>
        /// This stub searches only components, so asking for GameObject yields nothing, while Unity
        /// returns the active GameObjects.
        /// </summary>
        public static T[] FindObjectsOfType<T>() where T : Object => Found(typeof(T)).Cast<T>().ToArray();

        // Components of active scene objects, never assets or prefabs.
        static IEnumerable<Component> Found(Type type) =>
            Player.SceneObjects().Where(g => g.activeInHierarchy)
                .SelectMany(g => g.components.Where(type.IsInstanceOfType)).ToArray();

        // Instantiate: copies a GameObject tree; references to objects inside the copy are pointed at the copy.
        static GameObject Copy(GameObject source, Vector3 position, Quaternion rotation)
        {
            var map = new Dictionary<Object, Object>();
            GameObject root = CopyObject(source, null, map);
            root.name = source.name + "(Clone)";
            root.transform.position = position;
            root.transform.rotation = rotation;
            foreach (var pair in map.ToArray())
                if (pair.Key is Component c && c is not Transform) CopyFields(c, pair.Value, map);
            Player.SyncTree(root);
            return root;
        }

        static GameObject CopyObject(GameObject g, Transform parent, Dictionary<Object, Object> map)
        {
            var c = new GameObject(g.transform.GetType(), g.name) { tag = g.tag, layer = g.layer };
            c.active = g.active;
            map[g] = c;
            map[g.transform] = c.transform;
            CopyFields(g.transform, c.transform, map);   // RectTransform's own fields (sizeDelta)
            c.transform.localPosition = g.transform.localPosition;
            c.transform.localRotation = g.transform.localRotation;
            c.transform.localScale = g.transform.localScale;
            if (parent is not null) c.transform.SetParentRaw(parent);
            foreach (var comp in g.components)
                if (comp is not Transform) map[comp] = c.Attach((Component)Activator.CreateInstance(comp.GetType()));
            foreach (var child in g.transform.children) CopyObject(child.gameObject, c.transform, map);
            return c;
        }

        static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            foreach (var f in Fields.Of(from.GetType(), copy: true)) f.SetValue(to, Remap(f.GetValue(from), map));
        }

        static object Remap(object v, Dictionary<Object, Object> map)
        {
            if (v is Object o) return map.TryGetValue(o, out var m) ? m : o;
            if (v is Array a)
            {
                var n = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) n.SetValue(Remap(a.GetValue(i), map), i);
                return n;
            }
            if (v != null && Fields.IsList(v.GetType()))
            {
                var n = (IList)Activator.CreateInstance(v.GetType());
                foreach (var e in (IList)v) n.Add(Remap(e, map));
                return n;
            }
            if (v != null && Fields.IsSerializableClass(v.GetType()))
            {
                var n = Activator.CreateInstance(v.GetType(), true);
                CopyFields(v, n, map);
                return n;
            }
            return v;
        }
    }
}
