// Stand-in for UnityEngine.GameObject (Unity engine): a named, taggable, activatable holder of components.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();   // the transform first
        internal bool active = true, isAsset, kept;
        Transform tr;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(typeof(Transform), name) { }

        // A typeof(RectTransform) among the types makes the transform a RectTransform.
        public GameObject(string name, params Type[] components)
            : this(components.FirstOrDefault(typeof(Transform).IsAssignableFrom) ?? typeof(Transform), name)
        {
            foreach (var t in components)
                if (!typeof(Transform).IsAssignableFrom(t)) AddComponent(t);
        }

        internal GameObject(Type transformType, string name)
        {
            this.name = name;
            isAsset = Player.MakingAssets;
            tr = (Transform)Attach((Component)Activator.CreateInstance(transformType));
            Player.Register(this);
        }

        public Transform transform => tr;
        /// <summary>
        /// Any string is stored and compared here, unlike Unity, which reports an error for a tag
        /// not defined in its tag list.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }
        public bool CompareTag(string tag) => this.tag == tag;
        public bool activeSelf => active;
        public bool activeInHierarchy => active && (tr.parent is null || tr.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (active == value) return;
            active = value;
            Player.SyncTree(this);
        }

        internal Component Attach(Component c)
        {
            c.owner = this;
            components.Add(c);
            return c;
        }

        public Component AddComponent(Type type)
        {
            if (typeof(Transform).IsAssignableFrom(type)) return tr;
            var c = Attach((Component)Activator.CreateInstance(type));
            if (c is MonoBehaviour mb) Player.Sync(mb);
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        // Self first, then children that are active (all of them when includeInactive), depth first.
        public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var found = new List<T>(GetComponents<T>());
            foreach (var child in tr.children)
                if (includeInactive || child.gameObject.active) found.AddRange(child.gameObject.GetComponentsInChildren<T>(includeInactive));
            return found.ToArray();
        }

        // Calls the method on every MonoBehaviour of the object: with the argument if it takes one.
        public void SendMessage(string methodName, object value = null)
        {
            // A method that no MonoBehaviour has is skipped silently here, unlike Unity, whose
            // default options log an error when nothing receives the message.
            foreach (var mb in components.OfType<MonoBehaviour>().ToArray()) Player.Call(mb, methodName, value);
        }

        // Active scene objects: a name, or a path "a/b/c" (a leading "/" asks for a root).
        public static GameObject Find(string name)
        {
            var parts = name.TrimStart('/').Split('/');
            return Player.SceneObjects().FirstOrDefault(g => g.activeInHierarchy && Matches(g.transform, parts, name.StartsWith("/")));
        }

        static bool Matches(Transform t, string[] parts, bool fromRoot)
        {
            for (int i = parts.Length - 1; i >= 0; i--, t = t.parent)
                if (t is null || t.name != parts[i]) return false;
            return !fromRoot || t is null;
        }
    }
}
