using System;
using System.Collections;
using System.Reflection;
using UnityEngine;

// What the Unity editor does for a scene: makes objects, sets their serialized fields, and gives every engine
// reference that no game component fills a blank placeholder.
public static class Wire
{
    public static int ArraySize = 8;

    const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

    /// <summary>
    /// Walks up the base types because Fields has DeclaredOnly, so inherited private fields are
    /// found too. Throws ArgumentException when no type in the chain declares the name.
    /// </summary>
    static FieldInfo Field(Type type, string name)
    {
        for (Type t = type; t != null; t = t.BaseType)
        {
            FieldInfo f = t.GetField(name, Fields);
            if (f != null)
                return f;
        }
        throw new ArgumentException(type.Name + " has no field " + name);
    }

    public static void Set(object target, string field, object value)
    {
        Field(target.GetType(), field).SetValue(target, value);
    }

    public static T Get<T>(object target, string field)
    {
        // Throws InvalidCastException when the stored value is not a T.
        return (T)Field(target.GetType(), field).GetValue(target);
    }

    public static GameObject Go(string name, Transform parent = null, bool active = true)
    {
        GameObject go = new GameObject(name);
        if (parent != null)
            go.transform.SetParent(parent);
        go.SetActive(active);
        return go;
    }

    public static T Add<T>(string name, Transform parent = null, bool active = true) where T : Component
    {
        return Go(name, parent, active).AddComponent<T>();
    }

    // Every still-null serialized field of an engine type gets a blank placeholder; null lists become empty.
    public static void Fill(Component c)
    {
        // Stops at MonoBehaviour so the engine's own base fields are left alone. The null check
        // ends the walk for components that do not derive from MonoBehaviour.
        for (Type t = c.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
        {
            foreach (FieldInfo f in t.GetFields(Fields))
            {
                // Only fields Unity would serialize that are still null. Readonly fields, static
                // fields and private fields without SerializeField are skipped.
                if (f.IsStatic || f.IsInitOnly || !(f.IsPublic || f.IsDefined(typeof(SerializeField))) || f.GetValue(c) != null)
                    continue;
                Type ft = f.FieldType;
                if (ft.IsArray && Blankable(ft.GetElementType()))
                {
                    // Example: a null Sprite[] named "icons" becomes eight blanks named icons0 to
                    // icons7 while ArraySize is 8.
                    Array array = Array.CreateInstance(ft.GetElementType(), ArraySize);
                    for (int i = 0; i < ArraySize; i++)
                        array.SetValue(Blank(ft.GetElementType(), f.Name + i, c.transform), i);
                    f.SetValue(c, array);
                }
                else if (Blankable(ft))
                    f.SetValue(c, Blank(ft, f.Name, c.transform));
                else if (ft.IsGenericType && typeof(IList).IsAssignableFrom(ft))
                    f.SetValue(c, Activator.CreateInstance(ft));
            }
        }
    }

    // Engine types only: the game's own components are wired by the scene builders.
    static bool Blankable(Type t)
    {
        return typeof(UnityEngine.Object).IsAssignableFrom(t) && t.Assembly == typeof(GameObject).Assembly && !t.IsAbstract;
    }

    public static UnityEngine.Object Blank(Type t, string name, Transform parent)
    {
        if (t == typeof(GameObject))
            return Go(name, parent);
        if (typeof(Component).IsAssignableFrom(t))
        {
            GameObject go = Go(name, parent);
            // A Transform cannot be added with AddComponent, so the new GameObject's own is
            // returned.
            return t == typeof(Transform) ? go.transform : go.AddComponent(t);
        }
        // as the editor loads an asset, also of a type with no public constructor (Sprite)
        UnityEngine.Object o = (UnityEngine.Object)Activator.CreateInstance(t, true);
        o.name = name;
        return o;
    }
}
