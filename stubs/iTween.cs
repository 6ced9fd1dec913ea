// Stand-in for the iTween plug-in: camera fades and MoveTo, run on scaled time, then "oncomplete" sent by name.
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Unlike iTween, this stub ignores "easetype" and always moves in a straight line. Its camera
/// fades only wait out "delay" and "time" on an empty object, with nothing drawn. After that it
/// sends "oncomplete".
/// </summary>
public class iTween : MonoBehaviour
{
    public enum EaseType
    {
        easeInQuad,
        linear,
    }

    private static GameObject _CameraFade;

    private Hashtable _Args;
    private bool _IsMove;
    private bool _Begun;
    private Vector3 _From;
    private float _Elapsed;

    /// <summary>Makes the screen overlay that the camera fades run on, once per scene.</summary>
    public static void CameraFadeAdd()
    {
        if (_CameraFade == null) _CameraFade = new GameObject("iTween Camera Fade");
    }

    public static void CameraFadeFrom(Hashtable args) => Launch(_CameraFade, args, false);

    public static void CameraFadeTo(Hashtable args) => Launch(_CameraFade, args, false);

    public static void MoveTo(GameObject target, Hashtable args) => Launch(target, args, true);

    private static void Launch(GameObject target, Hashtable args, bool isMove)
    {
        var tween = target.AddComponent<iTween>();
        tween._Args = args;
        tween._IsMove = isMove;
    }

    private float Arg(string key) => _Args.ContainsKey(key) ? Convert.ToSingle(_Args[key]) : 0f;

    private void Update()
    {
        _Elapsed += Time.deltaTime;
        float delay = Arg("delay"), time = Arg("time");
        if (_Elapsed < delay) return;
        if (!_Begun)
        {
            _Begun = true;
            _From = transform.position;
        }
        float t = time > 0 ? Math.Min(1f, (_Elapsed - delay) / time) : 1f;
        if (_IsMove) transform.position = Vector3.Lerp(_From, (Vector3)_Args["position"], t);
        if (t < 1f) return;
        Destroy(this);
        if (_Args["oncomplete"] is string message)
        {
            (_Args["oncompletetarget"] as GameObject ?? gameObject).SendMessage(message);
        }
    }
}
