using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// The player's input, one typed command a line: what a button, a key, a blank animation clip or time would do.
public static class Commands
{
    const BindingFlags Methods = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

    public static string Run(string line)
    {
        // Splitting on null with RemoveEmptyEntries cuts at any run of whitespace, so "wait   2"
        // gives two words and a blank line gives none.
        string[] words = line.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
            return string.Empty;
        // Every failure, from a missing word (IndexOutOfRangeException) to a bad number, comes
        // back as an "error:" line rather than leaving Run.
        try
        {
            switch (words[0])
            {
                case "call":
                    return Call(words);
                case "active":
                    // bool.Parse ignores case, so "True" and "false" both work; one frame then
                    // runs so the switch takes effect.
                    SetActive(words[1], bool.Parse(words[2]));
                    Engine.Step();
                    return "ok";
                case "key":
                    // Enum.Parse is case-sensitive here: "Space" parses, "space" throws.
                    KeyCode key = (KeyCode)Enum.Parse(typeof(KeyCode), words[1]);
                    if (words.Length < 3)
                    {
                        Input.PressKey(key);
                        Engine.Step();
                    }
                    else
                    {
                        // held for that much time, as `wait` runs it
                        Input.HoldKey(key);
                        // The key is held before the time is parsed, so the finally also releases
                        // it when the time is malformed.
                        try
                        {
                            Engine.Run(float.Parse(words[2], CultureInfo.InvariantCulture));
                        }
                        finally
                        {
                            Input.ReleaseKey(key);
                        }
                    }
                    return "ok";
                case "wait":
                    // Seconds use the invariant culture, so "0.5" parses on every machine locale.
                    Engine.Run(float.Parse(words[1], CultureInfo.InvariantCulture));
                    return "ok";
                case "background":
                    // the phone's home button (true) and back to the game (false), then a frame as Unity runs one
                    Engine.Pause(bool.Parse(words[1]));
                    Engine.Step();
                    return "ok";
                case "network":
                    // Only "on" and "off" are accepted; any other word throws, and the catch below
                    // reports it.
                    Application.internetReachability = words[1] == "on" ? NetworkReachability.ReachableViaLocalAreaNetwork
                        : words[1] == "off" ? NetworkReachability.NotReachable : throw new ArgumentException("network on|off");
                    return "ok";
                case "show":
                    return Show();
                case "quit":
                    Engine.Quit();
                    return "bye";
                default:
                    return "error: unknown command " + words[0] + " (call, active, key, wait, background, network, show, quit)";
            }
        }
        catch (Exception e)
        {
            // Method.Invoke wraps what the game method throws; unwrapping reports the game's own
            // exception instead of the reflection wrapper.
            if (e is TargetInvocationException && e.InnerException != null)
                e = e.InnerException;
            return "error: " + e.GetType().Name + ": " + e.Message;
        }
    }

    // call <Component>.<Method> [args]: what the scenes wire (Listeners), or a pointer or drag event, on the first
    // active component of that type; the last string parameter takes the rest of the line. `call InputField.text Hero`
    // types in the shown InputField, `call Slider.value 0.4 [name]` moves the shown Slider (of that name).
    static string Call(string[] words)
    {
        string[] target = words[1].Split('.');
        string[] args = words.Skip(2).ToArray();
        // These two are properties, not methods, so they are set directly before the method
        // lookup.
        if (words[1] == "InputField.text" || words[1] == "Slider.value")
        {
            if (target[0] == "InputField")
                ((InputField)Shown(typeof(InputField), null)).text = string.Join(" ", args);
            else
            {
                // The optional second word names the slider's object, as in `call Slider.value 0.4
                // Volume`; any later words are ignored.
                Slider slider = (Slider)Shown(typeof(Slider), args.Length > 1 ? args[1] : null);
                // The value is clamped, so 1.7 sets 1 and -2 sets 0.
                slider.value = Mathf.Clamp01(float.Parse(args[0], CultureInfo.InvariantCulture));
                // The callback the scenes wired to this slider, if any, runs by hand after the
                // value is set.
                if (Listeners.ValueChanged.TryGetValue(slider, out Action changed))
                    changed();
            }
            Engine.Step();
            return "ok";
        }
        // Types are searched by short name in the assembly that holds ItemsManager; the first
        // Component type with that name wins.
        Type type = typeof(ItemsManager).Assembly.GetTypes().FirstOrDefault(t => t.Name == target[0] && typeof(Component).IsAssignableFrom(t))
            ?? throw new ArgumentException("no component " + target[0]);
        Component component = Shown(type, null);
        MethodInfo method = null;
        // DeclaredOnly makes each pass look at one class only, so the most derived class that
        // declares the name wins. Within it, an exact argument count beats a method whose last
        // string parameter swallows the rest.
        for (Type t = type; t != null && method == null; t = t.BaseType)
        {
            MethodInfo[] named = t.GetMethods(Methods).Where(m => m.Name == target[1]).ToArray();
            method = named.FirstOrDefault(m => m.GetParameters().Length == args.Length)
                ?? named.FirstOrDefault(m => Takes(m, args.Length));
        }
        if (method == null)
            throw new ArgumentException(type.Name + " has no method " + target[1] + " for " + args.Length + " args");
        // The permission check runs before any argument is parsed, so a refused call reports the
        // refusal rather than a parse error.
        Refuse(component, target[1], args);
        ParameterInfo[] parameters = method.GetParameters();
        object[] values = new object[parameters.Length];
        for (int i = 0; i < parameters.Length; i++)
        {
            // The last parameter joins every remaining word: args "a b c" with two parameters give
            // "a" and "b c". One string parameter and no args gives "".
            string arg = i == parameters.Length - 1 ? string.Join(" ", args.Skip(i)) : args[i];
            values[i] = Parse(arg, parameters[i].ParameterType);
        }
        object result = method.Invoke(component, values);
        // A method that returns IEnumerator is started as a coroutine on the same component
        // instead of being returned.
        if (result is IEnumerator routine)
            ((MonoBehaviour)component).StartCoroutine(routine);
        Engine.Step();
        // Any other non-null result is sent back as text.
        return result == null || result is IEnumerator ? "ok" : result.ToString();
    }

    // Throws unless a button or a clip event of the scenes calls Type.Method (with that argument, its button
    // shown), or it is a pointer or drag event of the component.
    static void Refuse(Component component, string method, string[] args)
    {
        // Each handler is one string, "Type.Method spec spec...", with one spec per argument.
        string[] handlers = Listeners.Handlers.Values.SelectMany(h => h).ToArray();
        // The walk goes up to MonoBehaviour, so a handler wired on a base class also permits the
        // call on a derived component.
        for (Type t = component.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
        {
            string name = t.Name + "." + method;
            // Only the first handler with this name is checked.
            string[] handler = handlers.Select(h => h.Split(' ')).FirstOrDefault(h => h[0] == name);
            if (handler == null)
                continue;
            for (int i = 1; i < handler.Length; i++)
            {
                // "a-b": an int in that range; else the values ("true|false")
                string[] range = handler[i].Split('-');
                // Arguments are lowercased, so "True" matches the spec "true|false". If fewer args
                // are given than specs, this index throws and Run reports it.
                string arg = args[i - 1].ToLowerInvariant();
                // For the range "0-2", "1" passes and "3" fails.
                bool passed = range.Length == 2
                    ? int.TryParse(arg, NumberStyles.Integer, CultureInfo.InvariantCulture, out int value)
                        && value >= int.Parse(range[0], CultureInfo.InvariantCulture) && value <= int.Parse(range[1], CultureInfo.InvariantCulture)
                    : handler[i].Split('|').Contains(arg);
                if (!passed)
                    throw new ArgumentException("no button calls " + name + " " + arg);
            }
            // a button of that argument, else of the handler
            if ((Listeners.Buttons.TryGetValue(name + " " + args.FirstOrDefault()?.ToLowerInvariant(), out string buttons)
                    || Listeners.Buttons.TryGetValue(name, out buttons)) && !ButtonShown(component, buttons, args))
                throw new ArgumentException("the button of " + name + " is hidden");
            // The first class with a matching handler decides; base classes are not checked after
            // it.
            return;
        }
        // Otherwise only methods of an interface from the EventSystems namespace (IDragHandler's)
        // are allowed, such as pointer and drag events.
        if (!component.GetType().GetInterfaces().Any(i => i.Namespace == typeof(IDragHandler).Namespace && i.GetMethod(method) != null))
            throw new ArgumentException(component.GetType().Name + "." + method + " is called by no button, clip or pointer event");
    }

    static bool ButtonShown(Component component, string buttons, string[] args)
    {
        // The fields are separated by '|', and the button counts as shown when any of them is. A
        // GameObject[] field is indexed by the first argument.
        bool shown = buttons.TrimStart('!').Split('|').Any(field =>
        {
            object value = Wire.Get<object>(component, field);
            return (value is GameObject[] list ? list[int.Parse(args[0], CultureInfo.InvariantCulture)] : (GameObject)value).activeInHierarchy;
        });
        // A leading '!' inverts the test: "!panel" passes only while panel is hidden.
        return shown != buttons.StartsWith("!");
    }

    // the first shown component of that type (on an object of that name)
    static Component Shown(Type type, string name)
    {
        // Objects are taken in Engine.Objects order. Peek keeps the lookup from creating the
        // component.
        return Engine.Objects.Where(o => o.activeInHierarchy && (name == null || o.name == name)).Select(o => Peek(o, type))
            .FirstOrDefault(c => c != null) ?? throw new ArgumentException("no shown " + type.Name + " " + name);
    }

    static bool Takes(MethodInfo m, int count)
    {
        ParameterInfo[] p = m.GetParameters();
        // With 2 args, this accepts methods of 1 to 3 parameters whose last is a string; the
        // missing or extra words fold into that string.
        return p.Length > 0 && p.Length <= count + 1 && p[p.Length - 1].ParameterType == typeof(string);
    }

    // the component of that type if the object holds one (never made on demand)
    static Component Peek(GameObject go, Type type)
    {
        bool onDemand = Engine.CreateOnDemand;
        // The flag is restored in finally, even when GetComponent throws.
        Engine.CreateOnDemand = false;
        try
        {
            // Type.EmptyTypes picks the parameterless generic GetComponent, which is then closed
            // over the runtime type.
            return (Component)typeof(GameObject).GetMethod("GetComponent", Type.EmptyTypes).MakeGenericMethod(type).Invoke(go, null);
        }
        finally
        {
            Engine.CreateOnDemand = onDemand;
        }
    }

    static object Parse(string arg, Type type)
    {
        if (type == typeof(int))
            return int.Parse(arg, CultureInfo.InvariantCulture);
        if (type == typeof(float))
            return float.Parse(arg, CultureInfo.InvariantCulture);
        if (type == typeof(bool))
            return bool.Parse(arg);
        if (type == typeof(string))
            return arg;
        if (type == typeof(PointerEventData))
        {
            // a touch at x,y on the screen (the joystick drag)
            string[] xy = arg.Split(',');
            // The input is "x,y" in screen pixels, for example "120,300"; a missing y throws.
            return new PointerEventData { position = new Vector2(float.Parse(xy[0], CultureInfo.InvariantCulture), float.Parse(xy[1], CultureInfo.InvariantCulture)) };
        }
        throw new ArgumentException("can't type a " + type.Name);
    }

    // active <GameObject name> true|false: a hit box or effect that the clips switch (Listeners.Switched), the first of
    // that name, preferring one whose parent is active.
    static void SetActive(string name, bool active)
    {
        // Only names that some clip switches may be set.
        if (!Listeners.Switched.Contains(name))
            throw new ArgumentException(name + " is switched by no clip");
        List<GameObject> named = Engine.Objects.Where(o => o.name == name).ToList();
        // The first object with no parent or an active parent is preferred; otherwise the first of
        // that name is used.
        GameObject go = named.FirstOrDefault(o => o.transform.parent == null || o.transform.parent.gameObject.activeInHierarchy)
            ?? named.FirstOrDefault() ?? throw new ArgumentException("no object " + name);
        go.SetActive(active);
    }

    // The screen: the scene, the open panels (active children of a canvas), every shown text and slider, and every
    // shown image the game fills (its fillAmount below 1: bars, cooldown masks).
    static string Show()
    {
        List<string> lines = new List<string> { "scene: " + SceneManager.GetActiveScene().name };
        List<GameObject> shown = Engine.Objects.Where(o => o.activeInHierarchy).ToList();
        // An object counts as a panel when its parent holds a Canvas, and that includes children
        // of the HUD, which has its own Canvas.
        lines.Add("panels: " + string.Join(", ", shown
            .Where(o => o.transform.parent != null && Peek(o.transform.parent.gameObject, typeof(Canvas)) != null).Select(o => o.name)));
        foreach (GameObject go in shown)
        {
            Text label = (Text)Peek(go, typeof(Text));
            // Rich-text tags are stripped and newlines flattened: "<b>10</b>\nHP" shows as "10 |
            // HP".
            string text = label == null ? string.Empty : Regex.Replace(label.text, "<[^<>]*>", string.Empty).Replace("\n", " | ").Trim(' ', '|');
            if (text.Length > 0)
                lines.Add(go.name + ": " + text);
            Slider slider = (Slider)Peek(go, typeof(Slider));
            if (slider != null)
                lines.Add(go.name + ": " + slider.value.ToString(CultureInfo.InvariantCulture));
            Image image = (Image)Peek(go, typeof(Image));
            // Only fills below 1 are listed, so full images stay out of the screen dump.
            if (image != null && image.fillAmount < 1f)
                lines.Add(go.name + ": " + image.fillAmount.ToString(CultureInfo.InvariantCulture));
        }
        return string.Join("\n", lines);
    }
}
