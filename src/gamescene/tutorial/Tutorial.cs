/*
 * Fades the screen in from half-dark when a tutorial panel appears.
 */
using System;
using System.Collections;
using UnityEngine;

namespace com.selredor.salvation.scene.gamescene.tutorial
{
    /// <summary>
    /// 新手教学面板
    /// </summary>
    public class Tutorial : MonoBehaviour
    {
        [NonSerialized]
        public string TutorialID;

        /// <summary>
        /// 渐入效果
        /// </summary>
        public void FadeIn()
        {
            // CameraFadeAdd sets up the overlay that CameraFadeFrom then animates from 0.5 opacity
            // to clear over 0.5 seconds.
            iTween.CameraFadeAdd();
            Hashtable param = new Hashtable();
            param.Add("amount", 0.5f);
            param.Add("time", 0.5f);
            param.Add("easeType", iTween.EaseType.easeInQuad);
            iTween.CameraFadeFrom(param);
        }
    }
}
