// Stand-in for the Unity engine: Object (names, ids, Unity's null for destroyed objects, Instantiate, Destroy) and ScriptableObject.
namespace UnityEngine
{
    public class Object
    {
        static int nextId;

        internal int id = ++nextId;
        internal string objName = "";
        internal bool destroyed;

        public string name
        {
            get { return this is Component c && c.go is not null ? c.go.objName : objName; }
            set
            {
                if (this is Component c && c.go is not null)
                    c.go.objName = value;
                else
                    objName = value;
            }
        }

        public int GetInstanceID()
        {
            return id;
        }

        internal static bool Alive(Object o)
        {
            return o is not null && !o.destroyed;
        }

        public static bool operator ==(Object a, Object b)
        {
            bool aliveA = Alive(a), aliveB = Alive(b);
            if (!aliveA || !aliveB)
                return !aliveA && !aliveB;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object o)
        {
            return Alive(o);
        }

        public override bool Equals(object other)
        {
            return other is null ? destroyed : ReferenceEquals(this, other);
        }

        public override int GetHashCode()
        {
            return id;
        }

        public override string ToString()
        {
            // Unity prints the full type name here, as in "Cube (UnityEngine.GameObject)", while
            // this prints only the short name, "Cube (GameObject)".
            return name + " (" + GetType().Name + ")";
        }

        internal Object CloneAsset()
        {
            Object copy = (Object)MemberwiseClone();
            copy.id = ++nextId;
            copy.destroyed = false;
            return copy;
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return Engine.Clone(original, null, false, default, default);
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return Engine.Clone(original, parent, false, default, default);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return Engine.Clone(original, null, true, position, rotation);
        }

        public static void Destroy(Object obj)
        {
            Engine.QueueDestroy(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.go;
            if (go is not null)
                go.transform.Root.go.dontDestroy = true;
        }
    }

    public class ScriptableObject : Object
    {
    }
}
