/*
 * Routes UI button presses on the chapter-select screen to their actions, choosing the action by
 * the BtnType value set on each button instance. OnClick plays the click sound when the saved
 * sound flag is on, then dispatches to energy ads, the settings panel and its music and sound
 * toggles, external links or test helpers. OnPress and OnPressUp handle only chapter buttons.
 * State is read from and written to the shared GlobalManager save data, and each toggle or unlock
 * is written to disk at once through SaveFileUtil. Dialogs are shown by switching child objects of
 * the Manager's NoPowerDialog and SettingDialog on and off.
 */
using com.selredor.salvation.common;
using com.selredor.utils;
using LitJson;
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace com.selredor.salvation.scene.chapterselectscene
{
    /// <summary>
    /// The public OnClick, OnPress and OnPressUp methods are the entry points, and BtnType decides
    /// which branch each of them takes.
    /// </summary>
    public class ControlBtn : MonoBehaviour
    {
        /// <summary>
        /// Values are numbered explicitly because Unity stores an enum field set on a button by its
        /// number, so renumbering an entry would change what existing buttons do.
        /// </summary>
        public enum BTN_TYPE
        {
            //观看广告_体力
            PlayAD = 1,
            //设置
            Setting = 2,
            //章节选择
            SelectChapter = 3,
            //音乐开关
            Music = 4,
            //音效开关
            Sound = 5,
            //关闭设置界面
            CloseSetting = 6,
            //FaceBook
            FaceBook = 7,
            //Twitter
            Twitter = 8,
            //GameCenter
            GameCenter = 9,
            //观看广告_扭蛋
            PlayAD2 = 10,
            //增加体力(测试代码)
            TestAddEnergy = 11,
            //解锁下一章节(测试代码)
            TestUnlock = 12,
            //查看游戏
            FunnyGame = 13,
        }

        //按钮类型
        public BTN_TYPE BtnType;

        // Use this for initialization
        void Start()
        {

        }

        // Update is called once per frame
        void Update()
        {

        }
        /// <summary>
        /// 点击事件
        /// </summary>
        public void OnClick()
        {
            // Sound plays only when the button has an AudioSource and the saved "sound" flag is
            // true; the cast requires that entry to be a JSON boolean.
            if (GetComponent<AudioSource>() != null && (bool)GlobalManager.Instance().SaveData["sound"])
            {
                GetComponent<AudioSource>().Play();
            }
            // FaceBook, Twitter and GameCenter all go to OpenUrl, which switches on BtnType again
            // to pick the target.
            switch (BtnType)
            {
                case BTN_TYPE.PlayAD:
                    ShowAD();
                    break;
                case BTN_TYPE.Setting:
                    ShowSettingDialog();
                    break;
                case BTN_TYPE.SelectChapter:
                    ChapterBtn_Click();
                    break;
                case BTN_TYPE.Music:
                    ChangeMusicState();
                    break;
                case BTN_TYPE.Sound:
                    ChangeSoundState();
                    break;
                case BTN_TYPE.CloseSetting:
                    CloseSettingDialog();
                    break;
                case BTN_TYPE.FaceBook:
                    OpenUrl();
                    break;
                case BTN_TYPE.Twitter:
                    OpenUrl();
                    break;
                case BTN_TYPE.GameCenter:
                    OpenUrl();
                    break;
                case BTN_TYPE.PlayAD2:
                    ShowAD2();
                    break;
                case BTN_TYPE.TestAddEnergy:
                    TestAddEnergy();
                    break;
                case BTN_TYPE.TestUnlock:
                    TestUnlock();
                    // TestUnlock only edits and saves data, so the Chapter Select scene is loaded
                    // again afterwards and its objects start over from the updated save data.
                    SceneManager.LoadScene("Chapter Select");
                    break;
                case BTN_TYPE.FunnyGame:
                    ShowAD3();
                    break;
            }
        }

        /// <summary>
        /// 按下事件
        /// </summary>
        public void OnPress()
        {
            // Only chapter buttons react to press and release; for every other type these handlers
            // do nothing.
            switch (BtnType)
            {
                case BTN_TYPE.SelectChapter:
                    ChapterBtn_Press();
                    break;
            }
        }

        /// <summary>
        /// 抬起事件
        /// </summary>
        public void OnPressUp()
        {
            switch (BtnType)
            {
                case BTN_TYPE.SelectChapter:
                    ChapterBtn_PressUp();
                    break;
            }
        }

        /// <summary>
        /// 播放广告
        /// </summary>
        private void ShowAD()
        {
            // The daily limit is checked by comparing the saved date and today's date as
            // yyyy-MM-dd text. If they match and addEnergyCount is the text "0", Message5 is shown
            // and no ad plays. A different date or any other count falls through to the ad check,
            // and the count is not changed here.
            Umeng.Analytics.Event("ClickViewAdToAddEnergyBtn");
            string saveDate =  GlobalManager.Instance().SaveData["date"].ToString();
            string NowDate = System.DateTime.Now.ToString("yyyy-MM-dd");
            //首先判断是否是同一天，同一天则查看剩下的可看次数
            if (saveDate.Equals(NowDate))
            {
                if (GlobalManager.Instance().SaveData["addEnergyCount"].ToString().Equals("0"))
                {
                    // Each message child is set explicitly so exactly one of Message1 to Message5
                    // is visible whatever an earlier call left active; the dialog itself is
                    // activated last.
                    Manager.Instance().NoPowerDialog.Find("Message1").gameObject.SetActive(false);
                    Manager.Instance().NoPowerDialog.Find("Message2").gameObject.SetActive(false);
                    Manager.Instance().NoPowerDialog.Find("Message3").gameObject.SetActive(false);
                    Manager.Instance().NoPowerDialog.Find("Message4").gameObject.SetActive(false);
                    Manager.Instance().NoPowerDialog.Find("Message5").gameObject.SetActive(true);
                    Manager.Instance().NoPowerDialog.gameObject.SetActive(true);
                    return;
                }
            }
            //查看广告是否准备完毕
            if (ADUtil.Instance().IsAdReady(ADUtil.AD_TYPE.Video))
            {
                Debug.Log("广告已准备完毕，开始播放增加体力广告");
                ADUtil.Instance().ShowVideoAD(ADUtil.AD_STYLE.AddEnergy);
            }else if (ADUtil.Instance().IsAdReady(ADUtil.AD_TYPE.FullScreen))
            {
                Debug.Log("广告已准备完毕，开始播放增加体力广告");
                ADUtil.Instance().ShowFullScreenAD(ADUtil.AD_STYLE.AddEnergy);
            }
            else
            {
                Manager.Instance().NoPowerDialog.Find("Message1").gameObject.SetActive(false);
                Manager.Instance().NoPowerDialog.Find("Message2").gameObject.SetActive(true);
                Manager.Instance().NoPowerDialog.Find("Message3").gameObject.SetActive(false);
                Manager.Instance().NoPowerDialog.Find("Message4").gameObject.SetActive(false);
                Manager.Instance().NoPowerDialog.Find("Message5").gameObject.SetActive(false);
                Manager.Instance().NoPowerDialog.gameObject.SetActive(true);
            }
        }

        /// <summary>
        /// 播放广告
        /// </summary>
        private void ShowAD2()
        {
            // Follows the same daily-limit check and ad fallback as ShowAD and requests the same
            // AddEnergy ad style.
            Umeng.Analytics.Event("ClickViewAdToAddEnergyBtn");
            string saveDate =  GlobalManager.Instance().SaveData["date"].ToString();
            string NowDate = System.DateTime.Now.ToString("yyyy-MM-dd");
            //首先判断是否是同一天，同一天则查看剩下的可看次数
            if (saveDate.Equals(NowDate))
            {
                if (GlobalManager.Instance().SaveData["addEnergyCount"].ToString().Equals("0"))
                {
                    Manager.Instance().NoPowerDialog.Find("Message1").gameObject.SetActive(false);
                    Manager.Instance().NoPowerDialog.Find("Message2").gameObject.SetActive(false);
                    Manager.Instance().NoPowerDialog.Find("Message3").gameObject.SetActive(false);
                    Manager.Instance().NoPowerDialog.Find("Message4").gameObject.SetActive(false);
                    Manager.Instance().NoPowerDialog.Find("Message5").gameObject.SetActive(true);
                    Manager.Instance().NoPowerDialog.gameObject.SetActive(true);
                    return;
                }
            }
            //查看广告是否准备完毕
            if (ADUtil.Instance().IsAdReady(ADUtil.AD_TYPE.Video))
            {
                Debug.Log("广告已准备完毕，开始播放增加体力广告");
                ADUtil.Instance().ShowVideoAD(ADUtil.AD_STYLE.AddEnergy);
            }else if (ADUtil.Instance().IsAdReady(ADUtil.AD_TYPE.FullScreen))
            {
                Debug.Log("广告已准备完毕，开始播放增加体力广告");
                ADUtil.Instance().ShowFullScreenAD(ADUtil.AD_STYLE.AddEnergy);
            }
            else
            {
                Manager.Instance().NoPowerDialog.Find("Message1").gameObject.SetActive(false);
                Manager.Instance().NoPowerDialog.Find("Message2").gameObject.SetActive(true);
                Manager.Instance().NoPowerDialog.Find("Message3").gameObject.SetActive(false);
                Manager.Instance().NoPowerDialog.Find("Message4").gameObject.SetActive(false);
                Manager.Instance().NoPowerDialog.Find("Message5").gameObject.SetActive(false);
                Manager.Instance().NoPowerDialog.gameObject.SetActive(true);
            }
        }

        /// <summary>
        /// 查看游戏
        /// </summary>
        private void ShowAD3()
        {
            //查看广告是否准备完毕
            if (ADUtil.Instance().IsAdReady(ADUtil.AD_TYPE.Video))
            {
                // Requests the FunnyGame ad style, preferring video over full-screen.
                ADUtil.Instance().ShowVideoAD(ADUtil.AD_STYLE.FunnyGame);
            }else if (ADUtil.Instance().IsAdReady(ADUtil.AD_TYPE.FullScreen))
            {
                ADUtil.Instance().ShowFullScreenAD(ADUtil.AD_STYLE.FunnyGame);
            }
        }

        /// <summary>
        /// 显示设置面板
        /// </summary>
        private void ShowSettingDialog()
        {
            // The On/Off icon pairs are set from the saved flags before the panel opens, so the
            // panel always opens matching the stored music and sound state.
            if ((bool)GlobalManager.Instance().SaveData["music"])
            {
                Manager.Instance().SettingDialog.Find("Music/On").gameObject.SetActive(true);
                Manager.Instance().SettingDialog.Find("Music/Off").gameObject.SetActive(false);
            }
            else
            {
                Manager.Instance().SettingDialog.Find("Music/On").gameObject.SetActive(false);
                Manager.Instance().SettingDialog.Find("Music/Off").gameObject.SetActive(true);
            }

            if ((bool)GlobalManager.Instance().SaveData["sound"])
            {
                Manager.Instance().SettingDialog.Find("Sound/On").gameObject.SetActive(true);
                Manager.Instance().SettingDialog.Find("Sound/Off").gameObject.SetActive(false);
            }
            else
            {
                Manager.Instance().SettingDialog.Find("Sound/On").gameObject.SetActive(false);
                Manager.Instance().SettingDialog.Find("Sound/Off").gameObject.SetActive(true);
            }
            Manager.Instance().SettingDialog.gameObject.SetActive(true);
        }

        private void ChapterBtn_Click()
        {
        }

        /// <summary>
        /// Plays the press sound and swaps the chapter art to its pressed image. The chapter is the
        /// "Chapter" child of the Target on this object's UpdatePosition component, which must
        /// therefore be present. A locked chapter, detected by its Lock object being active, keeps
        /// its normal image.
        /// </summary>
        private void ChapterBtn_Press()
        {
            if (GetComponent<AudioSource>() != null && (bool)GlobalManager.Instance().SaveData["sound"])
            {
                GetComponent<AudioSource>().Play();
            }
            Transform chapter = GetComponent<UpdatePosition>().Target.Find("Chapter");
            if (chapter.GetComponent<Chapter>().Lock.gameObject.activeSelf)
            {
                return;
            }
            chapter.GetComponent<Chapter>().ButtonImageNormal.gameObject.SetActive(false);
            chapter.GetComponent<Chapter>().ButtonImagePress.gameObject.SetActive(true);
        }

        /// <summary>
        /// On release, a locked chapter never opens; the save entry of the preceding chapter
        /// decides which hint, if any, appears. An unlocked chapter opens only if energy is left.
        /// </summary>
        private void ChapterBtn_PressUp()
        {
            Transform chapter = GetComponent<UpdatePosition>().Target.Find("Chapter");
            if (chapter.GetComponent<Chapter>().Lock.gameObject.activeSelf)
            {
                //解析当前需不需要解锁界面
                string targetChapterID = (int.Parse(chapter.GetComponent<Chapter>().ChaperID) - 1).ToString();
                int levelListSize = LevelManager.Instance().GetChapterByChapterID(targetChapterID).Level.Count;
                bool previousChapterUnlocked = false;
                bool allTargetsCollected = false;
                bool allLevelsCleared = false;
                // Scans the saved unlock list for the preceding chapter by name; if it is absent,
                // all three flags stay false and no dialog opens. For example, targetCount 10 with
                // 7 getTarget entries leaves allTargetsCollected false, while 10 sub entries for a
                // 10-level chapter set allLevelsCleared.
                for (int i = 0; i < GlobalManager.Instance().SaveData["unlock"].Count; i++)
                {
                    JsonData json = GlobalManager.Instance().SaveData["unlock"][i];
                    if (json["name"].Equals(targetChapterID))
                    {
                        previousChapterUnlocked = true;
                        int targetSize = int.Parse(json["targetCount"].ToString());
                        int currentSize = json["getTarget"].Count;
                        Debug.Log("上一章节是" + targetChapterID + ",目标数量是" + targetSize + ",当前获得" + currentSize);
                        if (targetSize == currentSize)
                        {
                            allTargetsCollected = true;
                        }

                        int subSize = json["sub"].Count;
                        Debug.Log("通了" + subSize + "关");
                        if (levelListSize == subSize)
                        {
                            allLevelsCleared = true;
                        }
                        break;
                    }
                }

                Debug.Log(previousChapterUnlocked + "&&" + allLevelsCleared + "&&" + allTargetsCollected);
                //允许解锁、关卡数量相同、暂未解锁其他图片
                if (previousChapterUnlocked && allLevelsCleared && !allTargetsCollected)
                {
                    //父章节
                    Manager.Instance().NoPowerDialog.Find("Message1").gameObject.SetActive(false);
                    Manager.Instance().NoPowerDialog.Find("Message2").gameObject.SetActive(false);
                    Manager.Instance().NoPowerDialog.Find("Message3").gameObject.SetActive(true);
                    Manager.Instance().NoPowerDialog.Find("Message3").GetComponent<Localization>().param = targetChapterID;
                    Manager.Instance().NoPowerDialog.Find("Message4").gameObject.SetActive(false);
                    Manager.Instance().NoPowerDialog.Find("Message5").gameObject.SetActive(false);
                    Manager.Instance().NoPowerDialog.gameObject.SetActive(true);
                }

                // Message4 appears only for chapter "3", and only when the preceding chapter has
                // all levels cleared and all targets collected; for other chapters that case shows
                // nothing.
                if (chapter.GetComponent<Chapter>().ChaperID == "3")
                {
                    if (previousChapterUnlocked && allLevelsCleared && allTargetsCollected)
                    {
                        Manager.Instance().NoPowerDialog.Find("Message1").gameObject.SetActive(false);
                        Manager.Instance().NoPowerDialog.Find("Message2").gameObject.SetActive(false);
                        Manager.Instance().NoPowerDialog.Find("Message3").gameObject.SetActive(false);
                        Manager.Instance().NoPowerDialog.Find("Message4").gameObject.SetActive(true);
                        Manager.Instance().NoPowerDialog.Find("Message5").gameObject.SetActive(false);
                        Manager.Instance().NoPowerDialog.gameObject.SetActive(true);
                    }

                }
                return;
            }
            // The normal image is restored before the energy check, so the button leaves its
            // pressed look whether or not the chapter opens.
            chapter.GetComponent<Chapter>().ButtonImageNormal.gameObject.SetActive(true);
            chapter.GetComponent<Chapter>().ButtonImagePress.gameObject.SetActive(false);
            // With zero energy Message1 is shown and no chapter ID is stored; otherwise
            // CurrentChapterID is recorded before Manager.FadeOut starts.
            if (EnergySystem.Instance().Energy == 0)
            {
                Manager.Instance().NoPowerDialog.Find("Message1").gameObject.SetActive(true);
                Manager.Instance().NoPowerDialog.Find("Message2").gameObject.SetActive(false);
                Manager.Instance().NoPowerDialog.Find("Message3").gameObject.SetActive(false);
                Manager.Instance().NoPowerDialog.Find("Message4").gameObject.SetActive(false);
                Manager.Instance().NoPowerDialog.Find("Message5").gameObject.SetActive(false);
                Manager.Instance().NoPowerDialog.gameObject.SetActive(true);
            }
            else
            {
                GlobalManager.Instance().CurrentChapterID = chapter.GetComponent<Chapter>().ChaperID;
                Manager.Instance().FadeOut();
            }
        }

        /// <summary>
        /// 更改音乐状态
        /// </summary>
        private void ChangeMusicState()
        {
            // The flag is flipped and saved to disk on each press. IsStopMusic is set before Stop
            // or Play is called, and turning music back on restarts the UI track.
            if ((bool)GlobalManager.Instance().SaveData["music"])
            {
                MusicPlayer.Instance.IsStopMusic = true;
                MusicPlayer.Instance.Stop();
                GlobalManager.Instance().SaveData["music"] = false;
                SaveFileUtil.Instance().Save(GlobalManager.Instance().SaveData);
                Manager.Instance().SettingDialog.Find("Music/On").gameObject.SetActive(false);
                Manager.Instance().SettingDialog.Find("Music/Off").gameObject.SetActive(true);
            }
            else
            {
                MusicPlayer.Instance.IsStopMusic = false;
                MusicPlayer.Instance.Play(MusicPlayer.MUSIC.UIMusic);
                GlobalManager.Instance().SaveData["music"] = true;
                SaveFileUtil.Instance().Save(GlobalManager.Instance().SaveData);
                Manager.Instance().SettingDialog.Find("Music/On").gameObject.SetActive(true);
                Manager.Instance().SettingDialog.Find("Music/Off").gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// 更改音效状态
        /// </summary>
        private void ChangeSoundState()
        {
            // Only the flag and the icons change here; the flag takes effect where a button sound
            // is about to play, as in OnClick and ChapterBtn_Press.
            if ((bool)GlobalManager.Instance().SaveData["sound"])
            {
                GlobalManager.Instance().SaveData["sound"] = false;
                SaveFileUtil.Instance().Save(GlobalManager.Instance().SaveData);
                Manager.Instance().SettingDialog.Find("Sound/On").gameObject.SetActive(false);
                Manager.Instance().SettingDialog.Find("Sound/Off").gameObject.SetActive(true);
            }
            else
            {
                GlobalManager.Instance().SaveData["sound"] = true;
                SaveFileUtil.Instance().Save(GlobalManager.Instance().SaveData);
                Manager.Instance().SettingDialog.Find("Sound/On").gameObject.SetActive(true);
                Manager.Instance().SettingDialog.Find("Sound/Off").gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// 关闭设置面板
        /// </summary>
        private void CloseSettingDialog()
        {
            Manager.Instance().SettingDialog.gameObject.SetActive(false);
        }

        /// <summary>
        /// 测试使用，增加体力
        /// </summary>
        private void TestAddEnergy()
        {
            // IsBeginRestoreEnergy is set before RestoreEnergy is called on the Manager.
            Manager.Instance().IsBeginRestoreEnergy = true;
            Manager.Instance().RestoreEnergy();
        }

        private void TestUnlock()
        {
            // An entry named "2" is added only if none exists, so repeated presses do not
            // duplicate it. The new entry holds level "2_1" in sub, isShowFilm false, targetCount
            // 10 and an empty getTarget, which are the fields ChapterBtn_PressUp reads.
            bool isUnlocked = false;
            for (int i = 0; i < GlobalManager.Instance().SaveData["unlock"].Count; i++)
            {
                JsonData json = GlobalManager.Instance().SaveData["unlock"][i];
                if (json["name"].Equals("2"))
                {
                    isUnlocked = true;
                    break;
                }
            }
            if (!isUnlocked)
            {
                JsonData json = new JsonData();
                json["name"] = "2";
                JsonData subJson = new JsonData();
                subJson.SetJsonType(JsonType.Array);
                subJson.Add("2_1");
                json["sub"] = subJson;
                json["isShowFilm"] = false;
                json["targetCount"] = 10;
                JsonData TargetJson = new JsonData();
                // Typing getTarget as an array makes it save as an empty JSON array even though
                // nothing is added to it.
                TargetJson.SetJsonType(JsonType.Array);
                json["getTarget"] = TargetJson;
                GlobalManager.Instance().SaveData["unlock"].Add(json);
                SaveFileUtil.Instance().Save(GlobalManager.Instance().SaveData);
            }
        }

        /// <summary>
        /// 打开链接
        /// </summary>
        private void OpenUrl()
        {
            switch (BtnType)
            {
                case BTN_TYPE.FaceBook:
                    Application.OpenURL("https://www.facebook.com/samplestudio");
                    break;
                case BTN_TYPE.Twitter:
                    Application.OpenURL("https://twitter.com/SampleStudio1");
                    break;
                case BTN_TYPE.GameCenter:
                    // GameCenter opens no link; it shows the achievements UI through IOSUtil.
                    IOSUtil.Instance().ShowAchievementsUI();
                    break;
            }
        }
    }
}
