// Stand-in for the Unity engine: GameObject (hierarchy through its Transform, activation, tag, components, SendMessage).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal Transform tr;
        internal bool active = true;
        internal bool isPrefab;
        internal bool dontDestroy;
        internal string tagName = "Untagged";

        public GameObject(string name)
        {
            objName = name;
            // Here every new object gets a RectTransform, while Unity's new GameObject gets a
            // plain Transform.
            tr = new RectTransform();
            Attach(tr);
            Engine.objects.Add(this);
        }

        public GameObject gameObject => this;

        public Transform transform => tr;

        public bool activeSelf => active;

        public bool activeInHierarchy => active && (tr.parentTr is null || tr.parentTr.go.activeInHierarchy);

        public string tag
        {
            get { return tagName; }
            set { tagName = value; }
        }

        // in a prefab: under a root made by Engine.Prefab, out of every scene
        internal bool InPrefab => tr.Root.go.isPrefab;

        public void SetActive(bool value)
        {
            if (active == value)
                return;
            active = value;
            Engine.SyncTree(this);
        }

        internal void Attach(Component c)
        {
            c.go = this;
            components.Add(c);
            Engine.Register(c);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            if (typeof(Transform).IsAssignableFrom(type))
                return tr;
            Component c = (Component)Activator.CreateInstance(type, true);
            Attach(c);
            Engine.Sync(c);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
                if (c is T t && !c.destroyed)
                    return t;
            // Unity's GetComponent never adds a component, but here a missing engine component is
            // created and returned when Engine.CreateOnDemand is set.
            if (Engine.CreateOnDemand && Engine.IsEngineComponent(typeof(T)))
                return (T)(object)AddComponent(typeof(T));
            return default;
        }

        public void SendMessage(string methodName, object value = null)
        {
            Engine.SendToObject(this, methodName, value);
        }
    }
}
