// Working replacement for the iTween tweening library. Each tween is a component on its object that
// moves, scales, fades or rotates it over game time, once, in a loop or ping-pong; a new tween of the
// same kind replaces the running one, and a time of 0 completes at once.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum LoopType { none, loop, pingPong }

    string kind;
    Vector3 from, to;
    float time, elapsed;
    LoopType loopType;

    public static Hashtable Hash(params object[] args)
    {
        var hash = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2) hash[((string)args[i]).ToLowerInvariant()] = args[i + 1];
        return hash;
    }

    public static void MoveTo(GameObject target, Vector3 position, float time) =>
        Launch(target, "move", target.transform.position, position, time, LoopType.none);

    public static void MoveFrom(GameObject target, Vector3 position, float time)
    {
        var to = target.transform.position;
        Apply(target, "move", position);
        Launch(target, "move", position, to, time, LoopType.none);
    }

    public static void ScaleTo(GameObject target, Vector3 scale, float time) =>
        Launch(target, "scale", target.transform.localScale, scale, time, LoopType.none);

    public static void ScaleTo(GameObject target, Hashtable args)
    {
        var s = target.transform.localScale;
        Launch(target, "scale", s, new Vector3(Get(args, "x", s.x), Get(args, "y", s.y), Get(args, "z", s.z)), Get(args, "time", 1), Loop(args));
    }

    public static void ScaleFrom(GameObject target, Vector3 scale, float time)
    {
        var to = target.transform.localScale;
        Apply(target, "scale", scale);
        Launch(target, "scale", scale, to, time, LoopType.none);
    }

    public static void FadeTo(GameObject target, float alpha, float time)
    {
        var r = target.GetComponentInChildren<SpriteRenderer>();
        Launch(target, "fade", new Vector3(r is null ? 1 : r.color.a, 0), new Vector3(alpha, 0), time, LoopType.none);
    }

    /// <summary>Amounts are whole turns.</summary>
    public static void RotateBy(GameObject target, Hashtable args)
    {
        var e = target.transform.eulerAngles;
        Launch(target, "rotate", e, e + 360 * new Vector3(Get(args, "x", 0), Get(args, "y", 0), Get(args, "z", 0)), Get(args, "time", 1), Loop(args));
    }

    /// <summary>
    /// Only x, y, z, time and looptype are read from the hash; iTween's other keys, such as delay,
    /// easetype or oncomplete, have no effect in this stub.
    /// </summary>
    static float Get(Hashtable args, string key, float otherwise) => args.ContainsKey(key) ? Convert.ToSingle(args[key]) : otherwise;

    static LoopType Loop(Hashtable args) => args["looptype"] switch
    {
        LoopType l => l,
        string s => Enum.Parse<LoopType>(s, true),
        _ => LoopType.none
    };

    static void Launch(GameObject target, string kind, Vector3 from, Vector3 to, float time, LoopType loopType)
    {
        foreach (var running in target.GetComponents<iTween>())
            if (running.kind == kind) { running.enabled = false; Destroy(running); }
        if (time <= 0) { Apply(target, kind, to); return; }
        var tween = target.AddComponent<iTween>();
        (tween.kind, tween.from, tween.to, tween.time, tween.loopType) = (kind, from, to, time, loopType);
    }

    void Update()
    {
        elapsed += Time.deltaTime;
        float done = Mathf.Clamp01(elapsed / time);
        // The stub moves linearly from from to to, whereas iTween's default easing is easeOutExpo.
        Apply(gameObject, kind, Vector3.Lerp(from, to, done));
        if (done < 1) return;
        if (loopType == LoopType.none) { Destroy(this); return; }
        elapsed = 0;
        if (loopType == LoopType.pingPong) (from, to) = (to, from);
    }

    static void Apply(GameObject target, string kind, Vector3 value)
    {
        if (kind == "move") target.transform.position = value;
        else if (kind == "scale") target.transform.localScale = value;
        else if (kind == "rotate") target.transform.eulerAngles = value;
        else foreach (var r in target.GetComponentsInChildren<SpriteRenderer>()) r.color = r.color with { a = value.x };
    }
}
