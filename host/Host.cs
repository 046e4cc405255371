// The project's start: it does Unity's part and no more. It loads the game's "Menu" scene, steps
// frames and carries out typed commands (see the README); what the game prints comes out as it goes.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Turns text commands into engine calls. Each Run handles one line and ends with Engine.Flush, so
/// due destructions and a queued scene load take effect before the next line is read.
/// </summary>
public class Host
{
    readonly TextWriter output;

    public Host(TextWriter output)
    {
        this.output = output;
        // Points the engine's writer at the same output, so the game's Debug.Log lines come out in
        // order among the replies.
        Engine.Out = output;
        // Builders must be registered before the load. LoadScene only queues the name, Flush
        // builds "Menu" and runs Awake on its roots, and this first Step runs Start and the first
        // Update.
        Scenes.Register();
        Engine.Reset();
        SceneManager.LoadScene("Menu");
        Engine.Flush();
        Engine.Step();
    }

    public void Run(string line)
    {
        // RemoveEmptyEntries drops repeated spaces. A blank line gives an empty array, so
        // FirstOrDefault is null and nothing happens. A missing argument throws
        // IndexOutOfRangeException, which the catch prints.
        string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        try
        {
            switch (w.FirstOrDefault())
            {
                case null: break;
                case "wait":
                    // Counts frames, not game time. Seconds are divided by the 0.02 s frame and
                    // rounded, so "wait 1" runs 50 Steps, while "wait 0.01" rounds 0.5 to even and
                    // runs none.
                    for (int i = (int)Math.Round(Number(w[1]) / Engine.FrameTime); i > 0; i--) Engine.Step();
                    break;
                case "call": Call(w[1], w.ElementAtOrDefault(2)); break;
                case "click": Find(w[1]).GetComponent<Button>().onClick.Invoke(); break;
                case "axis":
                    Input.SetAxis("Horizontal", Number(w[1]));
                    Input.SetAxis("Vertical", Number(w[2]));
                    break;
                case "touches": Input.SetTouches(int.Parse(w[1])); break;
                case "key":
                    // The key is pressed, then one frame runs so scripts see GetKeyDown in its
                    // Update. EndFrame at the end of that Step releases it. Parsing ignores case,
                    // so "escape" works.
                    Input.PressKey(Enum.Parse<KeyCode>(w[1], true));
                    Engine.Step();
                    break;
                case "trigger": Contact(Engine.Trigger(Find(w[1]), Find(w[2]))); break;
                case "collide": Contact(Engine.Collide(Find(w[1]), Find(w[2]))); break;
                case "focus": Engine.SendToAll("OnApplicationFocus", w[1] == "1"); break;
                case "show": output.WriteLine(Show(Find(w[1]))); break;
                default: output.WriteLine("unknown command: " + w[0]); break;
            }
        }
        catch (Exception e)
        {
            // A method run through reflection in Call wraps the script's exception, so unwrapping
            // reports the script's own type and message.
            e = e is TargetInvocationException ? e.InnerException : e;
            output.WriteLine($"error: {e.GetType().Name}: {e.Message}");
        }
        Engine.Flush();
    }

    static float Number(string s) => float.Parse(s, CultureInfo.InvariantCulture);

    void Contact(bool made)
    {
        if (!made) output.WriteLine("no contact: a collider is missing, disabled, inactive or ignored");
    }

    /// <summary>A UI button's click: the public method of that name on the first active script that has it.</summary>
    static void Call(string method, string arg)
    {
        // ToList takes a snapshot first, since the invoked method may create or destroy objects.
        // Only public methods count, matched by name and arity: none without an argument, one with
        // it.
        foreach (var script in Engine.Objects.Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<MonoBehaviour>()).ToList())
        {
            var m = script.GetType().GetMethods().FirstOrDefault(x => x.Name == method && x.GetParameters().Length == (arg == null ? 0 : 1));
            if (m == null) continue;
            Type type = m.GetParameters().FirstOrDefault()?.ParameterType;
            // A GameObject parameter is looked up with Find. Any other is converted from text,
            // e.g. "3" to the int 3.
            m.Invoke(script, arg == null ? null : new[] { type == typeof(GameObject) ? Find(arg) : Convert.ChangeType(arg, type, CultureInfo.InvariantCulture) });
            return;
        }
        throw new ArgumentException("no active script has " + method);
    }

    /// <summary>An object by its name or a Parent/Child path: the first active match, else the first match.</summary>
    static GameObject Find(string path)
    {
        string[] parts = path.Split('/');
        var matches = Engine.Objects.Where(g => Matches(g.transform, parts, parts.Length - 1)).ToList();
        // Only objects in the scene are searched, so prefabs made into assets are never found.
        // "Parent/Child" matches any Child whose parent is named Parent, wherever that parent
        // sits.
        return matches.FirstOrDefault(g => g.activeInHierarchy) ?? matches.FirstOrDefault() ?? throw new ArgumentException("no object named " + path);
    }

    /// <summary>
    /// Walks from the last part upward through the parents. Part 0 ends the check, so ancestors
    /// above the first named one are not compared.
    /// </summary>
    static bool Matches(Transform t, string[] parts, int i) =>
        t != null && t.name == parts[i] && (i == 0 || Matches(t.parent, parts, i - 1));

    static string Show(GameObject g)
    {
        var t = g.transform;
        var s = new StringBuilder($"{g.name}: active={g.activeInHierarchy} parent={t.parent?.name} children={t.childCount} pos={F(t.position)} scale={F(t.localScale)} forward={F(t.forward)}");
        foreach (var c in g.GetComponents<Component>())
            switch (c)
            {
                case Text x: s.Append($" text=\"{x.text}\""); break;
                case TextMesh x: s.Append($" text=\"{x.text}\""); break;
                case Image x: s.Append($" fill={x.fillAmount:F3} sprite={x.sprite?.name} enabled={x.enabled}"); break;
                case Animator x: s.Append($" anim[{x.lastTrigger}{string.Concat(x.values.Select(v => $" {v.Key}={v.Value}"))} speed={x.speed}]"); break;
                case AudioSource x: s.Append($" audio[enabled={x.enabled} playing={x.isPlaying}]"); break;
                case Rigidbody x: s.Append($" body[velocity={F(x.velocity)} gravity={x.useGravity} kinematic={x.isKinematic} drag={x.drag}]"); break;
                case RectTransform x: s.Append($" anchored={x.anchoredPosition}"); break;
                // Scripts declared in no namespace also get their public fields listed on a new
                // line. Component types with no case here add nothing.
                case MonoBehaviour x when x.GetType().Namespace == null: s.Append(Fields(x)); break;
            }
        return s.ToString();
    }

    static string F(Vector3 v) => $"({v.x:F3}, {v.y:F3}, {v.z:F3})";

    // A game script's plain public values, and the offsets of its materials.
    static string Fields(MonoBehaviour script) =>
        $"\n  {script.GetType().Name}:" + string.Concat(script.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance).Select(f => f.GetValue(script) switch
        {
            Material m => string.Concat(m.offsets.Select(o => $" {f.Name}{o.Key}={o.Value}")),
            var v when v != null && (f.FieldType.IsPrimitive || f.FieldType.IsEnum || v is string) => $" {f.Name}={v}",
            _ => ""
        }));
}
