// Stand-in for the iTween store package: ValueTo tweens a float, Vector2, Vector3 or Color over time with an easing,
// sending the named update method the value each frame and the named complete method at the end.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    /// <summary>
    /// Only these two ease types exist in this stub; iTween offers many more.
    /// </summary>
    public enum EaseType { linear, easeOutElastic }

    private object from, to;
    private float time, elapsed;
    private EaseType easeType;
    private string onUpdate, onComplete;

    /// <summary>Keys: from, to, time, easeType, onupdate, oncomplete.</summary>
    public static void ValueTo(GameObject target, Hashtable args)
    {
        Func<string, object> get = key => args.ContainsKey(key) ? args[key] : null;
        // Without an easeType, or with one given as a name string, this stub eases linearly;
        // iTween accepts names and defaults to easeOutExpo.
        Launch(target, get("from"), get("to"), Convert.ToSingle(get("time") ?? 1f),
            get("easeType") is EaseType e ? e : EaseType.linear, get("onupdate") as string, get("oncomplete") as string);
    }

    public static void ValueTo(GameObject target, object from, object to, float time, EaseType easeType, string onUpdate, string onComplete)
        => Launch(target, from, to, time, easeType, onUpdate, onComplete);

    private static void Launch(GameObject target, object from, object to, float time, EaseType easeType, string onUpdate, string onComplete)
    {
        var tween = target.AddComponent<iTween>();
        tween.from = Numeric(from);
        tween.to = Numeric(to);
        tween.time = time;
        tween.easeType = easeType;
        tween.onUpdate = onUpdate;
        tween.onComplete = onComplete;
    }

    /// <summary>Whole and double numbers tween as floats.</summary>
    private static object Numeric(object value) => value is int || value is double || value is long ? Convert.ToSingle(value) : value;

    private static float Ease(EaseType type, float t)
    {
        if (type == EaseType.easeOutElastic)
            return t <= 0f ? 0f : t >= 1f ? 1f : Mathf.Pow(2f, -10f * t) * Mathf.Sin((t * 10f - 0.75f) * (2f * Mathf.PI / 3f)) + 1f;
        return t;
    }

    private object Value(float k)
    {
        switch (from)
        {
            case float f: return Mathf.LerpUnclamped(f, (float)to, k);
            case Vector2 v2: return Vector2.LerpUnclamped(v2, (Vector2)to, k);
            case Vector3 v3: return Vector3.LerpUnclamped(v3, (Vector3)to, k);
            case Color c: return Color.LerpUnclamped(c, (Color)to, k);
        }
        throw new ArgumentException("iTween.ValueTo: unsupported value type " + (from == null ? "null" : from.GetType().Name));
    }

    private void Update()
    {
        elapsed += Time.deltaTime;
        float t = time <= 0f ? 1f : Mathf.Clamp01(elapsed / time);
        if (!string.IsNullOrEmpty(onUpdate)) gameObject.SendMessage(onUpdate, Value(Ease(easeType, t)), SendMessageOptions.DontRequireReceiver);
        if (t < 1f) return;
        Destroy(this);
        if (!string.IsNullOrEmpty(onComplete)) gameObject.SendMessage(onComplete, SendMessageOptions.DontRequireReceiver);
    }
}
