// Stand-in for iTween, an outside tweening plug-in: a small working replacement written from its
// callers. MoveTo and ScaleTo bring the object to the given x, y, z (the local position with
// "islocal") once "delay" plus "time" have passed, moving it linearly on the way; the ease type is
// taken but not applied. A new tween of one kind replaces the object's running one of that kind.
using System;
using System.Collections;
using System.Linq;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType { easeInSine }

    string kind;
    Hashtable args;
    float elapsed;
    bool begun;
    Vector3 from;

    public static Hashtable Hash(params object[] args)
    {
        var h = new Hashtable(StringComparer.OrdinalIgnoreCase);
        for (int i = 0; i + 1 < args.Length; i += 2) h[args[i]] = args[i + 1];
        return h;
    }

    public static void MoveTo(GameObject target, Hashtable args) => Launch(target, "move", args);

    public static void ScaleTo(GameObject target, Hashtable args) => Launch(target, "scale", args);

    static void Launch(GameObject target, string kind, Hashtable args)
    {
        foreach (var old in target.GetComponents<iTween>().Where(t => t.kind == kind))
        {
            old.enabled = false;
            Destroy(old);
        }
        var tween = target.AddComponent<iTween>();
        tween.kind = kind;
        tween.args = args;
    }

    float Number(string key, float otherwise) => args.ContainsKey(key) ? Convert.ToSingle(args[key]) : otherwise;

    bool Local => args.ContainsKey("islocal") && (bool)args["islocal"];

    Vector3 Current
    {
        get => kind == "scale" ? transform.localScale : Local ? transform.localPosition : transform.position;
        set
        {
            if (kind == "scale") transform.localScale = value;
            else if (Local) transform.localPosition = value;
            else transform.position = value;
        }
    }

    void Update()
    {
        elapsed += Time.deltaTime;
        float delay = Number("delay", 0), time = Number("time", 1);
        if (elapsed < delay) return;
        if (!begun)
        {
            begun = true;
            from = Current;
        }
        float k = time <= 0 ? 1 : Mathf.Clamp01((elapsed - delay) / time);
        Current = Vector3.Lerp(from, new Vector3(Number("x", from.x), Number("y", from.y), Number("z", from.z)), k);
        if (k >= 1) Destroy(this);
    }
}
