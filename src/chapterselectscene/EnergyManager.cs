/*
 * Drives the stamina panel of the chapter select screen from the state held by the EnergySystem
 * singleton. The panel has up to five energy bars, a countdown to the next refill, an ad button
 * and a sleeping or awake mascot. Start seeds the countdown and draws the bars once. While energy
 * is not full, Update ticks about once per second: it either counts down locally or recomputes the
 * count from EnergySystem.NextReplenishTime, and asks EnergySystem for one more point when the
 * count reaches zero. OnApplicationFocus re-initialises EnergySystem from the power and
 * replenishTime values in GlobalManager's save data.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using com.selredor.utils;
using com.selredor.salvation.common;

namespace com.selredor.salvation.scene.chapterselectscene{
    /// <summary>
    /// 体力管理类
    /// </summary>
    public class EnergyManager : MonoBehaviour {

        /// <summary>
        /// 1-5格体力的图片
        /// </summary>
        [Header("1-5格体力的图片:")]
        public Transform Energy_1;
        /// <summary>
        /// Energy_2 to Energy_5 share the header above; UpdateUI switches on the first N of these
        /// five for an energy of N.
        /// </summary>
        public Transform Energy_2;
        public Transform Energy_3;
        public Transform Energy_4;
        public Transform Energy_5;

        /// <summary>
        /// 水珠人清醒状态
        /// </summary>
        [Header("水珠人清醒状态:")]
        public Transform WakeUpState;

        /// <summary>
        /// 水珠人睡着状态
        /// </summary>
        [Header("水珠人睡着状态:")]
        public Transform SleepState;

        /// <summary>
        /// 倒计时时间
        /// </summary>
        [Header("倒计时:")]
        public Transform CountDown;

        /// <summary>
        /// 看广告补充体力图片
        /// </summary>
        [Header("播放广告按钮图片:")]
        public Transform PlayADSprite;

        /// <summary>
        /// 看广告补充体力按钮
        /// </summary>
        [Header("播放广告按钮:")]
        public Transform PlayADBtn;

        /// <summary>
        /// 倒计时的时间
        /// </summary>
        private int _CountDownTime;

        /// <summary>
        /// 更新倒计时的间隔
        /// </summary>
        private float _ExcuteCountDownInterval = 1.0f;

        // Use this for initialization
        void Start () {
            // The countdown starts at one full interval; it is kept in whole seconds.
            _CountDownTime = EnergySystem.Instance().ReplenishInterval;
            // Draws the bars once so the panel is correct before the first frame runs.
            UpdateUI(EnergySystem.Instance().Energy);
        }

        // Update is called once per frame
        void Update () {
            //当体力不满时
            if(!EnergySystem.Instance().IsEnergyFull()) {

                // Redrawn every frame while energy is not full, so a change to Energy made
                // elsewhere, such as Manager.RestoreEnergy after an ad, shows without waiting for
                // the one-second tick.
                UpdateUI(EnergySystem.Instance().Energy);

                //水晶人体力：重新开始计时
                if(_ExcuteCountDownInterval >= 0) {
                    // _ExcuteCountDownInterval is a one-second timer: it drains by frame time, and
                    // only when it drops below zero does the else branch refresh the countdown,
                    // after which it is reset to 1.0.
                    _ExcuteCountDownInterval -= Time.deltaTime;
                }else {
                    // A NextReplenishTime of 0 makes the local count drop by one per tick. Any
                    // other value is treated as the time the next point is due, and the countdown
                    // becomes that time minus the current time from TimeUtil, truncated to int.
                    // For example, due at 1000 with now at 940.5 gives 59.
                    if (EnergySystem.Instance().NextReplenishTime == 0) {

                        //倒计时减少
                        _CountDownTime--;
                    } else {

                        //水晶人体力：根据下次补充的时间更新倒计时
                        _CountDownTime = (int)(EnergySystem.Instance().NextReplenishTime - TimeUtil.GetTimeSpanForSecond(DateTime.Now));
                    }

                    //水晶人体力：更新UI
                    UpdateCountDownTime();

                    //水晶人体力：重置时间
                    _ExcuteCountDownInterval = 1.0f;
                }

                //当时间倒数完后
                if(_CountDownTime <= 0) {
                    //水晶人体力：增加体力
                    EnergySystem.Instance().ReplenishEnergy(TimeUtil.GetTimeSpanForSecond(DateTime.Now) + EnergySystem.Instance().ReplenishInterval, 1);

                    //水晶人体力：重置倒计时
                    _CountDownTime = EnergySystem.Instance().ReplenishInterval;

                    //水晶人体力：更新UI
                    UpdateUI(EnergySystem.Instance().Energy);
                }

            }else {
                // Once energy is full, UpdateUI is called only while the countdown is still
                // visible. That call hides the countdown, so the full-state redraw runs once after
                // filling up rather than every frame.
                if(CountDown.gameObject.activeSelf) {
                    //水晶人体力：更新UI
                    UpdateUI(EnergySystem.Instance().Energy);
                }
            }
        }

        /// <summary>
        /// 焦点状态切换
        /// </summary>
        /// <param name="focus"></param>
        void OnApplicationFocus(bool focus) {
            // Acts only on gaining focus and after GlobalManager reports that initialisation has
            // finished, because it reads SaveData. Power and replenishTime are parsed from their
            // string form, so a non-numeric value makes int.Parse or double.Parse throw.
            if (focus && GlobalManager.Instance().IsInitFinished()) {

                //获得当前体力
                var power = int.Parse(GlobalManager.Instance().SaveData["power"].ToString());

                //获取体力补充结束时间
                var nextReplenishTime = double.Parse(GlobalManager.Instance().SaveData["replenishTime"].ToString());

                //计算补充结束时间
                EnergySystem.Instance().Init(power, nextReplenishTime);
            }
        }

        /// <summary>
        /// 更新倒计时的时间
        /// </summary>
        private void UpdateCountDownTime() {

            //时
            var hour = _CountDownTime / 3600;

            //分
            var minute = (_CountDownTime % 3600) / 60;

            //秒
            var second = (_CountDownTime % 3600) % 60;

            // Parts are printed without zero padding. For example, 3725 seconds gives 3725/3600 =
            // 1 hour, 125/60 = 2 minutes and 125%60 = 5 seconds, shown as "1:2:5". The Text is
            // looked up on each call through CountDown's child named Time.
            CountDown.Find("Time").GetComponent<Text>().text = hour + ":" + minute + ":" + second;

        }

        /// <summary>
        /// 更新体力条的UI
        /// </summary>
        /// <param name="energy">体力</param>
        private void UpdateUI(int energy) {
            // Only energies 0 to 5 are drawn; any other value falls to default and leaves the bars
            // as they were, while the panels below are still switched.
            switch(energy) {
                case 0:
                    Energy_1.gameObject.SetActive(false);
                    Energy_2.gameObject.SetActive(false);
                    Energy_3.gameObject.SetActive(false);
                    Energy_4.gameObject.SetActive(false);
                    Energy_5.gameObject.SetActive(false);
                    break;
                case 1:
                    Energy_1.gameObject.SetActive(true);
                    Energy_2.gameObject.SetActive(false);
                    Energy_3.gameObject.SetActive(false);
                    Energy_4.gameObject.SetActive(false);
                    Energy_5.gameObject.SetActive(false);
                    break;
                case 2:
                    Energy_1.gameObject.SetActive(true);
                    Energy_2.gameObject.SetActive(true);
                    Energy_3.gameObject.SetActive(false);
                    Energy_4.gameObject.SetActive(false);
                    Energy_5.gameObject.SetActive(false);
                    break;
                case 3:
                    Energy_1.gameObject.SetActive(true);
                    Energy_2.gameObject.SetActive(true);
                    Energy_3.gameObject.SetActive(true);
                    Energy_4.gameObject.SetActive(false);
                    Energy_5.gameObject.SetActive(false);
                    break;
                case 4:
                    Energy_1.gameObject.SetActive(true);
                    Energy_2.gameObject.SetActive(true);
                    Energy_3.gameObject.SetActive(true);
                    Energy_4.gameObject.SetActive(true);
                    Energy_5.gameObject.SetActive(false);
                    break;
                case 5:
                    Energy_1.gameObject.SetActive(true);
                    Energy_2.gameObject.SetActive(true);
                    Energy_3.gameObject.SetActive(true);
                    Energy_4.gameObject.SetActive(true);
                    Energy_5.gameObject.SetActive(true);
                    break;
                default:
                    break;
            }

            // The full and not-full panels follow EnergySystem.IsEnergyFull rather than the energy
            // argument, so they always reflect the system's current state.
            if(EnergySystem.Instance().IsEnergyFull()) {
                CountDown.gameObject.SetActive(false);      //隐藏倒计时
                PlayADSprite.gameObject.SetActive(false);   //隐藏播放广告文字的背景
                PlayADBtn.gameObject.SetActive(false);      //隐藏播放广告按钮
                SleepState.gameObject.SetActive(false);     //隐藏水珠人睡着状态
                WakeUpState.gameObject.SetActive(true);     //显示水珠人醒着状态
            }else {
                CountDown.gameObject.SetActive(true);      //显示倒计时
                PlayADSprite.gameObject.SetActive(true);   //显示播放广告文字的背景
                PlayADBtn.gameObject.SetActive(true);      //显示播放广告按钮
                SleepState.gameObject.SetActive(true);     //显示水珠人睡着状态
                WakeUpState.gameObject.SetActive(false);     //隐藏水珠人醒着状态
            }


        }

    }

}
