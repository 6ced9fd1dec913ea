/*
 * Runs the level-select screen for the current chapter. Start fills the level buttons from the
 * chapter's level list, shows only levels listed as unlocked in the save data, and installs ad
 * callbacks that mute music during an ad and unlock one more level after an unlock ad succeeds.
 * Save lookups go through GetChapterSave, which finds the chapter's entry in GlobalManager's
 * SaveData; UnlockLevel changes that shared tree and writes it to disk. FadeOut fades the camera
 * and then loads TargetScene.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using com.selredor.salvation.common;
using com.selredor.utils;
using LitJson;

namespace com.selredor.salvation.scene.levelselectscene
{
    /// <summary>
    /// 关卡选择场景管理器
    /// </summary>
    public class Manager : MonoBehaviour
    {
        /// <summary>
        /// Set in Awake; Instance() returns null before this scene's Manager has awoken.
        /// </summary>
        private static Manager _Instance;

        [Header("关卡按钮:")]
        public List<LevelBtn> LevelBtns;

        [Header("目标物品面板:")]
        public Transform TargetDialog;

        /// <summary>
        /// 渐出后跳转的场景
        /// </summary>
        [NonSerialized]
        public string TargetScene;

        public static Manager Instance()
        {
            return _Instance;
        }

        void Awake()
        {
            _Instance = this;
        }

        void Start()
        {
            //播放背景音乐
            MusicPlayer.Instance.Play(MusicPlayer.MUSIC.UIMusic);

            //播放过渡效果
            FadeIn();

            //清除上次选择的关卡，可以再次选择
            GlobalManager.Instance().CurrentLevelID = null;

            //设置关卡按钮，只显示已解锁的关卡
            var levels = LevelManager.Instance().GetChapterByChapterID(GlobalManager.Instance().CurrentChapterID).Level;
            // With 3 levels and 5 buttons, buttons 0 to 2 get a LevelID and a scene name of
            // "Chapter_" plus the ID and show only if unlocked; buttons 3 and 4 are hidden and
            // keep whatever LevelID they had.
            for (int i = 0; i < LevelBtns.Count; i++)
            {
                if (i < levels.Count)
                {
                    LevelBtns[i].LevelID = levels[i];
                    LevelBtns[i].SceneName = "Chapter_" + levels[i];
                }
                LevelBtns[i].gameObject.SetActive(i < levels.Count && IsUnlocked(levels[i]));
            }

            //广告开始播放回调
            ADUtil.AdStartShowCallback = delegate ()
            {
                MusicPlayer.Instance.ChangeVolume(0);
            };

            //广告播放成功回调：解锁下一关
            ADUtil.AdShowSuccessCallback = delegate (ADUtil.AD_STYLE style)
            {
                MusicPlayer.Instance.ChangeVolume(0.5f);
                // Only the UnlockLevel style unlocks; any other style just restores the volume.
                if (style == ADUtil.AD_STYLE.UnlockLevel)
                {
                    UnlockLevel();
                }
            };

            //广告播放失败回调
            ADUtil.AdShowFailCallback = delegate (ADUtil.AD_STYLE style, string error)
            {
                MusicPlayer.Instance.ChangeVolume(0.5f);
            };
        }

        /// <summary>
        /// 当前章节的存档
        /// </summary>
        private JsonData GetChapterSave()
        {
            foreach (JsonData chapter in GlobalManager.Instance().SaveData["unlock"])
            {
                if (chapter["name"].Equals(GlobalManager.Instance().CurrentChapterID))
                {
                    return chapter;
                }
            }
            // No chapter named CurrentChapterID gives null, and IsUnlocked, UnlockLevel and
            // ShowTarget index into the result without a check.
            return null;
        }

        private bool IsUnlocked(string levelID)
        {
            foreach (JsonData level in GetChapterSave()["sub"])
            {
                if (level.Equals(levelID))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 解锁本章第一个未解锁的关卡
        /// </summary>
        private void UnlockLevel()
        {
            // Stops at the first button without a LevelID. Example: levels A, B, C with A and B
            // unlocked; C is found at i = 2, appended to the chapter's "sub" list, saved, and its
            // button shown. One call unlocks at most one level, and none when all are unlocked.
            for (int i = 0; i < LevelBtns.Count && LevelBtns[i].LevelID != null; i++)
            {
                if (!IsUnlocked(LevelBtns[i].LevelID))
                {
                    Debug.Log("解锁关卡" + LevelBtns[i].LevelID);
                    GetChapterSave()["sub"].Add(LevelBtns[i].LevelID);
                    SaveFileUtil.Instance().Save(GlobalManager.Instance().SaveData);
                    LevelBtns[i].gameObject.SetActive(true);
                    return;
                }
            }
        }

        /// <summary>
        /// 显示本章已获得的目标物品数量
        /// </summary>
        public void ShowTarget()
        {
            var chapter = GetChapterSave();
            // Shows the length of the chapter's "getTarget" list over its "targetCount" value, so
            // 3 collected of 10 gives "3/10".
            TargetDialog.Find("Text").GetComponent<Text>().text = chapter["getTarget"].Count + "/" + chapter["targetCount"];
            TargetDialog.gameObject.SetActive(true);
        }

        /// <summary>
        /// 渐入效果
        /// </summary>
        private void FadeIn()
        {
            iTween.CameraFadeAdd();
            Hashtable param = new Hashtable();
            param.Add("amount", 0.5f);
            param.Add("time", 1f);
            param.Add("easeType", iTween.EaseType.easeInQuad);
            iTween.CameraFadeFrom(param);
        }

        /// <summary>
        /// 渐出效果，结束后跳转到TargetScene
        /// </summary>
        public void FadeOut()
        {
            iTween.CameraFadeAdd();
            Hashtable param = new Hashtable();
            param.Add("amount", 0.5f);
            // iTween calls GoToNextScene by name on this object when the fade ends, so the method
            // name must match and TargetScene must be set before FadeOut.
            param.Add("oncomplete", "GoToNextScene");
            param.Add("oncompletetarget", this.gameObject);
            param.Add("time", 0.8f);
            param.Add("easeType", iTween.EaseType.easeInQuad);
            iTween.CameraFadeTo(param);
        }

        private void GoToNextScene()
        {
            SceneManager.LoadSceneAsync(TargetScene);
        }
    }
}
