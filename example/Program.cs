/*
 * The host's part, which Unity plays on a device: registers the two scenes, starts with "Main",
 * runs the frames, hands a player's typed input to the scripts and prints what the screen would
 * show. One command a line on standard input; README.md lists them.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;

public static class Program
{
    /// <summary>
    /// Game time each frame advances, 30 frames a second; Engine.Frame multiplies it by
    /// Time.timeScale before adding it to Time.time.
    /// </summary>
    const float Step = 1 / 30f;

    /// <summary>
    /// The loop checks Engine.quit before each read, so a command that runs Application.Quit is the
    /// last one handled, and end of input also ends the host.
    /// </summary>
    static void Main()
    {
        Start();
        string line;
        while (!Engine.quit && (line = Console.ReadLine()) != null) Command(line);
    }

    public static void Start()
    {
        SceneManager.scenes["Main"] = Scenes.MainScene;
        SceneManager.scenes["Final"] = Scenes.FinalScene;
        SceneManager.LoadScene("Main");
        // LoadScene only records the name, so the Main builder runs at the end of this zero-length
        // frame; the next frame is the first to send the new scene's scripts Awake, Start and
        // Update.
        Engine.Frame(0);
        Frames(1);
    }

    static void Frames(int count)
    {
        for (int i = 0; i < count; i++) Engine.Frame(Step);
    }

    /// <summary>
    /// With active true, only an object active in the hierarchy matches. With false, any object
    /// still in Engine.All matches, so inactive panels can be reached, but prefabs, which
    /// Engine.Prefab takes out of that list, cannot. The first match by name wins, and no match
    /// throws an ArgumentException that Command reports.
    /// </summary>
    static GameObject Find(string name, bool active) =>
        Engine.All.FirstOrDefault(g => g.name == name && (g.activeInHierarchy || !active)) ?? throw new ArgumentException("no object " + name);

    public static void Command(string line)
    {
        // Runs of spaces count as one separator, so a blank line gives an empty array and falls
        // into the null case.
        var a = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // Parses with the invariant culture, so decimals take a point; a missing argument throws
        // IndexOutOfRangeException and bad text throws FormatException, and both are reported
        // below.
        float F(int i) => float.Parse(a[i], CultureInfo.InvariantCulture);
        try
        {
            switch (a.FirstOrDefault())
            {
                case null:
                    break;
                case "wait":
                    // Seconds become whole frames: wait 1.5 gives Math.Round(1.5 / (1/30)) = 45
                    // frames, and a wait under half a frame runs none.
                    Frames((int)Math.Round(F(1) / Step));
                    break;
                case "click":
                    var target = Find(a[1], true);
                    // The count is compared as a float, so click Egg 2.5 presses three times (i =
                    // 0, 1, 2); each press and each release is followed by its own frame.
                    for (int i = 0; i < (a.Length > 2 ? F(2) : 1); i++)
                    {
                        Engine.Send(target, "OnMouseDown");
                        Frames(1);
                        Engine.Send(target, "OnMouseUp");
                        Frames(1);
                    }
                    break;
                case "button":
                    Button(Find(a[1], false), a[2], a.Length > 3 ? F(3) : 0);
                    break;
                case "key":
                    // Enum.Parse throws ArgumentException for a name KeyCode lacks. Engine.Frame
                    // clears keysDown and keysUp at its end, so the press is seen for one frame
                    // and the release in the next.
                    var key = Enum.Parse<KeyCode>(a[1]);
                    Input.keysDown.Add(key);
                    Frames(1);
                    Input.keysUp.Add(key);
                    Frames(1);
                    break;
                case "drag":
                    // drag x y dx dy puts the button down at (x, y), then moves dx/5, dy/5 in each
                    // of five frames, ending at (x + dx, y + dy); mouseDown lasts only the first
                    // frame because Engine.Frame clears it, while mouseHeld stays set until the
                    // release frame.
                    Input.mousePosition = new Vector3(F(1), F(2), 0);
                    Input.mouseDown = Input.mouseHeld = true;
                    Frames(1);
                    for (int i = 0; i < 5; i++)
                    {
                        Input.mousePosition += new Vector3(F(3) / 5, F(4) / 5, 0);
                        Frames(1);
                    }
                    Input.mouseHeld = false;
                    Frames(1);
                    break;
                case "pinch":
                    // Two touches spread by the given distance in one frame: pinch 40 puts them at
                    // x 80 and 220 with deltas -20 and +20; a negative number moves them together.
                    var d = F(1) / 2;
                    Input.touches = new[]
                    {
                        new Touch { position = new Vector2(100 - d, 100), deltaPosition = new Vector2(-d, 0) },
                        new Touch { position = new Vector2(200 + d, 100), deltaPosition = new Vector2(d, 0) },
                    };
                    Frames(1);
                    break;
                case "scroll":
                    // No frame runs here, so scripts first read the new value, clamped to 0..1,
                    // when a later command advances time.
                    var bar = Find(a[1], true).GetComponent<Scrollbar>();
                    if (bar.enabled) bar.value = F(2);
                    else Console.WriteLine(a[1] + " is disabled");
                    break;
                case "axis":
                    CrossPlatformInputManager.axes[a[1]] = F(2);
                    break;
                case "pause":
                    // Pause and resume reach every active object back to back, with no frame
                    // between them.
                    Engine.Broadcast("OnApplicationPause", true);
                    Engine.Broadcast("OnApplicationPause", false);
                    break;
                case "show":
                    // With a name, this shows that active object and its active subtree; without
                    // one, it shows every root object still in the scene.
                    foreach (var g in a.Length > 1 ? new[] { Find(a[1], true) } : Engine.All.Where(g => g.transform.parent == null).ToArray()) Show(g.transform, "");
                    break;
                case "quit":
                    Application.Quit();
                    break;
                default:
                    Console.WriteLine("unknown command: " + a[0]);
                    break;
            }
        }
        catch (TargetInvocationException e)
        {
            // An exception thrown inside a method that Button runs arrives wrapped by reflection;
            // the inner one is printed with its stack.
            Console.WriteLine(e.InnerException);
        }
        catch (Exception e) when (e is ArgumentException or FormatException or IndexOutOfRangeException or NullReferenceException)
        {
            // Only these four types are reported here; any other exception leaves Command and ends
            // the host.
            Console.WriteLine("can't do \"" + line + "\": " + e.Message);
        }
    }

    /// <summary>What a button, scrollbar or event trigger does: a public method of a script on the object, else of the object itself.</summary>
    static void Button(GameObject g, string method, float number)
    {
        // Scripts are tried in the order they were added, then the GameObject itself, so button
        // MainPanel SetActive 1 reaches GameObject.SetActive when no script has a public
        // SetActive.
        foreach (var target in g.GetComponents<MonoBehaviour>().Append<object>(g))
        {
            if (target.GetType().GetMethod(method) is MethodInfo m)
            {
                // Every parameter gets the same number converted to its type: 2.7 becomes 3 for an
                // int, and any non-zero value becomes true for a bool; a method without parameters
                // gets an empty array.
                m.Invoke(target, m.GetParameters().Select(p => Convert.ChangeType(number, p.ParameterType)).ToArray());
                return;
            }
        }
        throw new ArgumentException(g.name + " has no " + method);
    }

    static void Show(Transform t, string indent)
    {
        // An inactive object hides its whole subtree, since the recursion stops here.
        if (!t.gameObject.activeSelf) return;
        Console.WriteLine(indent + t.gameObject.name + string.Concat(t.gameObject.GetComponents<Component>().Select(Describe)));
        foreach (Transform child in t) Show(child, indent + "  ");
    }

    /// <summary>
    /// The first matching arm wins. A disabled Image, a stopped AudioSource or ParticleSystem, and
    /// any component not listed add nothing, while a disabled Renderer prints hidden.
    /// </summary>
    static string Describe(Component c) => c switch
    {
        Text x => $" text \"{x.text}\"",
        TextMesh x => $" text \"{x.text}\" {x.color}",
        Image x when x.enabled => $" image {x.transform.localScale} {x.color}",
        Scrollbar x => $" scrollbar {x.value:F2}{(x.enabled ? "" : " (disabled)")}",
        Light x => $" light {x.intensity:F2}",
        Animator x => $" animator {x.trigger} {string.Join(" ", x.integers.Select(p => p.Key + "=" + p.Value))}",
        AudioSource x when x.isPlaying => $" sound playing (pitch {x.pitch:F2}, volume {x.volume:F2})",
        ParticleSystem x when x.isPlaying => " particles playing",
        MeshFilter x => " mesh " + x.mesh?.name,
        Renderer x => x.enabled ? $" {x.material.color}" : " hidden",
        Camera x => $" camera at {x.transform.position} {x.transform.rotation} fov {x.fieldOfView:F0}",
        Rigidbody x => $" body at {x.transform.position}",
        _ => "",
    };
}
