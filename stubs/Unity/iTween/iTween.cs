// Stands in for the iTween plug-in (iTween): moves, scales and turns an object over time as a component on it, then sends its oncomplete message.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType
    {
        easeInQuad,
        easeOutExpo,
        linear,
        easeOutBounce,
        easeOutBack, easeInOutBack,
    }

    public enum LoopType
    {
        none,
        loop,
        pingPong,
    }

    enum Kind
    {
        Move,
        Scale,
        Rotate,
    }

    Kind mKind;
    Dictionary<string, object> mArgs;
    EaseType mEase = EaseType.easeOutExpo;
    LoopType mLoop = LoopType.none;
    bool mLocal;
    float mTime = 1f;
    float mDelay;
    float mElapsed;
    bool mStarted;
    bool mReverse;
    bool mDone;

    // The way from start to end: two points, or more for a path.
    Vector3[] mPoints;
    float[] mLengths;

    // Pairs of key and value, e.g. Hash("position", p, "time", 1).
    public static Hashtable Hash(params object[] args)
    {
        Hashtable table = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2) table[args[i]] = args[i + 1];
        return table;
    }

    // Keys: position, or x / y / z, or path (a Vector3[]: the object runs along it, from where it is
    // unless movetopath is false); islocal; time or speed; delay; easetype; looptype; oncomplete,
    // oncompleteparams, oncompletetarget.
    public static void MoveTo(GameObject target, Hashtable args)
    {
        Launch(target, Kind.Move, args);
    }

    // Keys: scale, or x / y / z; time; delay; easetype; looptype; oncomplete...
    public static void ScaleTo(GameObject target, Hashtable args)
    {
        Launch(target, Kind.Scale, args);
    }

    // The object is put at once at the given scale and grows (or shrinks) back to its own.
    public static void ScaleFrom(GameObject target, Hashtable args)
    {
        iTween tween = Launch(target, Kind.Scale, args);
        Vector3 own = target.transform.localScale;
        target.transform.localScale = Aim(own, tween.mArgs, "scale");
        tween.mArgs.Remove("x");
        tween.mArgs.Remove("y");
        tween.mArgs.Remove("z");
        tween.mArgs["scale"] = own;
    }

    // Keys: rotation (Euler angles), or x / y / z; islocal; time; delay; easetype; looptype;
    // oncomplete... The angles are tweened as numbers, so z -360 from 0 is one full turn.
    public static void RotateTo(GameObject target, Hashtable args)
    {
        Launch(target, Kind.Rotate, args);
    }

    static iTween Launch(GameObject target, Kind kind, Hashtable args)
    {
        // A new tween of the same kind takes over the object from the one running.
        foreach (iTween other in target.GetComponents<iTween>())
        {
            if (other.mKind == kind && !other.mDone)
            {
                other.mDone = true;
                Destroy(other);
            }
        }
        iTween tween = target.AddComponent<iTween>();
        tween.mKind = kind;
        tween.mArgs = Read(args);
        tween.Configure();
        return tween;
    }

    // The keys, whatever their case.
    static Dictionary<string, object> Read(Hashtable args)
    {
        Dictionary<string, object> read = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
        foreach (DictionaryEntry entry in args) read[entry.Key.ToString()] = entry.Value;
        return read;
    }

    static float Number(object value)
    {
        return Convert.ToSingle(value, System.Globalization.CultureInfo.InvariantCulture);
    }

    // The whole-vector key if given, else from, with x / y / z keys replacing their part.
    static Vector3 Aim(Vector3 from, Dictionary<string, object> args, string vectorKey)
    {
        object v;
        Vector3 aim = args.TryGetValue(vectorKey, out v) ? (Vector3)v : from;
        if (args.TryGetValue("x", out v)) aim.x = Number(v);
        if (args.TryGetValue("y", out v)) aim.y = Number(v);
        if (args.TryGetValue("z", out v)) aim.z = Number(v);
        return aim;
    }

    void Configure()
    {
        object v;
        if (mArgs.TryGetValue("easetype", out v)) mEase = v is EaseType ? (EaseType)v : (EaseType)Enum.Parse(typeof(EaseType), v.ToString(), true);
        if (mArgs.TryGetValue("looptype", out v)) mLoop = v is LoopType ? (LoopType)v : (LoopType)Enum.Parse(typeof(LoopType), v.ToString(), true);
        if (mArgs.TryGetValue("islocal", out v)) mLocal = (bool)v;
        if (mArgs.TryGetValue("time", out v)) mTime = Number(v);
        if (mArgs.TryGetValue("delay", out v)) mDelay = Number(v);
    }

    // Start and end (or the path) are taken when the tween starts, after its delay.
    void Begin()
    {
        mStarted = true;
        object v;
        switch (mKind)
        {
            case Kind.Move:
                Vector3 here = mLocal ? transform.localPosition : transform.position;
                if (mArgs.TryGetValue("path", out v))
                {
                    List<Vector3> path = new List<Vector3>((Vector3[])v);
                    if (!mArgs.TryGetValue("movetopath", out v) || (bool)v) path.Insert(0, here);
                    mPoints = path.ToArray();
                }
                else
                {
                    mPoints = new[] { here, Aim(here, mArgs, "position") };
                }
                break;
            case Kind.Scale:
                mPoints = new[] { transform.localScale, Aim(transform.localScale, mArgs, "scale") };
                break;
            case Kind.Rotate:
                Vector3 angles = mLocal ? transform.localEulerAngles : transform.eulerAngles;
                mPoints = new[] { angles, Aim(angles, mArgs, "rotation") };
                break;
        }
        mLengths = new float[mPoints.Length];
        for (int i = 1; i < mPoints.Length; i++) mLengths[i] = mLengths[i - 1] + Distance(mPoints[i - 1], mPoints[i]);
        if (mArgs.TryGetValue("speed", out v)) mTime = mLengths[mLengths.Length - 1] / Number(v);
    }

    static float Distance(Vector3 a, Vector3 b)
    {
        float dx = b.x - a.x, dy = b.y - a.y, dz = b.z - a.z;
        return (float)Math.Sqrt(dx * dx + dy * dy + dz * dz);
    }

    void Update()
    {
        if (mDone) return;
        if (mArgs == null)
        {
            // A copy made by Instantiate: the arguments belong to the original's tween.
            mDone = true;
            Destroy(this);
            return;
        }
        if (mDelay > 0f)
        {
            mDelay -= Time.deltaTime;
            return;
        }
        if (!mStarted) Begin();

        mElapsed += Time.deltaTime;
        float t = mTime > 0f ? Math.Min(1f, mElapsed / mTime) : 1f;
        Apply(Ease(mEase, mReverse ? 1f - t : t));
        if (t < 1f) return;

        if (mLoop == LoopType.loop)
        {
            mElapsed = 0f;
        }
        else if (mLoop == LoopType.pingPong)
        {
            mElapsed = 0f;
            mReverse = !mReverse;
        }
        else
        {
            mDone = true;
            Destroy(this);
            Complete();
        }
    }

    // The point at this share of the way (along the path by length).
    void Apply(float share)
    {
        Vector3 value = PointAt(share);
        switch (mKind)
        {
            case Kind.Move:
                if (mLocal) transform.localPosition = value;
                else transform.position = value;
                break;
            case Kind.Scale:
                transform.localScale = value;
                break;
            case Kind.Rotate:
                if (mLocal) transform.localRotation = Quaternion.Euler(value);
                else transform.rotation = Quaternion.Euler(value);
                break;
        }
    }

    Vector3 PointAt(float share)
    {
        float total = mLengths[mLengths.Length - 1];
        if (mPoints.Length == 2 || total <= 0f) return Lerp(mPoints[0], mPoints[mPoints.Length - 1], share);
        float at = share * total;
        for (int i = 1; i < mPoints.Length; i++)
        {
            if (at <= mLengths[i] || i == mPoints.Length - 1)
            {
                float span = mLengths[i] - mLengths[i - 1];
                return Lerp(mPoints[i - 1], mPoints[i], span > 0f ? (at - mLengths[i - 1]) / span : 1f);
            }
        }
        return mPoints[mPoints.Length - 1];
    }

    static Vector3 Lerp(Vector3 a, Vector3 b, float f)
    {
        return new Vector3(a.x + (b.x - a.x) * f, a.y + (b.y - a.y) * f, a.z + (b.z - a.z) * f);
    }

    // oncomplete is sent (as SendMessage sends) to oncompletetarget, else to this object: with
    // oncompleteparams to a method taking one argument, or to one taking none.
    void Complete()
    {
        object v;
        if (!mArgs.TryGetValue("oncomplete", out v) || v == null) return;
        string method = v.ToString();
        object param;
        mArgs.TryGetValue("oncompleteparams", out param);
        GameObject receiver = mArgs.TryGetValue("oncompletetarget", out v) && v is GameObject ? (GameObject)v : gameObject;
        if (receiver == null) return;
        receiver.SendMessage(method, param, SendMessageOptions.DontRequireReceiver);
    }

    // The eased share (0 to 1, some ease types overshoot) for a share t of the time.
    static float Ease(EaseType ease, float t)
    {
        switch (ease)
        {
            case EaseType.easeInQuad: return t * t;
            case EaseType.easeOutExpo: return t >= 1f ? 1f : 1f - (float)Math.Pow(2, -10 * t);
            case EaseType.easeOutBounce: return BounceOut(t);
            case EaseType.easeOutBack: return 1f - BackIn(1f - t, 1.70158f);
            case EaseType.easeInOutBack: return t < 0.5f ? BackIn(2 * t, 2.5949f) / 2f : 1f - BackIn(2 - 2 * t, 2.5949f) / 2f;
            default: return t;
        }
    }

    // Pulls back a little (by overshoot) before going.
    static float BackIn(float t, float overshoot)
    {
        return t * t * ((overshoot + 1) * t - overshoot);
    }

    // Falls onto the end and bounces three times, each lower.
    static float BounceOut(float t)
    {
        const float k = 7.5625f;
        if (t < 1f / 2.75f) return k * t * t;
        if (t < 2f / 2.75f) { t -= 1.5f / 2.75f; return k * t * t + 0.75f; }
        if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return k * t * t + 0.9375f; }
        t -= 2.625f / 2.75f;
        return k * t * t + 0.984375f;
    }
}
