using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// Unity's part at launch: the assets and the scenes of the build, then the first scene.
public static class Scenes
{
    static Dictionary<FieldInfo, object> firstStatics;

    public static void Boot()
    {
        Engine.Reset();
        ResetStatics();
        Engine.CreateOnDemand = true;
        GameData.Load();
        MainMenuScene.RegisterTutorial();
        GamePlayScene.RegisterPrefabs();
        SceneManager.Register("Start", StartScene.Build);
        SceneManager.Register("MainMenu", MainMenuScene.Build);
        SceneManager.Register("GamePlay", GamePlayScene.Build);
        SceneManager.LoadScene("Start");
        Engine.Step();
    }

    // A start is a new process: the game's static fields go back to the values they had at the first start.
    static void ResetStatics()
    {
        const BindingFlags flags = BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        if (firstStatics == null)
        {
            firstStatics = new Dictionary<FieldInfo, object>();
            foreach (Type t in typeof(ItemsManager).Assembly.GetTypes())
                if (!t.ContainsGenericParameters)
                    foreach (FieldInfo f in t.GetFields(flags))
                        if (!f.IsLiteral && !f.IsInitOnly)
                            firstStatics[f] = f.GetValue(null);
            return;
        }
        foreach (KeyValuePair<FieldInfo, object> pair in firstStatics)
            pair.Key.SetValue(null, pair.Value);
    }

    // Scene building helpers: a child of parent named after the field, holding the field's type, set on c.
    public static T Part<T>(Component c, string field, Transform parent, bool active = true) where T : UnityEngine.Object
    {
        T part = (T)Wire.Blank(typeof(T), field, parent);
        if (!active)
            (part is GameObject go ? go : (part as Component).gameObject).SetActive(false);
        Wire.Set(c, field, part);
        return part;
    }

    public static GameObject Panel(Component c, string field, string name, Transform parent, bool active = false)
    {
        GameObject go = Wire.Go(name, parent, active);
        Wire.Set(c, field, go);
        return go;
    }

    // An array field of count blank parts named name + number (from 1).
    public static T[] Parts<T>(Component c, string field, string name, int count, Transform parent) where T : UnityEngine.Object
    {
        T[] parts = new T[count];
        for (int i = 0; i < count; i++)
            parts[i] = (T)Wire.Blank(typeof(T), name + (i + 1), parent);
        Wire.Set(c, field, parts);
        return parts;
    }

    // A Text that the screen shows.
    public static Text Label(GameObject go, string text)
    {
        Text label = go.AddComponent<Text>();
        label.text = text;
        return label;
    }
}
