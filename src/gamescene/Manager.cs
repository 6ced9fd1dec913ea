/*
 * Runs one game level scene. On load it takes the chapter and level IDs from the scene name,
 * checks save data and energy, sets up the ad callbacks, and hides a target object that was
 * already collected. Each physics step it moves the camera sideways after the water-drop character
 * while the character is inside the follow band, and tweens it between two fixed heights. A death
 * goes through GameOver, which revives at the nearest checkpoint, shows an ad, or reloads the
 * scene; the ad callbacks lead back into ReLive, Resume and RePlay. Once IsPass is set, Update
 * runs the pass steps once, and a camera fade ends by loading the chapter's cut-scene scene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using com.selredor.salvation.common;
using com.selredor.salvation.scene.gamescene.tutorial;
using com.selredor.utils;
using UnityEngine.UI;
using LitJson;

namespace com.selredor.salvation.scene.gamescene
{
    /// <summary>
    /// Keeps the scene's single controller in a static field so other objects reach it through
    /// Instance(); the GameObject it sits on is moved as the camera, and GetCamPosition returns its
    /// position.
    /// </summary>
    public class Manager : MonoBehaviour
    {
        private string _SceneName; //场景名字
        private static Manager _Instance; //场景总控单例
        private List<Transform> _Clocks; //场景中时钟对象列表
        /// <summary>
        /// Null until Start fills it from every object tagged Clock; the setter replaces the whole
        /// list.
        /// </summary>
        public List<Transform> Clocks
        {
            get { return _Clocks; }
            set { _Clocks = value;}
        }
        /// <summary>
        /// 水珠人
        /// </summary>
        [Header("水珠人:")]
        public Transform WaterMan;
        /// <summary>
        /// 摄像机开始跟随点
        /// </summary>
        [Header("摄像机开始跟随点:")]
        public Transform StartFollowPoint;
        /// <summary>
        /// 摄像机结束跟随点
        /// </summary>
        [Header("摄像机结束跟随点:")]
        public Transform EndFollowPoint;
        /// <summary>
        /// 摄像机向上移动点
        /// </summary>
        [Header("摄像机向上移动点:")]
        public Transform CamMoveUpPoint;
        /// <summary>
        /// 摄像机向下移动点
        /// </summary>
        [Header("摄像机向下移动点:")]
        public Transform CamMoveDownPoint;
        /// <summary>
        /// 摄像机上下移动的距离
        /// </summary>
        [Header("摄像机上下移动的距离")]
        public float MoveUpDistance;
        /// <summary>
        /// 背景
        /// </summary>
        [Header("场景背景:")]
        public Transform Bg;

        /// <summary>
        /// 道具
        /// </summary>
        [Header("道具:")]
        public List<Transform> Tools;
        /// <summary>
        /// 污水
        /// </summary>
        [Header("污水对象:")]
        public Transform Sewage;
        /// <summary>
        /// 暂停
        /// </summary>
        [Header("暂停时的UI画布:")]
        public Transform PauseCanvas;
        /// <summary>
        /// 目标物品
        /// </summary>
        [Header("目标物品:")]
        public Transform TargetObj;
        /// <summary>
        /// 教学
        /// </summary>
        [Header("新手教学：")]
        public Transform Tutorial;
        /// <summary>
        /// 体能UI表现
        /// </summary>
        [Header("体能UI:")]
        public Transform EnergyUI;
        /// <summary>
        /// 复活点
        /// </summary>
        [Header("复活点:")]
        public List<Transform> RelivePoint;
        /// <summary>
        /// 最近复活点
        /// </summary>
        public Transform NearRelivePoint;
        /// <summary>
        /// 摄像机位置
        /// </summary>
        public Vector3 CameraPosition;
        /// <summary>
        /// 污水位置
        /// </summary>
        public Vector3 SewagePosition;
        /// <summary>
        /// 死亡时水滴人与Cam的偏移量
        /// </summary>
        public Vector3 DeadPointWaterDropManOffset;
        /// <summary>
        /// 关卡标识
        /// </summary>
        [Header("关卡标识:")]
        public Text LevelUI;
        /// <summary>
        /// 复活对话框
        /// </summary>
        [Header("复活对话框:")]
        public Transform ReliveDialog;
        /// <summary>
        /// 复活提示
        /// </summary>
        [Header("复活提示:")]
        public Transform ReliveMsg;
        /// <summary>
        /// Set from outside when the level is cleared. NonSerialized keeps it out of the inspector
        /// and scene data, so it starts false on each load. Update reacts to it, and SewageManager
        /// stops rising once it is true.
        /// </summary>
        [System.NonSerialized]
        public bool IsPass;
        /// <summary>
        /// 是否跟随水珠人
        /// </summary>
        private bool _IsFollow;
        /// <summary>
        /// 水珠人与摄像机的偏移
        /// </summary>
        private Vector3 _WaterManOffset;

        /// <summary>
        /// Camera position minus character position. FixedUpdate measures it again each step while
        /// the character is outside the follow band, and ReLive replaces it with
        /// DeadPointWaterDropManOffset.
        /// </summary>
        public Vector3 WaterManOffset
        {
            get { return _WaterManOffset; }
            set { _WaterManOffset = value;}
        }

        /// <summary>
        /// 是否已经上升
        /// </summary>
        private bool _CamIsUp;
        /// <summary>
        /// 过关事件是否搞定
        /// </summary>
        private bool _IsPassDoFinished;
        /// <summary>
        /// 是否为竖向摄像机移动中
        /// </summary>
        private bool _IsCamMoveForVertical;
        /// <summary>
        /// True when a next level exists but is not yet in this chapter's unlock list, meaning this
        /// is the furthest unlocked level. In that case failCount in the save data counts deaths
        /// and is reset to 0 on pass. It stays false when there is no next level.
        /// </summary>
        private bool _IsTheLastLevel;

        void Awake()
        {
            _IsFollow = false;
            _CamIsUp = false;
            _IsPassDoFinished = false;

            // Scene names are split on underscores, so a scene named Level_2_5 gives chapter 2 and
            // level ID 2_5. Names with fewer than three parts throw an IndexOutOfRangeException
            // here.
            _SceneName = SceneManager.GetActiveScene().name;
            _IsCamMoveForVertical = false;

            // Set before anything else can call Instance(); each scene load overwrites it with the
            // new Manager.
            _Instance = this;
            GlobalManager.Instance().GameInit();//游戏管理类初始化
            GlobalManager.Instance().CurrentChapterID = _SceneName.Split('_')[1];
            GlobalManager.Instance().CurrentLevelID = _SceneName.Split('_')[1]+"_"+_SceneName.Split('_')[2];
            var nextLevel = LevelManager.Instance().GetNextLevel(GlobalManager.Instance().CurrentLevelID);
            if (nextLevel != null)
            {
                // Finds this chapter's entry in the saved unlock list and checks whether its sub
                // list already holds the next level.
                for (int i = 0; i < GlobalManager.Instance().SaveData["unlock"].Count; i++)
                {
                    if (GlobalManager.Instance().SaveData["unlock"][i]["name"].Equals(GlobalManager.Instance().CurrentChapterID))
                    {
                        bool isUnlocked = false;
                        foreach (JsonData j in GlobalManager.Instance().SaveData["unlock"][i]["sub"])
                        {
                            if (j.Equals(nextLevel))
                            {
                                isUnlocked = true;
                                break;
                            }
                        }
                        if (!isUnlocked)
                        {
                            _IsTheLastLevel = true;
                        }
                        else
                        {
                            _IsTheLastLevel = false;
                        }
                        break;
                    }
                }
             }

            // With no energy left the level is abandoned before it starts: the IDs are cleared and
            // Chapter Select loads. The return also skips registering the ad callbacks below.
            if (EnergySystem.Instance().IsEnergyEmpty())
            {
                GlobalManager.Instance().CurrentLevelID = null;
                GlobalManager.Instance().CurrentChapterID = null;
                SceneManager.LoadScene("Chapter Select");
                return;
            }

            // The ad callbacks are assigned again on every level load so they act on this Manager.
            // Music is muted while an ad plays and set back to 0.5 when it ends, whether it
            // succeeded or failed.
            ADUtil.AdStartShowCallback = () =>
            {
                Debug.Log("广告开始播放");
                MusicPlayer.Instance.ChangeVolume(0);
            };

            ADUtil.AdShowSuccessCallback = (style) =>
            {
                MusicPlayer.Instance.ChangeVolume(0.5f);
                // A watched free-relive ad refills the count to 3, and ReLive then spends one, so
                // the saved value ends at 2.
                if (style == ADUtil.AD_STYLE.GetFreeRelive)
                {
                    Debug.Log("获取复活次数广告关闭");
                    GlobalManager.Instance().SaveData["freeReliveCount"] = "3";
                    SaveFileUtil.Instance().Save(GlobalManager.Instance().SaveData);
                    ReLive();
                    Resume();
                }
                else if (style == ADUtil.AD_STYLE.PreReliveGameOver)
                {
                    Debug.Log("复活点前Game Over广告播放结束");
                    // Resetting the counter means the next death before a checkpoint reloads
                    // straight away instead of showing another ad.
                    GlobalManager.Instance().PreCheckPointOverCount = 0;
                    Resume();
                    RePlay();
                }
            };

            ADUtil.AdShowFailCallback = (style,error) =>
            {
                MusicPlayer.Instance.ChangeVolume(0.5f); 
                // A failed free-relive ad still revives the character, but the relive count is not
                // refilled.
                if (style == ADUtil.AD_STYLE.GetFreeRelive)
                {
                    Debug.Log("获取复活次数广告关闭");
                    ReLive();
                    Resume();
                }
                else if (style == ADUtil.AD_STYLE.PreReliveGameOver)
                {
                    // A failed pre-checkpoint ad still reloads, but PreCheckPointOverCount is not
                    // reset, so the next such death tries an ad again.
                    Debug.Log("复活点前Game Over广告播放结束");
                    Resume();
                    RePlay();
                }
            };
        }
        void Start()
        {
            // Cleared on each load, then set again below if this level's target was collected
            // before, so a collected target stays hidden.
            GlobalManager.Instance().IsGetTargetObj = false;
            // Shows the localized prefix followed by the chapter and level numbers, e.g. 2-5 for a
            // scene named Level_2_5.
            LevelUI.text = LocalizationUtil.Instance().GetText("GameSceneLevel") + _SceneName.Split('_')[1] + "-" + _SceneName.Split('_')[2];
            GameObject[] clockObjects = GameObject.FindGameObjectsWithTag("Clock");
            _Clocks = new List<Transform>();
            foreach (GameObject clock in clockObjects)
            {
                _Clocks.Add(clock.transform);
            }
            for (int i = 0; i < GlobalManager.Instance().SaveData["unlock"].Count; i++)
            {
                if (GlobalManager.Instance().SaveData["unlock"][i]["name"].Equals(GlobalManager.Instance().CurrentChapterID))
                {
                    // getTarget holds level numbers only, so the second part of CurrentLevelID (5
                    // for 2_5) is compared as text.
                    foreach (JsonData j in GlobalManager.Instance().SaveData["unlock"][i]["getTarget"])
                    {
                        if (j.ToString() == GlobalManager.Instance().CurrentLevelID.Split('_')[1])
                        {
                            TargetObj.gameObject.SetActive(false);
                            GlobalManager.Instance().IsGetTargetObj = true;
                            break;
                        }
                    }
                    break;
                }
            }
            FadeIn(2f);
            MusicPlayer.Instance.Play(MusicPlayer.MUSIC.GameSceneMusic);
            MusicPlayer.Instance.ChangeVolume(0.5f);
            Debug.Log("向友盟发送数据"+_SceneName);
            // Reports the level start to the Umeng analytics service under the full scene name;
            // FinishLevel and FailLevel use the same name.
            Umeng.GA.StartLevel(_SceneName);
        }
        void Update()
        {
            if (IsPass)
            {
                // _IsPassDoFinished makes the pass steps run once, even though IsPass stays true
                // on every later frame.
                if (!_IsPassDoFinished)
                {
                    GlobalManager.Instance().PreCheckPointOverCount = 0;
                    // Passing the furthest level resets the death counter that GameOver raises.
                    if (_IsTheLastLevel)
                    {
                        GlobalManager.Instance().SaveData["failCount"] = 0;
                        SaveFileUtil.Instance().Save(GlobalManager.Instance().SaveData);
                    }
                    UseOnePointEnergy();
                    Umeng.GA.FinishLevel(_SceneName);
                    UnlockNextLevel();
                    _IsPassDoFinished = true;
                    // The fade-out ends in GoToNextScene, so the scene changes only after energy
                    // is spent and the next level is unlocked and saved.
                    FadeOut();
                }
              
            }
        }
        void FixedUpdate()
        {
            // The comparisons are strict: the camera follows only while the character is between
            // the two follow points. Outside them the offset is measured again each step, so when
            // the character comes back in, the camera resumes from its current spacing without a
            // jump.
            if(WaterMan.position.x > StartFollowPoint.position.x && WaterMan.position.x < EndFollowPoint.position.x)
            {
                _IsFollow = true;
            }
            else
            {
                _IsFollow = false;
                WaterManOffset = transform.position - WaterMan.position;
            }
            // Sideways follow stops during a vertical tween so the lerp does not fight iTween.
            if (_IsFollow && !_IsCamMoveForVertical)
            {
                Vector3 target = WaterMan.position + WaterManOffset;
                // Only x and z follow the character; y stays where the vertical moves put it.
                target.y = transform.position.y;
                // A lerp factor of 1*deltaTime closes that fraction of the gap each step, e.g. 2%
                // of the distance with a 0.02 s step, which gives a lagging follow.
                transform.position = Vector3.Lerp(transform.position, target, 1 * Time.deltaTime);
                // The background tracks the camera's x, keeps its own y, and has z fixed at 0.
                Bg.position = new Vector3(transform.position.x, Bg.position.y, 0);
            }
            #region 摄像机上下移动判断
            // The camera moves up once per climb (_CamIsUp) and only after the character lands.
            // The tween starts only from exactly y 0, so the camera rests at either 0 or
            // MoveUpDistance, e.g. 0 to 5 when MoveUpDistance is 5.
            if (WaterMan.position.y > CamMoveUpPoint.position.y && !_CamIsUp && WaterMan.GetComponent<WaterdropMan>().IsOnGround)
            {
                WaterMan.GetComponent<WaterdropMan>().IsNotControll = true;
                Vector3 target = new Vector3(transform.position.x, transform.position.y + MoveUpDistance, transform.position.z);
                if (transform.position.y == 0) CamMoveForVertical(target);
                _CamIsUp = true;
                WaterMan.GetComponent<WaterdropMan>().IsNotControll = false;
            }
            // Mirrors the upward case: the move starts only from exactly MoveUpDistance and
            // returns the camera to 0.
            if (WaterMan.position.y < CamMoveDownPoint.position.y && _CamIsUp && WaterMan.GetComponent<WaterdropMan>().IsOnGround)
            {
                WaterMan.GetComponent<WaterdropMan>().IsNotControll = true;
                Vector3 target = new Vector3(transform.position.x, transform.position.y - MoveUpDistance, transform.position.z);
                if (transform.position.y == MoveUpDistance) CamMoveForVertical(target);
                _CamIsUp = false;
                WaterMan.GetComponent<WaterdropMan>().IsNotControll = false;
            }
            #endregion
        }
        /// <summary>
        /// 获取Manager单例
        /// </summary>
        /// <returns></returns>
        public static Manager Instance()
        {
            // Null until a Manager has run Awake in the loaded scene.
            return _Instance;
        }
        /// <summary>
        /// 重新开始本关
        /// </summary>
        public void RePlay()
        {
            // Cleared before reloading; Start sets it again from save data if the target was
            // collected earlier.
            GlobalManager.Instance().IsGetTargetObj = false;
            SceneManager.LoadScene(_SceneName);
        }
        /// <summary>
        /// 重生
        /// </summary>
        public void ReLive()
        {
            Debug.Log("重生");
            // Spends one free relive. The saved value is read as text, parsed, stored back as a
            // number and saved, e.g. 2 becomes 1.
            GlobalManager.Instance().SaveData["freeReliveCount"] = (int.Parse(GlobalManager.Instance().SaveData["freeReliveCount"].ToString()) - 1);
            SaveFileUtil.Instance().Save(GlobalManager.Instance().SaveData);
            ReliveDialog.gameObject.SetActive(false);
            ReliveMsg.GetComponent<Localization>().IsFinished = false;
            FadeIn(2f);
            // Shows the character's body and bubble parts again, hides the death part, and returns
            // it to idle with control and velocity reset.
            WaterMan.GetComponent<WaterdropMan>().Body.gameObject.SetActive(true);
            WaterMan.GetComponent<WaterdropMan>().PaoPaoPart.gameObject.SetActive(true);
            WaterMan.GetComponent<WaterdropMan>().DeathPart.gameObject.SetActive(false);
            WaterMan.GetComponent<WaterdropMan>().PutState(WaterdropMan.STATE.Idel);
            WaterMan.GetComponent<WaterdropMan>().IsDead = false;
            WaterMan.GetComponent<WaterdropMan>().IsNotControll = false;
            WaterMan.GetComponent<Rigidbody2D>().velocity = new Vector2(0, 0);
            // Gravity is turned back on only when it was off, and the low-gravity timer is
            // refilled to its limit.
            if (WaterMan.GetComponent<Rigidbody2D>().gravityScale == 0)
            {
                WaterMan.GetComponent<Rigidbody2D>().gravityScale = 1;
            }
            WaterMan.GetComponent<WaterdropMan>().LostGravityTime = WaterMan.GetComponent<WaterdropMan>().LostGravityTimeLimit;
            // Needs NearRelivePoint to be set; the character is placed there.
            WaterMan.position = NearRelivePoint.position;
            WaterMan.gameObject.SetActive(true);
            // The camera goes back to the stored CameraPosition. The checks below then match
            // _CamIsUp and the camera height to the relive point: y snaps to 0 at or below the
            // down point and to MoveUpDistance at or above the up point.
            transform.position = CameraPosition;
            _WaterManOffset = DeadPointWaterDropManOffset;
            if (WaterMan.position.y < CamMoveDownPoint.position.y && _CamIsUp) _CamIsUp = false;
            if (WaterMan.position.y > CamMoveUpPoint.position.y && !_CamIsUp) _CamIsUp = true;
            if (NearRelivePoint.position.y <= CamMoveDownPoint.position.y) transform.position = new Vector3(transform.position.x, 0, transform.position.z);
            if (NearRelivePoint.position.y >= CamMoveUpPoint.position.y) transform.position = new Vector3(transform.position.x, MoveUpDistance, transform.position.z);
            Debug.Log("重置摄像机位置到：" + transform.position);
            // The sewage returns to its stored level, and its rise, which GameOver stopped, goes
            // back to 0.1 per interval.
            Sewage.GetComponent<SewageManager>().SweagePart.localPosition = SewagePosition;
            Sewage.GetComponent<SewageManager>().RaiseDistancePerTime = 0.1f;
        }
        /// <summary>
        /// 游戏结束
        /// </summary>
        public void GameOver()
        {
            Debug.Log("Game Over了");
            // Reports the failure first, then, on the furthest level, adds one to the saved
            // failCount.
            Umeng.GA.FailLevel(_SceneName);
            if (_IsTheLastLevel)
            {
                GlobalManager.Instance().SaveData["failCount"] = (int.Parse(GlobalManager.Instance().SaveData["failCount"].ToString()) + 1);
                SaveFileUtil.Instance().Save(GlobalManager.Instance().SaveData);
            }
            // If no checkpoint has been reached, the death counts toward PreCheckPointOverCount.
            // From the second such death on, an ad is shown if one is ready, with full-screen
            // tried before video, and the ad callbacks then reload. Otherwise the scene reloads at
            // once.
            if (NearRelivePoint == null)
            {
                GlobalManager.Instance().PreCheckPointOverCount +=1 ;
                if(GlobalManager.Instance().PreCheckPointOverCount>=2)
                {
                    if (ADUtil.Instance().IsAdReady(ADUtil.AD_TYPE.FullScreen))
                    {
                        Pause();
                        ADUtil.Instance().ShowFullScreenAD(ADUtil.AD_STYLE.PreReliveGameOver);
                    }
                    else if (ADUtil.Instance().IsAdReady(ADUtil.AD_TYPE.Video))
                    {
                        Pause();
                        ADUtil.Instance().ShowVideoAD(ADUtil.AD_STYLE.PreReliveGameOver);
                    }
                    else
                    {
                        RePlay();
                    }
                }
                else
                {
                    RePlay();
                }
               
                return;
            }
            // With a checkpoint reached, the sewage stops rising while the player is revived or
            // chooses in the dialog.
            Sewage.GetComponent<SewageManager>().RaiseDistancePerTime = 0f;
            // With no free relives left, the dialog is shown only if some ad is ready to offer;
            // otherwise the level reloads. E.g. a freeReliveCount of 1 revives now and leaves 0,
            // so the next death reaches this branch.
            if (int.Parse(GlobalManager.Instance().SaveData["freeReliveCount"].ToString()) <= 0)
            {
                if (ADUtil.Instance().IsAdReady(ADUtil.AD_TYPE.Video) || ADUtil.Instance().IsAdReady(ADUtil.AD_TYPE.FullScreen))
                {
                    ReliveDialog.gameObject.SetActive(true);
                }
                else
                {
                    RePlay();
                }
            }
            else
            {
                ReLive();
                Resume();
            }
        }
        /// <summary>
        /// 获取摄像机位置
        /// </summary>
        /// <returns>摄像机位置</returns>
        public Vector3 GetCamPosition()
        {
            return transform.position;
        }

        private void UnlockNextLevel()
        {
            // Adds the next level to this chapter's sub list in the save data unless it is already
            // there, and saves only when something was added; with no next level nothing changes.
            var nextLevel = LevelManager.Instance().GetNextLevel(GlobalManager.Instance().CurrentLevelID);
            Debug.Log("下一关是" + nextLevel);
            if (nextLevel != null)
            {
                for (int i = 0; i < GlobalManager.Instance().SaveData["unlock"].Count; i++)
                {
                    if (GlobalManager.Instance().SaveData["unlock"][i]["name"].Equals(GlobalManager.Instance().CurrentChapterID))
                    {
                        Debug.Log("查询是否已解锁" + nextLevel);
                        bool isUnlocked = false;
                        foreach (JsonData j in GlobalManager.Instance().SaveData["unlock"][i]["sub"])
                        {
                            if (j.Equals(nextLevel))
                            {
                                Debug.Log(nextLevel + "已解锁");
                                isUnlocked = true;
                                break;
                            }
                        }
                        if (!isUnlocked)
                        {
                            Debug.Log("增加解锁记录" + nextLevel);
                            GlobalManager.Instance().SaveData["unlock"][i]["sub"].Add(nextLevel);
                            SaveFileUtil.Instance().Save(GlobalManager.Instance().SaveData);
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 显示教学
        /// </summary>
        public void ShowTutorial(string tutorialId)
        {
            // Tutorial 2 is skipped once the target object is held. While the panel is already
            // open the call does nothing, so repeated triggers do not stack.
            if (tutorialId == "2" && GlobalManager.Instance().IsGetTargetObj) return;
            if (!Tutorial.gameObject.activeSelf)
            {
                Time.timeScale = 0;
                WaterMan.GetComponent<WaterdropMan>().IsNotControll = true;
                WaterMan.GetComponent<WaterdropMan>().fsm.ClearCurrentStates();
                // The sewage rise is set to 0 while the tutorial shows.
                Sewage.GetComponent<SewageManager>().RaiseDistancePerTime = 0f;
                Time.timeScale = 1;
                // The same ID goes to the panel, its close button and the text key, e.g.
                // Tutorial_3 for ID 3.
                Tutorial.GetComponent<tutorial.Tutorial>().TutorialID = tutorialId;
                Tutorial.Find("CloseBtn").GetComponent<CloseBtn>().CurrentTutorialID = tutorialId;
                Tutorial.Find("Text").GetComponent<Localization>().Key = "Tutorial_" + tutorialId;
                Tutorial.gameObject.SetActive(true);
                Tutorial.GetComponent<tutorial.Tutorial>().FadeIn();
            }
        }
        /// <summary>
        /// 暂停影像显示
        /// </summary>
        public void Pause()
        {
            Debug.Log("暂停了");
            // A timeScale of 0 also stops FixedUpdate, so the camera, the sewage and physics halt
            // until Resume.
            Time.timeScale = 0;
            PauseCanvas.gameObject.SetActive(true);
        }
        /// <summary>
        /// 继续影像显示
        /// </summary>
        public void Resume()
        {
            Debug.Log("开始了");
            Time.timeScale = 1;
            PauseCanvas.gameObject.SetActive(false);
        }
        /// <summary>
        /// Not used.
        /// </summary>
        private static System.Action _Callback;
        /// <summary>
        /// 返回主场景
        /// </summary>
        public void Quit()
        {
            SceneManager.LoadSceneAsync("MainScene");
        }

        void OnApplicationPause(bool pause)
        {
            // Sending the app to the background opens the pause canvas; coming back does not
            // resume the game by itself.
            if (pause)
            Pause();
        }

        void FadeIn(float time)
        {
            // Starts from a half-opaque overlay (amount 0.5) and clears it over the given number
            // of seconds.
            iTween.CameraFadeAdd();
            Hashtable hash = new Hashtable();
            hash.Add("amount", 0.5f);
            hash.Add("time", time);
            hash.Add("easeType", iTween.EaseType.easeInQuad);
            iTween.CameraFadeFrom(hash);
        }

        void FadeOut()
        {
            iTween.CameraFadeAdd();
            Hashtable hash = new Hashtable();
            // Fades to fully opaque over 2 s after a 1.5 s delay, then iTween calls GoToNextScene
            // on this object, about 3.5 s after the pass.
            hash.Add("amount", 1f);
            hash.Add("oncomplete", "GoToNextScene");
            hash.Add("oncompletetarget", gameObject);
            hash.Add("time", 2f);
            hash.Add("delay", 1.5f);
            hash.Add("easeType", iTween.EaseType.easeInQuad);
            iTween.CameraFadeTo(hash);
        }
        /// <summary>
        /// 使用1点体能，并作表现
        /// </summary>
        void UseOnePointEnergy()
        {
            // Energy is spent on clearing a level, not on entering it; Awake only refuses to start
            // when energy is already empty.
            EnergySystem.Instance().UseEnergy();
            this.EnergyUI.GetComponent<EnergyUI>().UpdateUI();
            this.EnergyUI.GetComponent<EnergyUI>().ShowUseEnergyAnim();
            this.EnergyUI.GetComponent<EnergyUI>().ShowUseEneryTip();
        }

        void GoToNextScene()
        {
            // Loads the chapter's cut-scene scene, e.g. Chapter_2_CutScenes for chapter 2.
            SceneManager.LoadSceneAsync("Chapter_" + GlobalManager.Instance().CurrentChapterID + "_CutScenes");
        }

        /// <summary>
        /// 摄像机竖向移动到目标位置
        /// </summary>
        /// <param name="target"></param>
        void CamMoveForVertical(Vector3 target)
        {
            // The flag is set before the tween and cleared by its oncomplete callback, which
            // pauses sideways follow for the 0.5 s linear move.
            _IsCamMoveForVertical = true;
            Hashtable hash = new Hashtable();
            hash.Add("position", target);
            hash.Add("oncomplete", "CamMoveUpOrDownFinished");
            hash.Add("oncompletetarget", gameObject);
            hash.Add("time", 0.5f);
            hash.Add("easeType", iTween.EaseType.linear);
            iTween.MoveTo(gameObject, hash);
        }

        void CamMoveUpOrDownFinished()
        {
            _IsCamMoveForVertical = false;
        }
    }
}
