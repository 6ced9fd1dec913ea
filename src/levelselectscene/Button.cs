/*
 * Handles the level-select buttons. OnClick plays the attached sound if sound is on, then acts on
 * the BtnType set in the inspector: go back to chapter selection, show the target, or show an ad
 * to unlock a level.
 */
using UnityEngine;
using com.selredor.salvation.common;
using com.selredor.utils;

namespace com.selredor.salvation.scene.levelselectscene
{
    public class Button : MonoBehaviour
    {
        public enum BTN_TYPE
        {
            /// <summary>
            /// Numbering starts at 1, so a field left at 0 matches no case, and a click only plays
            /// the sound.
            /// </summary>
            Back = 1,
            ShowTarget,
            UnlockLevel,
        }

        public BTN_TYPE BtnType;

        // Use this for initialization
        private void Start()
        {
        }

        // Update is called once per frame
        private void Update()
        {
        }

        public void OnClick()
        {
            // 播放音效
            if (GetComponent<AudioSource>() != null)
            {
                // The save entry is unboxed to bool, so it must exist and hold a bool, or the cast
                // throws.
                if ((bool)GlobalManager.Instance().SaveData["sound"])
                {
                    GetComponent<AudioSource>().Play();
                }
            }
            switch (BtnType)
            {
                case BTN_TYPE.Back:
                    Back();
                    break;
                case BTN_TYPE.ShowTarget:
                    ShowTarget();
                    break;
                case BTN_TYPE.UnlockLevel:
                    ShowAD();
                    break;
            }

        }

        private void Back()
        {
            // Clears the chosen chapter before setting the target scene and starting the fade.
            GlobalManager.Instance().CurrentChapterID = null;
            Manager.Instance().TargetScene = "Chapter Select";
            Manager.Instance().FadeOut();
        }

        private void ShowTarget()
        {
            Manager.Instance().ShowTarget();
        }

        private void ShowAD()
        {

            //优先展示视频广告，视频广告未加载则尝试加载插屏
            if (ADUtil.Instance().IsAdReady(ADUtil.AD_TYPE.Video))
            {
                ADUtil.Instance().ShowVideoAD(ADUtil.AD_STYLE.UnlockLevel);
            }
            else if (ADUtil.Instance().IsAdReady(ADUtil.AD_TYPE.FullScreen))
            {
                ADUtil.Instance().ShowFullScreenAD(ADUtil.AD_STYLE.UnlockLevel);
            }

        }
    }
}
