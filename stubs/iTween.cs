// Replaces the iTween tweening plug-in, written from the scripts' calls: a component on the target
// that moves it, or swings its scale, over the stand-in's frames with easing formulas of its own.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType
    {
        linear,
        easeOutCubic,
        easeInOutSine
    }

    private static readonly System.Random _random = new System.Random();

    private float _time;
    private float _elapsed;
    private EaseType _easeType;
    private string _onComplete;
    private Vector3[] _path; // MoveTo: where the target stood, then each point to reach
    private Vector3 _amount; // PunchScale and ShakeScale: the widest swing of the scale
    private bool _shake;
    private Vector3 _swing = Vector3.zero; // what the swing adds to the scale now

    public static Hashtable Hash(params object[] args)
    {
        Hashtable hash = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            hash[args[i]] = args[i + 1];
        }
        return hash;
    }

    // "position", or "path" (a Transform[] visited point after point)
    public static void MoveTo(GameObject target, Hashtable args)
    {
        iTween tween = Launch(target, args);
        if (args["path"] is Transform[] path)
        {
            tween._path = new Vector3[path.Length + 1];
            for (int i = 0; i < path.Length; i++)
            {
                tween._path[i + 1] = path[i].position;
            }
        }
        else
        {
            tween._path = new Vector3[] { Vector3.zero, (Vector3)args["position"] };
        }
        tween._path[0] = target.transform.position;
    }

    // The scale springs out by "amount" and back to where it began
    public static void PunchScale(GameObject target, Hashtable args)
    {
        Launch(target, args)._amount = (Vector3)args["amount"];
    }

    // The scale trembles by up to "amount", less and less, and comes back to where it began
    public static void ShakeScale(GameObject target, Hashtable args)
    {
        iTween tween = Launch(target, args);
        tween._amount = (Vector3)args["amount"];
        tween._shake = true;
    }

    private static iTween Launch(GameObject target, Hashtable args)
    {
        iTween tween = target.AddComponent<iTween>();
        tween._time = Convert.ToSingle(args["time"]);
        tween._easeType = args["easetype"] is EaseType easeType ? easeType : EaseType.linear;
        tween._onComplete = args["oncomplete"] as string;
        return tween;
    }

    private void Update()
    {
        _elapsed += Time.deltaTime;
        float done = Math.Min(1f, _elapsed / _time);
        if (_path != null)
        {
            float along = Ease(done) * (_path.Length - 1);
            int segment = Math.Min((int)along, _path.Length - 2);
            transform.position = Vector3.Lerp(_path[segment], _path[segment + 1], along - segment);
        }
        else
        {
            float strength = _shake ? (float)(_random.NextDouble() * 2.0 - 1.0) : (float)Math.Sin(done * Math.PI * 4.0);
            Vector3 swing = done < 1f ? _amount * (strength * (1f - done)) : Vector3.zero;
            transform.localScale = transform.localScale - _swing + swing;
            _swing = swing;
        }

        if (done >= 1f)
        {
            Destroy(this);
            if (_onComplete != null)
            {
                gameObject.SendMessage(_onComplete);
            }
        }
    }

    private float Ease(float t)
    {
        switch (_easeType)
        {
            case EaseType.easeOutCubic:
                return 1f - (1f - t) * (1f - t) * (1f - t);
            case EaseType.easeInOutSine:
                return (float)(1.0 - Math.Cos(t * Math.PI)) / 2f;
            default:
                return t;
        }
    }
}
