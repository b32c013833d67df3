// The host's part that Unity plays for the scripts, and no more: a scene's objects and components with their
// serialized values and wiring, every Awake, then every Start, and commands turned into typing and clicks.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Builds a named scene by creating its script components, giving every public field of a
/// scene-object type a fresh instance, and wiring the scene's events by hand. It then calls each
/// component's Awake and, only after all of them, each Start. The objects dictionary is the
/// registry through which Run's commands reach fields and methods by name. Load and Run both end in
/// Next, so a SceneManager.LoadScene made during construction or during a command swaps in the new
/// scene, and Play carries the current scene from one input line to the next.
/// </summary>
public class Scene
{
    /// <summary>
    /// NonPublic is included so that private Awake and Start methods and private fields can be
    /// reached by reflection.
    /// </summary>
    const BindingFlags Instance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
    /// <summary>
    /// Contains compares exact types, so only a field declared as exactly one of these types gets
    /// an instance; a field of a subclass or an array is left alone.
    /// </summary>
    static readonly Type[] sceneObjectTypes = { typeof(TMP_InputField), typeof(TMP_Text), typeof(Button), typeof(GameObject), typeof(UnityEvent) };
    /// <summary>
    /// This is static because SceneManager.sceneLoader is a static delegate. It holds the requested
    /// scene name until Next takes it.
    /// </summary>
    static string requested;

    public readonly string name;
    // Components by their type's name; input fields, texts, buttons and GameObjects by the field that holds them.
    public readonly Dictionary<string, object> objects = new Dictionary<string, object>();

    Scene(string name)
    {
        this.name = name;
        // An unknown name adds no components, so the Awake and Start loop below does nothing.
        if (name == "client")
        {
            var form = Add(new form());
            // GameObject arrays are not among the scene-object types, so Add leaves them unset.
            // GameObjects registers these entries as objStep0 to objStep2, all inactive, and
            // objEskWin0 and objEskAnd0, both active.
            form.objStep = GameObjects("objStep", 3, false);
            form.objEskWin = GameObjects("objEskWin", 1, true);
            form.objEskAnd = GameObjects("objEskAnd", 1, true);
            // Add created this panel active, since a new GameObject starts active, so it is hidden
            // here before any Awake runs.
            form.objPanelSalahFile.SetActive(false);
            // Only the input fields registered so far, which are form's, get the listener, because
            // the components after this line are added later. Every Set on one of these fields
            // re-runs cekAllfill.
            foreach (var input in objects.Values.OfType<TMP_InputField>()) input.onEndEdit.AddListener(form.cekAllfill);
            var zipper = Add(new zipper { namaAplikasi = "aplikasi" });
            zipper.onSuccesToInstall.AddListener(form.stepReady);
            zipper.onFailedToOpen.AddListener(() => form.objPanelSalahFile.SetActive(true));
            Add(new SaveFileInFolder());
            Add(new SaveFileInAndroid());
            Add(new CopyToClipBoard());
            Add(new tersalinAnim());
            Add(new BrowsingApp());
            Add(new AndroidAppRunner());
        }
        else if (name == "admin")
        {
            Add(new adminSide());
            Add(new FileReader());
            Add(new CopyToClipBoard());
        }
        else if (name == "game")
        {
            Add(new Chacker());
        }
        // The components are collected once. A missing method makes GetMethod return null, so the
        // ?. skips it, and Report keeps one failing call from stopping the rest.
        var components = objects.Values.OfType<MonoBehaviour>().ToList();
        foreach (string message in new[] { "Awake", "Start" })
            foreach (var component in components)
                Report(() => component.GetType().GetMethod(message, Instance)?.Invoke(component, null));
    }

    // Builds the scene, then the one that SceneManager.LoadScene asked for meanwhile, if any.
    public static Scene Load(string name)
    {
        // The loader is set anew on every Load. A LoadScene inside the constructor only records
        // the name, and Next acts on it afterwards.
        SceneManager.sceneLoader = next => requested = next;
        Console.WriteLine("[scene " + name + "]");
        // If Awake or Start asked for another scene, Next loads it recursively. For example, the
        // game scene returns the Warning scene in the tests.
        return new Scene(name).Next();
    }

    // Runs the commands of standard input, one a line, until it ends.
    public Scene Play()
    {
        var scene = this;
        string line;
        while ((line = Console.ReadLine()) != null) scene = scene.Run(line);
        return scene;
    }

    Scene Next()
    {
        string next = requested;
        // The request is cleared before Load, so a request made by the new scene is seen as its
        // own and not mistaken for this one.
        requested = null;
        return next == null ? this : Load(next);
    }

    // One command: "NAME = TEXT", "Component.field = VALUE", "Component.method [ARG]" or "show".
    public Scene Run(string line)
    {
        line = line.Trim();
        // The name may contain letters, digits, underscores and dots, followed by '=' and at most
        // one dropped space. For example, "inputWa = " trims to "inputWa =", which gives the name
        // inputWa and an empty value.
        var assignment = Regex.Match(line, @"^([\w.]+)\s*=\s?(.*)$");
        // "show" is checked first, so it is never treated as a method call.
        if (line == "show") Show();
        else if (assignment.Success) Report(() => Set(assignment.Groups[1].Value, assignment.Groups[2].Value));
        else if (line != "") Report(() => Click(line));
        return Next();
    }

    T Add<T>(T component) where T : MonoBehaviour
    {
        // Components are keyed by type name, such as "form", so adding a second component of the
        // same type replaces the first in the registry.
        objects[typeof(T).Name] = component;
        foreach (var field in typeof(T).GetFields().Where(f => sceneObjectTypes.Contains(f.FieldType)))
        {
            // Each field gets its own new instance, which needs a parameterless constructor. A
            // field name that an earlier component already registered is overwritten in objects,
            // while the earlier component keeps its own instance.
            object value = Activator.CreateInstance(field.FieldType);
            field.SetValue(component, value);
            // Events get an instance only so that AddListener works; they cannot be addressed by
            // commands.
            if (!(value is UnityEvent)) objects[field.Name] = value;
        }
        return component;
    }

    /// <summary>
    /// Each entry is named after the field plus its index, for example objStep0, objStep1 and
    /// objStep2 for a count of 3.
    /// </summary>
    GameObject[] GameObjects(string field, int count, bool active) => Enumerable.Range(0, count).Select(i =>
    {
        var gameObject = new GameObject();
        gameObject.SetActive(active);
        objects[field + i] = gameObject;
        return gameObject;
    }).ToArray();

    void Set(string target, string value)
    {
        string[] names = target.Split('.');
        // An unknown name throws KeyNotFoundException, which Report logs.
        object found = objects[names[0]];
        if (found is TMP_InputField input)
        {
            input.text = value;
            // Raising onEndEdit after setting the text acts like a user finishing an edit, which
            // triggers listeners such as cekAllfill.
            input.onEndEdit.Invoke();
        }
        else found.GetType().GetField(names[1], Instance).SetValue(found, value);
    }

    void Click(string command)
    {
        // The command is split at the first space only, so the argument keeps any spaces it
        // contains. For example, "SaveFileInAndroid.SaveKomodo isi kode" gives the argument "isi
        // kode".
        string[] parts = command.Split(' ', 2);
        string[] names = parts[0].Split('.');
        object component = objects[names[0]];
        // The method is matched by name and by argument count, which is 0 or 1. The first public
        // match wins.
        MethodInfo method = component.GetType().GetMethods().FirstOrDefault(m => m.Name == names[1] && m.GetParameters().Length == parts.Length - 1)
            ?? throw new MissingMethodException(names[0], names[1]);
        // A string parameter gets the argument as written, and an int parameter gets it parsed.
        // Any other parameter type gets the registered object of that name, so
        // "cekAppAndroidWObjectFailed objPanelSalahFile" passes that GameObject.
        object[] args = method.GetParameters().Select(p => p.ParameterType == typeof(string) ? parts[1]
            : p.ParameterType == typeof(int) ? int.Parse(parts[1]) : objects[parts[1]]).ToArray();
        object result = method.Invoke(component, args);
        // A non-void result is printed, so a bool shows as "=> True" or "=> False".
        if (method.ReturnType != typeof(void)) Console.WriteLine("=> " + result);
    }

    void Show()
    {
        // Only input fields, GameObjects and buttons are listed; texts and components are skipped.
        foreach (var (objectName, value) in objects)
        {
            string state = value switch
            {
                TMP_InputField input => "= " + input.text,
                GameObject gameObject => gameObject.activeSelf ? "active" : "inactive",
                Button button => button.interactable ? "interactable" : "not interactable",
                _ => null,
            };
            if (state != null) Console.WriteLine(objectName + " " + state);
        }
    }

    // Like Unity's console: an exception that a script throws is logged, and the host goes on.
    static void Report(Action action)
    {
        try
        {
            action();
        }
        catch (Exception e)
        {
            // Exceptions thrown by methods called through reflection arrive wrapped in
            // TargetInvocationException. Unwrapping them makes the log show the script's own
            // exception type and message.
            if (e is TargetInvocationException { InnerException: Exception inner }) e = inner;
            Debug.LogError(e.GetType().Name + ": " + e.Message);
        }
    }
}
