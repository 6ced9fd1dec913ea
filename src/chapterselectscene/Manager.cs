/*
 * Coordinates the chapter select scene. It registers itself as a static instance, starts the UI
 * music and a camera fade-in, and installs the ADUtil callbacks. Those callbacks mute music while
 * an ad plays, count daily energy ads in save data and grant one energy point when an energy ad
 * ends. Update polls ad availability every five seconds to swap the ad buttons, and closes the
 * no-energy dialog on touch. RestoreEnergy is the shared path that hides that dialog and grants
 * energy under the IsBeginRestoreEnergy flag; FadeOut ends in GoToNextScene, which picks the next
 * scene from the current chapter's save entry.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using com.selredor.utils;
using com.selredor.salvation.common;
using System.Collections.Generic;
using System;
using LitJson;

namespace com.selredor.salvation.scene.chapterselectscene {

    public class Manager : MonoBehaviour {

        /// <summary>
        /// 管理器实例
        /// </summary>
        private static Manager _Instance;

        [Header("广告可播放按钮:")]
        public Transform ADPlayAvailable;

        [Header("广告不可播放按钮:")]
        public Transform ADPlayDisavailable;

        [Header("关于对话框:")]
        public Transform SettingDialog;

        [Header("GameCenter按钮:")]
        public Transform GameCenterBtn;

        [Header("没体力提示框:")]
        public Transform NoPowerDialog;

        /// <summary>
        /// 是否开始补充体力
        /// </summary>
        [NonSerialized]
        public bool IsBeginRestoreEnergy;

        /// <summary>
        /// 没体力提示对话框是否显示
        /// </summary>
        [NonSerialized]
        public bool NoPowerDialogIsShow;

        /// <summary>
        /// 增加体力动画效果
        /// </summary>
        [Header("增加体力动画效果：")]
        public List<Transform> AddEnergyEffect;

        /// <summary>
        /// 检测广告播放按钮循环计时器
        /// </summary>
        private float _CheckAD;

        /// <summary>
        /// 获得管理器实例
        /// </summary>
        /// <returns></returns>
        public static Manager Instance() {
            return _Instance;
        }

        void Awake() {
            // Set in Awake so other components can reach this manager through Instance() from
            // their own Start; the last Manager to wake replaces any earlier one.
            _Instance = this;
         }

        // Use this for initialization
        void Start () {

            //播放背景音乐
            MusicPlayer.Instance.Play(MusicPlayer.MUSIC.UIMusic);

            //播放过渡效果
            FadeIn();

            //广告开始播放回调
            ADUtil.AdStartShowCallback = delegate () {

                //音量设置为0
                Debug.Log("广告开始播放");
                MusicPlayer.Instance.ChangeVolume(0);

                // Only ads other than FunnyGame use the daily energy-ad allowance. If the saved
                // date is today, addEnergyCount drops by one, so 3 becomes 2. Otherwise the date
                // is rewritten to today and the count starts at 10 - 1 = 9, counting this ad as
                // the first of the new day. Each branch saves at once.
                if(ADUtil.Instance().AdStyle != ADUtil.AD_STYLE.FunnyGame) {

                    //更新播放次数
                    Debug.Log("更新广告播放次数");
                    var currentDateString = GlobalManager.Instance().SaveData["date"].ToString();
                    var systemDateString = DateTime.Now.ToString("yyyy-MM-dd");
                    if (currentDateString.Equals(systemDateString)) {
                        GlobalManager.Instance().SaveData["addEnergyCount"] = int.Parse(GlobalManager.Instance().SaveData["addEnergyCount"].ToString()) - 1;
                        SaveFileUtil.Instance().Save(GlobalManager.Instance().SaveData);
                    }else {
                        GlobalManager.Instance().SaveData["date"] = systemDateString;
                        GlobalManager.Instance().SaveData["addEnergyCount"] = 10 - 1;
                        SaveFileUtil.Instance().Save(GlobalManager.Instance().SaveData);
                    }

                }

            };

            //广告播放成功回调
            ADUtil.AdShowSuccessCallback = delegate (ADUtil.AD_STYLE style) {

                //只有是补充体力时
                if(style == ADUtil.AD_STYLE.AddEnergy) {
                    Debug.Log("广告关闭");

                    //音量置为0.5
                    Debug.Log("设置音量");
                    MusicPlayer.Instance.ChangeVolume(0.5f);

                    //补充体力
                    Debug.Log("补充体力");
                    // The flag is set just before the call because RestoreEnergy grants energy
                    // only while it is true.
                    IsBeginRestoreEnergy = true;
                    RestoreEnergy();

                } else if(style == ADUtil.AD_STYLE.FunnyGame) {
                    Debug.Log("广告关闭");
                    //音量置为0.5
                    Debug.Log("设置音量");
                    MusicPlayer.Instance.ChangeVolume(0.5f);
                }

            };

            //广告播放失败回调
            ADUtil.AdShowFailCallback = delegate (ADUtil.AD_STYLE style, string error) {

                //只有是补充体力时
                if (style == ADUtil.AD_STYLE.AddEnergy) {
                    Debug.Log("广告关闭");

                    //音量置为0.5
                    Debug.Log("设置音量");
                    MusicPlayer.Instance.ChangeVolume(0.5f);

                    //补充体力
                    Debug.Log("补充体力");
                    // A failed energy ad goes through the same grant as a successful one, so the
                    // player still receives the point.
                    IsBeginRestoreEnergy = true;
                    RestoreEnergy();

                }else if (style == ADUtil.AD_STYLE.FunnyGame) {
                    Debug.Log("广告关闭");
                    //音量置为0.5
                    Debug.Log("设置音量");
                    MusicPlayer.Instance.ChangeVolume(0.5f);
                }

            };

            //禁用GameCenter功能
            GameCenterBtn.gameObject.SetActive(false);

               
        }
	
        // Update is called once per frame
        void Update () {

            //刷新广告按钮
            _CheckAD -= Time.deltaTime;
            // _CheckAD starts at 0, so the first frame checks at once; after that the check
            // repeats every five seconds rather than every frame.
            if (_CheckAD <= 0) {
                _CheckAD = 5.0f;
                // Either a ready video ad or a ready full-screen ad is enough to show the playable
                // button.
                if (ADUtil.Instance().IsAdReady(ADUtil.AD_TYPE.Video) || ADUtil.Instance().IsAdReady(ADUtil.AD_TYPE.FullScreen)) {
                    ADPlayAvailable.gameObject.SetActive(true);
                    ADPlayDisavailable.gameObject.SetActive(false);
                } else {
                    ADPlayAvailable.gameObject.SetActive(false);
                    ADPlayDisavailable.gameObject.SetActive(true);
                }
            }

            //当前没有对话框显示
            if(Input.touchCount == 0 && !NoPowerDialog.Find("Message1").gameObject.activeSelf) {
                // The flag is raised on any frame with no touch while Message1 is hidden.
                NoPowerDialogIsShow = true;
            }

            //检测是否背景提示框信息框
            if(Input.touchCount > 0 && NoPowerDialogIsShow) {
                // With the flag raised, the next touch hides the dialog and all five messages,
                // then clears the flag so this block does not repeat until it is raised again.
                Debug.Log("隐藏提示框");
                NoPowerDialog.gameObject.SetActive(false);
                NoPowerDialog.Find("Message1").gameObject.SetActive(false);
                NoPowerDialog.Find("Message2").gameObject.SetActive(false);
                NoPowerDialog.Find("Message3").gameObject.SetActive(false);
                NoPowerDialog.Find("Message4").gameObject.SetActive(false);
                NoPowerDialog.Find("Message5").gameObject.SetActive(false);

                NoPowerDialogIsShow = false;
            }
            
        }

        /// <summary>
        /// 减少补充体力的时间
        /// </summary>
        public void UpdateCountDown() {
            Debug.Log("减少补充体力的时间");
            // Public entry point that only delegates to EnergySystem.CutDownReplenishTime.
            EnergySystem.Instance().CutDownReplenishTime();
        }

        /// <summary>
        /// 恢复体力
        /// </summary>
        public void RestoreEnergy() {

            //如果提示没体力的对话框存在，则隐藏对话框
            if (NoPowerDialog != null && NoPowerDialog.gameObject.activeSelf) {

                //必须先隐藏里面的显示信息
                Debug.Log("隐藏对话框信息");
                NoPowerDialog.Find("Message1").gameObject.SetActive(false);
                NoPowerDialog.Find("Message2").gameObject.SetActive(false);
                NoPowerDialog.Find("Message3").gameObject.SetActive(false);
                NoPowerDialog.Find("Message4").gameObject.SetActive(false);
                NoPowerDialog.Find("Message5").gameObject.SetActive(false);

                //再来隐藏对话框
                Debug.Log("隐藏对话框");
                NoPowerDialog.gameObject.SetActive(false);

                //重置NoPowerDialogIsShow变量为假
                Debug.Log("设置NoPowerDialogIsShow为假");
                // Clearing the flag here keeps Update's touch handler from closing the dialog
                // again.
                NoPowerDialogIsShow = false;
            }

            // Without the flag, this call only hides the dialog. The ad callbacks set the flag
            // right before calling, and it is cleared after the grant, so a repeated call cannot
            // add a second point.
            if(IsBeginRestoreEnergy) {
                Debug.Log("开始补充体力");

                Debug.Log("补充体力前的体力是：" + EnergySystem.Instance().Energy);

                //修正体力计时器时间
                EnergySystem.Instance().ReplenishEnergy(TimeUtil.GetTimeSpanForSecond(DateTime.Now) + EnergySystem.Instance().ReplenishInterval, 1);

                //补充体力成功，播放动画与音效
                AddEnergyEffect[EnergySystem.Instance().Energy - 1].gameObject.SetActive(true);
                // The effect is chosen by the energy after the grant, so with 3 energy element 2
                // plays. AddEnergyEffect therefore needs one entry for each level from 1 up. The
                // sound comes from the AudioSource on that effect's parent and plays only when the
                // saved sound setting is true.
                if ((bool)GlobalManager.Instance().SaveData["sound"]) {
                    AddEnergyEffect[EnergySystem.Instance().Energy - 1].parent.GetComponent<AudioSource>().Play();
                }

                //重置标志位
                IsBeginRestoreEnergy = false;
                Debug.Log("补充体力成功，补充体力后的体力值是：" + EnergySystem.Instance().Energy);

            }else {
                Debug.Log("已经补充体力了");
            }
        }

        /// <summary>
        /// 渐入效果
        /// </summary>
        private void FadeIn() {
            // CameraFadeAdd creates iTween's full-screen fade overlay, which CameraFadeFrom then
            // animates from amount 0.5 over one second with ease-in.
            iTween.CameraFadeAdd();

            Hashtable param = new Hashtable();
            param.Add("amount", 0.5f);
            param.Add("time", 1f);
            param.Add("easeType", iTween.EaseType.easeInQuad);
            iTween.CameraFadeFrom(param);
        }

        /// <summary>
        /// 渐出效果
        /// </summary>
        public void FadeOut() {

            iTween.CameraFadeAdd();

            Hashtable param = new Hashtable();
            param.Add("amount", 0.5f);
            // When the 0.8 second fade ends, iTween calls GoToNextScene by name on this game
            // object, so renaming that private method breaks the scene change.
            param.Add("oncomplete", "GoToNextScene");
            param.Add("oncompletetarget", this.gameObject);
            param.Add("time", 0.8f);
            param.Add("easeType", iTween.EaseType.easeInQuad);
            iTween.CameraFadeTo(param);
        }

        /// <summary>
        /// 跳转到下个场景
        /// </summary>
        private void GoToNextScene() {
            // Searches the unlocked chapters in save data for the entry whose name equals
            // CurrentChapterID.
            var chapters = GlobalManager.Instance().SaveData["unlock"];

            foreach(JsonData c in chapters) {
                if(c["name"].Equals(GlobalManager.Instance().CurrentChapterID)) {

                    //判断该章节是否已播放过片头动画
                    if((bool)c["isShowFilm"]) {
                        // A chapter whose intro film has already been shown goes straight to level
                        // select; otherwise the film scene name is built from the ID, so ID 2
                        // loads "Chapter_2_Title_Film".
                        SceneManager.LoadSceneAsync("Level Select");
                    }else {
                        SceneManager.LoadSceneAsync("Chapter_" + GlobalManager.Instance().CurrentChapterID + "_Title_Film");
                    }

                }
            }
        }

    }

}
