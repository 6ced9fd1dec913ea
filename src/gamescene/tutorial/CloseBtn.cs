/*
 * Hides the tutorial panel this button sits under and gives movement control back to the player
 * character.
 */
using System;
using UnityEngine;

namespace com.selredor.salvation.scene.gamescene.tutorial
{
    /// <summary>
    /// 新手教学关闭按钮
    /// </summary>
    public class CloseBtn : MonoBehaviour
    {
        [NonSerialized]
        public string CurrentTutorialID;

        /// <summary>
        /// 关闭教学，水珠人恢复控制（污水上涨由Manager.ReLive恢复）
        /// </summary>
        public void OnClick()
        {
            transform.parent.gameObject.SetActive(false);
            // With IsNotControll cleared, WaterdropMan's FixedUpdate turns input into states
            // again.
            Manager.Instance().WaterMan.GetComponent<WaterdropMan>().IsNotControll = false;
        }
    }
}
