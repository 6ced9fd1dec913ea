/*
 * Shows the level's energy bar, one slot per energy point. Energy is read from EnergySystem when
 * the component starts and again each time UpdateUI is called. This class only switches the use
 * animation and tip on.
 */
using UnityEngine;
using com.selredor.salvation.common;

namespace com.selredor.salvation.scene.gamescene
{
    /// <summary>
    /// 关卡中的体力条
    /// </summary>
    public class EnergyUI : MonoBehaviour
    {
        [Header("1-5格体力的图片:")]
        public Transform Energy_1;
        public Transform Energy_2;
        public Transform Energy_3;
        public Transform Energy_4;
        public Transform Energy_5;

        [Header("使用体力动画:")]
        public Transform UseEnergyAnim;

        [Header("使用体力提示:")]
        public Transform UseEnergyTip;

        void Start()
        {
            UpdateUI();
        }

        /// <summary>
        /// 按当前体力显示体力格
        /// </summary>
        public void UpdateUI()
        {
            Transform[] slots = { Energy_1, Energy_2, Energy_3, Energy_4, Energy_5 };
            for (int i = 0; i < slots.Length; i++)
            {
                // Slot i is shown when i is below the energy count. E.g. 3 energy shows slots 1 to
                // 3 and hides 4 and 5; 0 hides all.
                slots[i].gameObject.SetActive(i < EnergySystem.Instance().Energy);
            }
        }

        public void ShowUseEnergyAnim()
        {
            UseEnergyAnim.gameObject.SetActive(true);
        }

        public void ShowUseEneryTip()
        {
            UseEnergyTip.gameObject.SetActive(true);
        }
    }
}
