/*
 * Starts a chosen level. A click plays the optional sound and ignores a repeat click on the
 * current level. It then records LevelID and fades out toward SceneName, or toward chapter
 * selection when energy is empty.
 */
using UnityEngine;
using com.selredor.salvation.common;

namespace com.selredor.salvation.scene.levelselectscene
{
    public class LevelBtn : MonoBehaviour
    {

        /// <summary>
        /// Not serialized, so both fields hold values only once they are assigned at runtime.
        /// </summary>
        [System.NonSerialized]
        public string LevelID;
        [System.NonSerialized]
        public string SceneName;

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
                if ((bool)GlobalManager.Instance().SaveData["sound"])
                {
                    GetComponent<AudioSource>().Play();
                }
            }
            if(GlobalManager.Instance().CurrentLevelID == LevelID)
            {
                return;
            }
            GlobalManager.Instance().CurrentLevelID = LevelID;
            // The level ID is still recorded when energy is empty. Only the destination changes.
            if (EnergySystem.Instance().IsEnergyEmpty())
            {
                Manager.Instance().TargetScene = "Chapter Select";
            }
            else
            {
                Manager.Instance().TargetScene = SceneName;
            }
            Manager.Instance().FadeOut();


        }
    }
}
