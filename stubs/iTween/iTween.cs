// Stands in for iTween: MoveTo, ScaleTo and ShakePosition run over time in the component's Update, then call "oncomplete" back.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType
    {
        linear,
        easeInOutQuad
    }

    public enum LoopType
    {
        none,
        loop,
        pingPong
    }

    private enum Kind
    {
        Move,
        Scale,
        Shake
    }

    private static readonly System.Random random = new System.Random();

    private Kind kind;
    private Vector3[] points;
    private Vector3 amount;
    private float time;
    private float elapsed;
    private bool isLocal;
    private bool backwards;
    private EaseType easeType;
    private LoopType loopType;
    private string onComplete;
    private GameObject onCompleteTarget;
    private object onCompleteParams;

    /// <summary>
    /// Pairs of key and value, for example Hash("time", 2f, "x", 0.1f).
    /// </summary>
    public static Hashtable Hash(params object[] args)
    {
        Hashtable table = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            table[args[i]] = args[i + 1];
        }
        return table;
    }

    /// <summary>
    /// Moves to "position", or through the points of "path" (a Vector3[]), from where the object is now.
    /// "time" or "speed" (units per second) set how long; "islocal" moves localPosition instead of position.
    /// </summary>
    public static void MoveTo(GameObject target, Hashtable args)
    {
        iTween tween = Launch(target, args, Kind.Move);
        Vector3 from = tween.isLocal ? target.transform.localPosition : target.transform.position;
        Vector3[] path = Get(args, "path") as Vector3[];
        if (path == null)
        {
            path = new Vector3[] { (Vector3)Get(args, "position") };
        }
        tween.points = new Vector3[path.Length + 1];
        tween.points[0] = from;
        Array.Copy(path, 0, tween.points, 1, path.Length);
        object speed = Get(args, "speed");
        if (speed != null && Get(args, "time") == null)
        {
            float length = 0f;
            for (int i = 1; i < tween.points.Length; i++)
            {
                length += Distance(tween.points[i - 1], tween.points[i]);
            }
            tween.time = length / Convert.ToSingle(speed);
        }
    }

    /// <summary>Scales localScale to "scale".</summary>
    public static void ScaleTo(GameObject target, Hashtable args)
    {
        iTween tween = Launch(target, args, Kind.Scale);
        tween.points = new Vector3[] { target.transform.localScale, (Vector3)Get(args, "scale") };
    }

    /// <summary>
    /// Shakes around the current position by up to "x", "y", "z" (or "amount"), fading out over "time",
    /// and puts the object back where it was at the end.
    /// </summary>
    public static void ShakePosition(GameObject target, Hashtable args)
    {
        iTween tween = Launch(target, args, Kind.Shake);
        tween.points = new Vector3[] { tween.isLocal ? target.transform.localPosition : target.transform.position };
        object amount = Get(args, "amount");
        tween.amount = amount != null ? (Vector3)amount
            : new Vector3(ToFloat(Get(args, "x")), ToFloat(Get(args, "y")), ToFloat(Get(args, "z")));
    }

    private static iTween Launch(GameObject target, Hashtable args, Kind kind)
    {
        iTween tween = target.AddComponent<iTween>();
        tween.kind = kind;
        object time = Get(args, "time");
        tween.time = time != null ? Convert.ToSingle(time) : 1f;
        object isLocal = Get(args, "islocal");
        tween.isLocal = isLocal != null && (bool)isLocal;
        object ease = Get(args, "easetype");
        tween.easeType = ease is EaseType ? (EaseType)ease : EaseType.linear;
        object loop = Get(args, "looptype");
        tween.loopType = loop is LoopType ? (LoopType)loop : LoopType.none;
        tween.onComplete = Get(args, "oncomplete") as string;
        tween.onCompleteTarget = (Get(args, "oncompletetarget") as GameObject) ?? target;
        tween.onCompleteParams = Get(args, "oncompleteparams");
        return tween;
    }

    /// <summary>Keys are matched without regard to case, as callers write both "easeType" and "looptype".</summary>
    private static object Get(Hashtable args, string key)
    {
        foreach (DictionaryEntry entry in args)
        {
            if (string.Equals(entry.Key as string, key, StringComparison.OrdinalIgnoreCase))
            {
                return entry.Value;
            }
        }
        return null;
    }

    private static float ToFloat(object value)
    {
        return value != null ? Convert.ToSingle(value) : 0f;
    }

    private static float Distance(Vector3 a, Vector3 b)
    {
        float x = b.x - a.x, y = b.y - a.y, z = b.z - a.z;
        return (float)Math.Sqrt(x * x + y * y + z * z);
    }

    private static Vector3 Lerp(Vector3 a, Vector3 b, float t)
    {
        return new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t);
    }

    private void Update()
    {
        elapsed += Time.deltaTime;
        float t = time > 0f ? Math.Min(1f, elapsed / time) : 1f;
        Apply(backwards ? 1f - t : t);
        if (t < 1f)
        {
            return;
        }
        if (loopType == LoopType.none)
        {
            if (kind == Kind.Shake)
            {
                SetPosition(points[0]);
            }
            Destroy(this);
            SendComplete();
            return;
        }
        elapsed = 0f;
        if (loopType == LoopType.pingPong)
        {
            backwards = !backwards;
        }
    }

    private void Apply(float t)
    {
        if (kind == Kind.Shake)
        {
            float fade = 1f - t;
            Vector3 p = points[0];
            SetPosition(new Vector3(p.x + Shake(amount.x) * fade, p.y + Shake(amount.y) * fade, p.z + Shake(amount.z) * fade));
            return;
        }
        float e = easeType == EaseType.easeInOutQuad
            ? (t < 0.5f ? 2f * t * t : 1f - 2f * (1f - t) * (1f - t))
            : t;
        Vector3 value = PointAt(e);
        if (kind == Kind.Scale)
        {
            transform.localScale = value;
        }
        else
        {
            SetPosition(value);
        }
    }

    private static float Shake(float range)
    {
        return (float)(random.NextDouble() * 2.0 - 1.0) * range;
    }

    /// <summary>The point a fraction t of the way along the polyline through points, by length.</summary>
    private Vector3 PointAt(float t)
    {
        float total = 0f;
        for (int i = 1; i < points.Length; i++)
        {
            total += Distance(points[i - 1], points[i]);
        }
        if (total <= 0f || t >= 1f)
        {
            return points[points.Length - 1];
        }
        float left = t * total;
        for (int i = 1; i < points.Length; i++)
        {
            float segment = Distance(points[i - 1], points[i]);
            if (left <= segment && segment > 0f)
            {
                return Lerp(points[i - 1], points[i], left / segment);
            }
            left -= segment;
        }
        return points[points.Length - 1];
    }

    private void SetPosition(Vector3 value)
    {
        if (isLocal)
        {
            transform.localPosition = value;
        }
        else
        {
            transform.position = value;
        }
    }

    /// <summary>
    /// Calls the "oncomplete" method on the "oncompletetarget" object (this one when not given) by SendMessage.
    /// </summary>
    private void SendComplete()
    {
        if (!string.IsNullOrEmpty(onComplete) && onCompleteTarget != null)
        {
            onCompleteTarget.SendMessage(onComplete, onCompleteParams, SendMessageOptions.DontRequireReceiver);
        }
    }
}
