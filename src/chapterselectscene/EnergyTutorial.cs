/*
 * Shows a three-step energy tutorial overlay that advances one step per click and hides itself
 * after the third. Start hides it at once when the saved isShowTutorial flag is already true.
 * Finishing the last step sets that flag and saves it, so the tutorial appears only until it has
 * been completed once.
 */
using com.selredor.salvation.common;
using com.selredor.utils;
using LitJson;
using UnityEngine;
using UnityEngine.UI;

namespace com.selredor.salvation.scene.chapterselectscene
{
    public class EnergyTutorial : MonoBehaviour
    {
        [Header("第一步:")]
        public Transform Step_1;

        [Header("第二步:")]
        public Transform Step_2;

        [Header("第三步:")]
        public Transform Step_3;

        /// <summary>
        /// Starts at 1, so Step_1 is expected to be visible at first; each click hides the current
        /// step and shows the next one.
        /// </summary>
        private int _CurrentStep = 1;

        // Use this for initialization
        void Start()
        {
            //已看过教学则不再显示
            if ((bool)GlobalManager.Instance().SaveData["isShowTutorial"]) gameObject.SetActive(false);
        }

        // Update is called once per frame
        void Update()
        {

        }

        public void OnClick()
        {
            if (_CurrentStep == 1)
            {
                Step_1.gameObject.SetActive(false);
                Step_2.gameObject.SetActive(true);
                _CurrentStep = 2;
            }
            else if (_CurrentStep == 2)
            {
                Step_2.gameObject.SetActive(false);
                Step_3.gameObject.SetActive(true);
                _CurrentStep = 3;
            }
            else
            {
                gameObject.SetActive(false);
                GlobalManager.Instance().SaveData["isShowTutorial"] = true;
                SaveFileUtil.Instance().Save(GlobalManager.Instance().SaveData);
            }
        }


    }
}
