using UnityEngine;
using com.selredor.salvation.common;

namespace com.selredor.salvation.scene.levelselectscene
{
    public class Button : MonoBehaviour
    {
        /// <summary>
        /// Numbering starts at 1, so a field left at default 0 matches no case and the click does
        /// nothing.
        /// </summary>
        public enum BTN_TYPE
        {
            Back = 1,
            ShowTarget,
            UnlockLevel,
        }

        public Button.BTN_TYPE BtnType;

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
            if (this.GetComponent<AudioSource>() != null)
            {
                // This cast throws if the save data has no sound entry or it is not a bool.
                if ((bool)GlobalManager.Instance().SaveData["sound"])
                {
                    this.GetComponent<AudioSource>().Play();
                }
            }
            switch (this.BtnType)
            {
                case Button.BTN_TYPE.Back:
                    this.Back();
                    break;
                case Button.BTN_TYPE.ShowTarget:
                    this.ShowTarget();
                    break;
                case Button.BTN_TYPE.UnlockLevel:
                    this.ShowAD();
                    break;
            }

        }

        private void Back()
        {
            // The chapter choice is cleared before going back so the chapter screen does not start
            // with a stale one.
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
            if (com.selredor.utils.ADUtil.Instance().IsAdReady(com.selredor.utils.ADUtil.AD_TYPE.Video))
            {
                com.selredor.utils.ADUtil.Instance().ShowVideoAD(com.selredor.utils.ADUtil.AD_STYLE.UnlockLevel);
            }
            else if (com.selredor.utils.ADUtil.Instance().IsAdReady(com.selredor.utils.ADUtil.AD_TYPE.FullScreen))
            {
                com.selredor.utils.ADUtil.Instance().ShowFullScreenAD(com.selredor.utils.ADUtil.AD_STYLE.UnlockLevel);
            }

        }
    }
}
