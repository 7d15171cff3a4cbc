using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The start: builds a scene (Menu unless named) on the engine stand-in, then carries out typed
/// commands, one a line, until quit or the end of input.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Start(args.Length > 0 ? args[0] : "Menu");
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            if (!Execute(line))
            {
                return;
            }
        }
        EngineHost.Quit();
    }

    public static void Start(string scene)
    {
        EngineHost.Scenes = Scenes.BuildOrder;
        EngineHost.Builder = Scenes.Build;
        EngineHost.Open(scene);
    }

    // Carries out one command; false once it is quit.
    public static bool Execute(string line)
    {
        Match match = Regex.Match(line.Trim(), "^(\\S+)\\s*(\"[^\"]*\"|\\S*)\\s*(.*)$");
        string command = match.Groups[1].Value, name = match.Groups[2].Value.Trim('"'), rest = match.Groups[3].Value;
        string[] words = rest.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        string all = (name + " " + rest).Trim();
        try
        {
            switch (command)
            {
                case "run":
                    EngineHost.Run(float.Parse(name));
                    break;
                case "click":
                    Click(Part(GameObject.Find(name), name, words[0]), words[0]);
                    break;
                case "type":
                    ((Text)Part(GameObject.Find(name), name, "Text.text")).text = rest;
                    break;
                case "set":
                    Component component = Part(EngineHost.FindAny(name), name, words[0]);
                    FieldInfo field = component.GetType().GetField(words[0].Split('.')[1]);
                    field.SetValue(component, Convert.ChangeType(rest.Substring(words[0].Length).Trim(), field.FieldType));
                    break;
                case "axis":
                    EngineHost.Axes[all.Substring(0, all.LastIndexOf(' '))] = float.Parse(all.Substring(all.LastIndexOf(' ') + 1));
                    break;
                case "key":
                    KeyCode key = Enum.Parse<KeyCode>(name);
                    if (rest == "down")
                    {
                        EngineHost.Keys.Add(key);
                    }
                    else
                    {
                        EngineHost.Keys.Remove(key);
                    }
                    break;
                case "move":
                    Found(EngineHost.FindAny(name), name).transform.position = new Vector3(float.Parse(words[0]), float.Parse(words[1]), float.Parse(words[2]));
                    break;
                case "show":
                    Show(Found(EngineHost.FindAny(all), all));
                    break;
                case "prefs":
                    foreach (var pair in EngineHost.Prefs)
                    {
                        Console.WriteLine(pair.Key + " = " + pair.Value);
                    }
                    break;
                case "load":
                    if (!Scenes.BuildOrder.Contains(name))
                    {
                        throw new ArgumentException("no scene " + name);
                    }
                    Application.LoadLevel(name);
                    break;
                case "quit":
                    EngineHost.Quit();
                    return false;
                default:
                    throw new ArgumentException("unknown command: " + line);
            }
        }
        catch (Exception e)
        {
            Console.WriteLine("error: " + (e is TargetInvocationException ? e.InnerException : e).Message.Split('\n')[0]);
        }
        return true;
    }

    static GameObject Found(GameObject obj, string name)
    {
        if (obj == null)
        {
            throw new ArgumentException("no object " + name);
        }
        return obj;
    }

    // The component named before the dot in Component.Member.
    static Component Part(GameObject obj, string name, string member)
    {
        string type = member.Split('.')[0];
        Component component = Found(obj, name).GetComponents<Component>().FirstOrDefault(c => c.GetType().Name == type);
        if (component == null)
        {
            throw new ArgumentException("no " + type + " on " + name);
        }
        return component;
    }

    // Calls a public method with no arguments, as a button does.
    static void Click(Component component, string member)
    {
        MethodInfo method = component.GetType().GetMethod(member.Split('.')[1], Type.EmptyTypes);
        if (method == null)
        {
            throw new ArgumentException("no method " + member);
        }
        if (method.Invoke(component, null) is IEnumerator routine)
        {
            ((MonoBehaviour)component).StartCoroutine(routine);
        }
    }

    static void Show(GameObject obj)
    {
        Console.WriteLine(obj.name + ": " + (obj.activeSelf ? "active" : "inactive") + (obj.activeSelf && !obj.activeInHierarchy ? " (a parent is inactive)" : "")
            + ", position " + obj.transform.position);
        foreach (Component component in obj.GetComponents<Component>().Where(c => !(c is Transform)))
        {
            var fields = component.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public)
                .Where(f => f.DeclaringType != typeof(UnityEngine.Object));
            Console.WriteLine("  " + component.GetType().Name + ":" + string.Concat(fields.Select(f => " " + f.Name + "=" + Format(f.GetValue(component)))));
        }
        Console.WriteLine("  children: " + string.Join(", ", Enumerable.Range(0, obj.transform.childCount).Select(i => obj.transform.GetChild(i).gameObject.name)));
    }

    static string Format(object value)
    {
        if (value is GameObject obj)
        {
            return obj.name;
        }
        if (value is Component component)
        {
            return component.gameObject.name;
        }
        if (value is string text)
        {
            return "\"" + text + "\"";
        }
        if (value is Array array)
        {
            return "[" + string.Join(", ", array.Cast<object>().Select(Format)) + "]";
        }
        return value == null ? "null" : value.ToString();
    }
}
