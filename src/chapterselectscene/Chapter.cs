using UnityEngine;
using com.selredor.salvation.common;
using com.selredor.utils;

namespace com.selredor.salvation.scene.chapterselectscene {
    public class Chapter : MonoBehaviour {

        public string ChaperID;

        /// <summary>
        /// 章节按钮图片正常状态
        /// </summary>
        public Transform ButtonImageNormal;

        /// <summary>
        /// 章节按钮图片按下状态
        /// </summary>
        public Transform ButtonImagePress;

        /// <summary>
        /// 图片上锁图片
        /// </summary>
        public Transform Lock;

        // Use this for initialization
        void Start () {
            //显示可以点击的章节并隐藏对应的上锁图片
            for (int i = 0; i < GlobalManager.Instance().SaveData["unlock"].Count; i++) {
                // A chapter is unlocked when its ID appears as a name in the unlock list;
                // otherwise the lock and button images stay as set in the scene.
                if (GlobalManager.Instance().SaveData["unlock"][i]["name"].Equals(ChaperID)) {
                    Lock.gameObject.SetActive(false);
                    ButtonImageNormal.gameObject.SetActive(true);
                    break;
                }
            }
        }
	
        // Update is called once per frame
        void Update () {

        }
    }

}
