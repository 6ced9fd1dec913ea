// Stand-in for the Unity engine (UnityEngine): animators, audio, the camera and the canvas. No art and no sound.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        private readonly Dictionary<string, int> _Integers = new Dictionary<string, int>();
        private float _Time;

        public void SetInteger(string name, int value) => _Integers[name] = value;

        public int GetInteger(string name) => _Integers.TryGetValue(name, out int value) ? value : 0;

        /// <summary>Every clip lasts one second: normalizedTime is the scaled seconds since the object was last shown.</summary>
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo { normalizedTime = _Time };

        private void OnEnable() => _Time = 0;

        private void Update() => _Time += Time.deltaTime;
    }

    public struct AnimatorStateInfo
    {
        public float normalizedTime { get; internal set; }
    }

    /// <summary>A blank placeholder: there are no sound files.</summary>
    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;

        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
            Debug.Log("[audio] " + gameObject.name + " plays" + (clip != null ? " " + clip.name : ""));
        }

        public void Stop()
        {
            isPlaying = false;
            Debug.Log("[audio] " + gameObject.name + " stops");
        }
    }

    /// <summary>An orthographic camera on a fixed 1280 x 720 screen.</summary>
    public class Camera : Behaviour
    {
        internal const float ScreenWidth = 1280, ScreenHeight = 720;

        public float orthographicSize = 5f;

        public static Camera main =>
            GameObject.FindGameObjectsWithTag("MainCamera").Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null);

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            float pixelsPerUnit = ScreenHeight / (orthographicSize * 2);
            Vector3 d = position - transform.position;
            return new Vector3(ScreenWidth / 2 + d.x * pixelsPerUnit, ScreenHeight / 2 + d.y * pixelsPerUnit, d.z);
        }
    }

    public class Canvas : Behaviour
    {
        public Camera worldCamera;
    }

    public static class RectTransformUtility
    {
        /// <summary>For a screen-space canvas: the screen point relative to the rectangle's position, in pixels.</summary>
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            localPoint = screenPoint - (Vector2)rect.position;
            return true;
        }
    }
}
