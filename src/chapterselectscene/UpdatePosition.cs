/*
 * Places this UI element over a scene object once, in Start, by projecting the Target's world
 * position through the main camera to screen space and then into the canvas's local space. Passing
 * canvas.worldCamera makes the conversion fit both overlay and camera canvases.
 */
using com.selredor.utils;
using UnityEngine;
using UnityEngine.UI;
using LitJson;
using com.selredor.salvation.common;

namespace com.selredor.salvation.scene.chapterselectscene
{
    public class UpdatePosition:MonoBehaviour
    {
        public Canvas canvas;

        public Transform Target;

        // Use this for initialization
        void Start()
        {
            GetComponent<RectTransform>().anchoredPosition = TransformWorldToUIPosition(Target.position);
        }

        // Update is called once per frame
        void Update()
        {

        }

        /// <summary>
        /// The Vector2 parameter drops the world z, which becomes 0 again for WorldToScreenPoint.
        /// </summary>
        private Vector2 TransformWorldToUIPosition(Vector2 worldPosition)
        {
            Vector2 uiposition = Camera.main.WorldToScreenPoint(worldPosition);
            Vector2 localPoint;
            RectTransformUtility.ScreenPointToLocalPointInRectangle(canvas.transform as RectTransform, uiposition, canvas.worldCamera, out localPoint);
            return localPoint;
        }
    }
}
