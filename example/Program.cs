/*
 * Reads commands from standard input one line at a time and hands each to Host, which stands in
 * for the editor and player. Host builds the scene, runs its opening frames, then acts out each
 * command and advances World's frame loop. Commands name scene objects or components through
 * Target, which slide, select, show and method calls all use. Any first word that is not a known
 * verb is treated as an object to call a public method on by reflection. The loop ends when input
 * runs out or when Application.Quit sets World.QuitRequested, which is also checked between
 * frames.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;
using HedgehogTeam.EasyTouch;
using Michsky.UI.ModernUIPack;
using UnityEngine;
using UnityEngine.UI;

Host host = new Host();
string line;
// QuitRequested is tested before reading, so a quit raised during a command's frames ends the loop
// without waiting for another line.
while (!World.QuitRequested && (line = Console.ReadLine()) != null)
{
    host.Do(line);
}

/// <summary>
/// Does Unity's part: builds the scene, runs the frame loop and turns typed commands into a player's presses, drags,
/// keys and touches; one frame runs after each command.
/// </summary>
public class Host
{
    public readonly Scene Scene = Scene.Build();

    /// <summary>The first frames: every Start runs and the loads that start begins finish.</summary>
    public Host()
    {
        // Start runs on the first frame, and the Addressables operations it begins finish only on
        // a later one through World.Later, so several frames pass before the first command.
        for (int i = 0; i < 4; i++)
        {
            World.Frame();
        }
    }

    public void Do(string line)
    {
        // Empty entries are dropped, so repeated spaces are harmless and a blank line runs no
        // frames at all.
        string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0)
        {
            return;
        }
        // Every command is followed by one frame unless "frames N" sets the count; the catch sits
        // inside, so a failed command still runs its frames.
        int frames = 1;
        try
        {
            switch (w[0])
            {
                case "frames":
                    // "frames 0", or any negative count, runs nothing because the loop condition
                    // fails at once.
                    frames = int.Parse(w[1]);
                    Console.WriteLine("ran " + frames + " frames");
                    break;
                case "slide":
                    Slider slider = Find(w[1]).GetComponent<Slider>();
                    // The Slider setter clamps, so the echo shows the stored value: with the
                    // default 0 to 1 range, "slide Gas 2" prints 1.
                    slider.value = Number(w[2]);
                    Console.WriteLine(w[1] + " slid to " + slider.value);
                    break;
                case "select":
                    HorizontalSelector selector = Find(w[1]).GetComponent<HorizontalSelector>();
                    selector.index = int.Parse(w[2]);
                    // Setting index changes nothing by itself, so the handler the scene wired for
                    // this selector is called by hand. A selector with no wiring throws
                    // KeyNotFoundException, which is reported as "cannot".
                    Scene.SelectorWiring[selector](selector.index);
                    Console.WriteLine(w[1] + " selected " + selector.index);
                    break;
                case "key":
                    KeyCode key = Enum.Parse<KeyCode>(w[1]);
                    // Down is set before the extra frame here and Up before the frame that follows
                    // the command, so scripts see the press and the release on two successive
                    // frames.
                    Input.Down.Add(key);
                    World.Frame();
                    Input.Up.Add(key);
                    Console.WriteLine(key + " pressed and released");
                    break;
                case "axis":
                    Input.Axes[w[1]] = Number(w[2]);
                    Console.WriteLine("axis " + w[1] + " held at " + w[2]);
                    break;
                case "stick":
                    ETCInput.Axes[w[1]] = Number(w[2]);
                    Console.WriteLine("joystick " + w[1] + " held at " + w[2]);
                    break;
                case "tilt":
                    // Only a roll about z, in degrees, is set; x and y stay zero.
                    Input.gyro.attitude = Quaternion.Euler(0, 0, Number(w[1]));
                    Console.WriteLine("tilted to " + w[1]);
                    break;
                case "touch":
                    EasyTouch.current.type = EasyTouch.EvtType.On_TouchUp;
                    Console.WriteLine("touch released");
                    break;
                case "show":
                    Show(Find(w[1]));
                    break;
                case "gizmos":
                    // Each recorded cube's center is passed through the matrix that was in force
                    // when it was drawn, which gives its world position.
                    World.DrawGizmos();
                    foreach (var cube in Gizmos.Cubes)
                    {
                        Console.WriteLine("cube " + cube.color + " at " + cube.matrix.MultiplyPoint(cube.center) + " size " + cube.size);
                    }
                    break;
                default:
                    Call(w);
                    break;
            }
        }
        catch (Exception e)
        {
            // Reflection wraps an exception thrown by an invoked method in
            // TargetInvocationException, so the inner message is printed when there is one.
            Console.WriteLine("cannot: " + line + ": " + (e.InnerException ?? e).Message);
        }
        for (int i = 0; i < frames && !World.QuitRequested; i++)
        {
            World.Frame();
        }
    }

    /// <summary>
    /// Invariant culture makes "0.5" parse the same under any locale.
    /// </summary>
    static float Number(string text) => float.Parse(text, CultureInfo.InvariantCulture);

    /// <summary>The object, or component by its type's name, in the scene (prefabs aside); "name#2" picks the second.</summary>
    object Target(string spec)
    {
        string[] parts = spec.Split('#');
        // Names and type names count down the same n in scene order. With A, then B holding a
        // Slider, then C holding a Slider, "Slider#2" returns C's Slider.
        int n = parts.Length > 1 ? int.Parse(parts[1]) : 1;
        // The list is copied first, so objects created while searching don't disturb the loop.
        // Destroyed objects fail the bool test, and templates under Prefabs are skipped.
        foreach (GameObject g in World.Objects.Where(g => g && !InPrefabs(g.transform)).ToList())
        {
            if (g.name == parts[0] && --n == 0)
            {
                return g;
            }
            foreach (Component c in g.GetComponents<Component>())
            {
                if (c.GetType().Name == parts[0] && --n == 0)
                {
                    return c;
                }
            }
        }
        throw new ArgumentException("no " + spec + " in the scene");
    }

    GameObject Find(string spec)
    {
        object target = Target(spec);
        return target as GameObject ?? ((Component)target).gameObject;
    }

    bool InPrefabs(Transform t)
    {
        // Walks up the parents to the root and returns true if any ancestor is the Prefabs root.
        return t != null && (t.gameObject == Scene.Prefabs || InPrefabs(t.parent));
    }

    /// <summary>What a UI button or event wired in a scene, or an inspector button, does: calls that public method.</summary>
    void Call(string[] w)
    {
        if (w.Length < 2)
        {
            throw new ArgumentException("say what to call");
        }
        object target = Target(w[0]);
        // For a GameObject, each component is tried in order and then the GameObject itself; the
        // first owner with a public non-generic method of that name wins.
        object[] owners = target is GameObject g ? g.GetComponents<Component>().Append<object>(g).ToArray() : new[] { target };
        foreach (object owner in owners)
        {
            // Only the first method found with the name is used, so the number of arguments never
            // chooses between overloads.
            MethodInfo method = owner.GetType().GetMethods().FirstOrDefault(m => m.Name == w[1] && !m.IsGenericMethod);
            if (method == null)
            {
                continue;
            }
            // A player cannot press a button covered by an active lock object, so these two calls
            // are refused while LockButton or the entry's MapLock is active in the hierarchy.
            if (owner is LT_GameManager manager && w[1] == "Start_TrainDrive" && manager.LockButton.activeInHierarchy
                || owner is LT_MapInfoUnit entry && w[1] == "OnClik" && entry.MapLock.activeInHierarchy)
            {
                Console.WriteLine("refused: " + w[0] + " " + w[1] + " is covered by a lock");
                return;
            }
            // Words after the method name fill the parameters by position. A missing word takes
            // the parameter's DefaultValue, which is DBNull.Value when none is declared, so Invoke
            // then throws and the error is printed.
            object[] args = method.GetParameters().Select((p, i) => i + 2 < w.Length ? Convert(w[i + 2], p.ParameterType) : p.DefaultValue).ToArray();
            object result = method.Invoke(owner, args);
            Console.WriteLine("called " + owner.GetType().Name + "." + w[1] + (method.ReturnType == typeof(void) ? "" : " -> " + Describe(result)));
            return;
        }
        throw new MissingMethodException(w[0] + " has no method " + w[1]);
    }

    static object Convert(string text, Type type)
    {
        // Enums are parsed by member name; anything else goes through ChangeType with invariant
        // culture, so "1.5" becomes 1.5f.
        return type.IsEnum ? Enum.Parse(type, text) : System.Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
    }

    /// <summary>What the inspector shows: the object's state and each component's public fields.</summary>
    void Show(object target)
    {
        GameObject g = target as GameObject ?? ((Component)target).gameObject;
        Console.WriteLine(g.name + ": active " + g.activeInHierarchy + " (self " + g.activeSelf + ")");
        foreach (Component c in g.GetComponents<Component>())
        {
            Console.WriteLine("  " + c.GetType().Name);
            foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                Console.WriteLine("    " + f.Name + ": " + Describe(f.GetValue(c)));
            }
            // DeclaredOnly and CanWrite leave out inherited members and read-only properties.
            foreach (PropertyInfo p in c.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly).Where(p => p.CanWrite))
            {
                Console.WriteLine("    " + p.Name + ": " + Describe(p.GetValue(c)));
            }
        }
    }

    static string Describe(object value)
    {
        // Unity objects are tested before the plain null check because a destroyed object is not
        // null but fails the bool test, and so prints "null".
        if (value is UnityEngine.Object o)
        {
            return o ? o.name : "null";
        }
        if (value == null)
        {
            return "null";
        }
        if (value is string)
        {
            return "\"" + value + "\"";
        }
        if (value is IList list)
        {
            return "[" + string.Join(", ", list.Cast<object>().Select(Describe)) + "]";
        }
        Type t = value.GetType();
        // Other class instances are expanded field by field, recursively; value types and
        // delegates fall through to ToString.
        if (t.IsClass && !(value is Delegate))
        {
            return "{ " + string.Join(", ", t.GetFields().Select(f => f.Name + ": " + Describe(f.GetValue(value)))) + " }";
        }
        return System.Convert.ToString(value, CultureInfo.InvariantCulture);
    }
}
