/*
 * Builds each scene's objects in code. Register hands Engine a builder method under each scene
 * name. Each builder creates named objects, attaches the game's scripts and fills their public
 * fields. Make parents, places and activates an object; Part, Button, ControlBtn and Label wrap it
 * for common shapes. Which objects start inactive is part of the starting state the scripts meet.
 * Every level scene uses the same builder, so all levels share one layout.
 */
using System.Collections.Generic;
using com.selredor.salvation.common;
using UnityEngine;
using UnityEngine.UI;
using ChapterSelect = com.selredor.salvation.scene.chapterselectscene;
using GameScene = com.selredor.salvation.scene.gamescene;
using LevelSelect = com.selredor.salvation.scene.levelselectscene;
using MainScene = com.selredor.salvation.scene.mainscene;

namespace example
{
    /// <summary>
    /// The scenes' objects, named and set up as the scripts' fields and Find calls expect. No art: blank placeholders.
    /// </summary>
    public static class Scenes
    {
        /// <summary>
        /// Layer numbers shared between level objects and the hero's masks: ground and platform use
        /// GroundLayer, the crusher uses ConstrictLayer.
        /// </summary>
        private const int GroundLayer = 8;
        private const int ConstrictLayer = 9;

        public static void Register()
        {
            // MainScene is just a 'Main' object carrying its Manager script.
            Engine.RegisterScene("MainScene", () => Make("Main").AddComponent<MainScene.Manager>());
            Engine.RegisterScene("Chapter Select", ChapterSelectScene);
            Engine.RegisterScene("Level Select", LevelSelectScene);
            // Each level of chapters 1 to 3 in the Levels data gets a scene named 'Chapter_' plus
            // its ID, so level '5' becomes 'Chapter_5'. All three chapter IDs must exist in that
            // data.
            foreach (var chapterId in new[] { "1", "2", "3" })
            {
                foreach (var level in LevelManager.Instance().GetChapterByChapterID(chapterId).Level)
                {
                    Engine.RegisterScene("Chapter_" + level, GameLevelScene);
                }
            }
        }

        private static GameObject Make(string name, GameObject parent = null, float x = 0, float y = 0, bool active = true)
        {
            var go = new GameObject(name);
            // The parent is set before localPosition, so x and y are relative to the parent, or
            // world coordinates when there is no parent. Activation is applied last.
            if (parent != null) go.transform.parent = parent.transform;
            go.transform.localPosition = new Vector3(x, y, 0);
            go.SetActive(active);
            return go;
        }

        /// <summary>
        /// An empty child placed at its parent's origin.
        /// </summary>
        private static Transform Part(string name, GameObject parent, bool active = true) => Make(name, parent, active: active).transform;

        private static T Button<T>(string name, GameObject parent = null, bool active = true) where T : Component
        {
            var go = Make(name, parent, active: active);
            // Every button gets an AudioSource on the same object as its script.
            go.AddComponent<AudioSource>();
            return go.AddComponent<T>();
        }

        private static ChapterSelect.ControlBtn ControlBtn(string name, ChapterSelect.ControlBtn.BTN_TYPE type, GameObject parent = null)
        {
            // ControlBtn objects are always created active. One that must start hidden is
            // deactivated afterwards, as PlayADBtn is.
            var button = Button<ChapterSelect.ControlBtn>(name, parent);
            button.BtnType = type;
            return button;
        }

        private static GameObject Label(string name, GameObject parent, string key, bool active = true)
        {
            var go = Make(name, parent, active: active);
            go.AddComponent<Text>();
            // The key is set now; Localization writes the looked-up text into this Text on its
            // first Update.
            go.AddComponent<Localization>().Key = key;
            return go;
        }

        private static GameObject MainCamera()
        {
            var cam = Make("MainCamera");
            // Sits at z -10 with the 'MainCamera' tag. GameLevelScene also puts its level Manager
            // on this object.
            cam.transform.localPosition = new Vector3(0, 0, -10);
            cam.tag = "MainCamera";
            cam.AddComponent<Camera>();
            return cam;
        }

        private static void ChapterSelectScene()
        {
            MainCamera();
            // The canvas is created with a RectTransform and placed at (640, 360).
            var canvasObject = new GameObject("Canvas", typeof(RectTransform));
            canvasObject.transform.localPosition = new Vector3(640, 360, 0);
            var canvas = canvasObject.AddComponent<Canvas>();

            // The chapters on the map, locked until Chapter.Start says otherwise, and a button over each.
            for (int c = 1; c <= 3; c++)
            {
                // Map targets sit at x = 4c - 8, i.e. -4, 0 and 4, all at y 1. Each target has a
                // 'Chapter' child holding the script. ChaperID is the field's own spelling.
                var target = Make("Chapter" + c, null, 4 * c - 8, 1);
                var chapter = Make("Chapter", target).AddComponent<ChapterSelect.Chapter>();
                chapter.ChaperID = c.ToString();
                // Normal and Press start hidden; Lock starts shown.
                chapter.ButtonImageNormal = Part("Normal", chapter.gameObject, false);
                chapter.ButtonImagePress = Part("Press", chapter.gameObject, false);
                chapter.Lock = Part("Lock", chapter.gameObject);
                // Built without Make so it has a RectTransform and an AudioSource from creation.
                // It sits under the canvas, and its UpdatePosition targets the chapter's map
                // object.
                var button = new GameObject("ChapterBtn" + c, typeof(RectTransform), typeof(AudioSource));
                button.transform.parent = canvasObject.transform;
                var place = button.AddComponent<ChapterSelect.UpdatePosition>();
                place.canvas = canvas;
                place.Target = target.transform;
                button.AddComponent<ChapterSelect.ControlBtn>().BtnType = ChapterSelect.ControlBtn.BTN_TYPE.SelectChapter;
            }

            var energyBar = Make("EnergyBar");
            energyBar.AddComponent<AudioSource>();
            var energy = energyBar.AddComponent<ChapterSelect.EnergyManager>();
            // All five slots and WakeUp start shown. Sleep, CountDown, PlayADSprite and PlayADBtn
            // start hidden. CountDown holds a 'Time' Text child.
            energy.Energy_1 = Part("Energy_1", energyBar);
            energy.Energy_2 = Part("Energy_2", energyBar);
            energy.Energy_3 = Part("Energy_3", energyBar);
            energy.Energy_4 = Part("Energy_4", energyBar);
            energy.Energy_5 = Part("Energy_5", energyBar);
            energy.WakeUpState = Part("WakeUp", energyBar);
            energy.SleepState = Part("Sleep", energyBar, false);
            energy.CountDown = Part("CountDown", energyBar, false);
            Make("Time", energy.CountDown.gameObject).AddComponent<Text>();
            energy.PlayADSprite = Part("PlayADSprite", energyBar, false);
            energy.PlayADBtn = ControlBtn("PlayADBtn", ChapterSelect.ControlBtn.BTN_TYPE.PlayAD, energyBar).transform;
            // ControlBtn has no active flag, so this button is hidden after creation.
            energy.PlayADBtn.gameObject.SetActive(false);

            var manager = Make("Manager").AddComponent<ChapterSelect.Manager>();
            manager.AddEnergyEffect = new List<Transform>();
            // Five hidden effects, Effect_1 to Effect_5, kept in that order under the energy bar.
            for (int i = 1; i <= 5; i++) manager.AddEnergyEffect.Add(Part("Effect_" + i, energyBar, false));
            manager.ADPlayAvailable = ControlBtn("ADPlayAvailable", ChapterSelect.ControlBtn.BTN_TYPE.PlayAD2).transform;
            manager.ADPlayDisavailable = Part("ADPlayDisavailable", null);
            ControlBtn("Setting", ChapterSelect.ControlBtn.BTN_TYPE.Setting);
            // The settings dialog starts hidden. Its Music and Sound toggles each hold a shown
            // 'On' child and a hidden 'Off' child.
            var setting = Make("SettingDialog", null, active: false);
            manager.SettingDialog = setting.transform;
            foreach (var (name, type) in new[] { ("Music", ChapterSelect.ControlBtn.BTN_TYPE.Music), ("Sound", ChapterSelect.ControlBtn.BTN_TYPE.Sound) })
            {
                var toggle = ControlBtn(name, type, setting).gameObject;
                Part("On", toggle);
                Part("Off", toggle, false);
            }
            ControlBtn("CloseSetting", ChapterSelect.ControlBtn.BTN_TYPE.CloseSetting, setting);
            ControlBtn("FaceBook", ChapterSelect.ControlBtn.BTN_TYPE.FaceBook, setting);
            ControlBtn("Twitter", ChapterSelect.ControlBtn.BTN_TYPE.Twitter, setting);
            manager.GameCenterBtn = ControlBtn("GameCenter", ChapterSelect.ControlBtn.BTN_TYPE.GameCenter, setting).transform;
            var dialog = Make("NoPowerDialog", null, active: false);
            manager.NoPowerDialog = dialog.transform;
            // Five hidden labels, Message1 to Message5, each using its own name as the
            // localization key.
            for (int i = 1; i <= 5; i++) Label("Message" + i, dialog, "Message" + i, false);
            ControlBtn("FunnyGame", ChapterSelect.ControlBtn.BTN_TYPE.FunnyGame);
            ControlBtn("TestAddEnergy", ChapterSelect.ControlBtn.BTN_TYPE.TestAddEnergy);
            ControlBtn("TestUnlock", ChapterSelect.ControlBtn.BTN_TYPE.TestUnlock);

            var tutorial = Make("EnergyTutorial").AddComponent<ChapterSelect.EnergyTutorial>();
            // Only Step_1 of the tutorial starts shown.
            tutorial.Step_1 = Part("Step_1", tutorial.gameObject);
            tutorial.Step_2 = Part("Step_2", tutorial.gameObject, false);
            tutorial.Step_3 = Part("Step_3", tutorial.gameObject, false);
        }

        private static void LevelSelectScene()
        {
            MainCamera();
            var manager = Make("Manager").AddComponent<LevelSelect.Manager>();
            manager.LevelBtns = new List<LevelSelect.LevelBtn>();
            // Ten level buttons, LevelBtn_1 to LevelBtn_10, all hidden at start and listed in that
            // order.
            for (int i = 1; i <= 10; i++) manager.LevelBtns.Add(Button<LevelSelect.LevelBtn>("LevelBtn_" + i, null, false));
            manager.TargetDialog = Part("TargetDialog", null, false);
            // The target dialog starts hidden and holds a 'Text' child.
            Make("Text", manager.TargetDialog.gameObject).AddComponent<Text>();
            Button<LevelSelect.Button>("Back").BtnType = LevelSelect.Button.BTN_TYPE.Back;
            Button<LevelSelect.Button>("ShowTarget").BtnType = LevelSelect.Button.BTN_TYPE.ShowTarget;
            Button<LevelSelect.Button>("UnlockLevel").BtnType = LevelSelect.Button.BTN_TYPE.UnlockLevel;
        }

        /// <summary>
        /// One layout for every level: ground with a raised platform, a crusher above the start, a checkpoint,
        /// two clocks, the target, the hero, the sewage below and the camera holding the level's Manager.
        /// </summary>
        private static void GameLevelScene()
        {
            // Ground is 200 by 1 at y -0.5; the platform is 4 by 1 at (8, 3.5). Both are on
            // GroundLayer.
            var ground = Make("Ground", null, 0, -0.5f);
            ground.layer = GroundLayer;
            ground.AddComponent<Collider2D>().size = new Vector2(200, 1);
            var platform = Make("Platform", null, 8, 3.5f);
            platform.layer = GroundLayer;
            platform.AddComponent<Collider2D>().size = new Vector2(4, 1);
            // The crusher sits at (0, 10), straight above the hero's start at x 0, on
            // ConstrictLayer.
            var crusher = Make("Crusher", null, 0, 10);
            crusher.layer = ConstrictLayer;
            crusher.AddComponent<Collider2D>();
            // The checkpoint at x 12 becomes the level's only relive point.
            var checkPoint = Make("CheckPoint", null, 12, 0.5f);
            // Two objects tagged 'Clock', at x 10 and x 30, both at y 0.5.
            foreach (var (name, x) in new[] { ("Clock1", 10f), ("Clock2", 30f) }) Make(name, null, x, 0.5f).tag = "Clock";

            var hero = Make("WaterMan", null, 0, 0.5f);
            hero.AddComponent<Collider2D>();
            hero.AddComponent<Rigidbody2D>();
            var waterMan = hero.AddComponent<GameScene.WaterdropMan>();
            // Body and DeathPart both carry Animators; DeathPart starts hidden.
            waterMan.Body = Part("Body", hero);
            waterMan.Body.gameObject.AddComponent<Animator>();
            waterMan.PaoPaoPart = Part("PaoPaoPart", hero);
            waterMan.DeathPart = Part("DeathPart", hero, false);
            waterMan.DeathPart.gameObject.AddComponent<Animator>();
            // GroundCheck sits 0.5 below the hero, at world y 0. WhatIsGround is 1 << 8 = 256, a
            // mask of GroundLayer alone.
            waterMan.GroundCheck = Make("GroundCheck", hero, 0, -0.5f).transform;
            waterMan.WhatIsGround = 1 << GroundLayer;
            waterMan.RunSpeed = 3;
            waterMan.JumpVelocity = 7;
            waterMan.LostGravityTimeLimit = 3;
            // LostGravityTime starts equal to its limit of 3.
            waterMan.LostGravityTime = 3;
            // Head sits 0.5 above the hero, at world y 1. Its mask is 1 << 9 = 512, ConstrictLayer
            // alone.
            Make("Head", hero, 0, 0.5f).AddComponent<GameScene.WaterManToggle>().WhatIsConstrict = 1 << ConstrictLayer;

            var cam = MainCamera();
            var manager = cam.AddComponent<GameScene.Manager>();
            manager.WaterMan = hero.transform;
            // Follow points are at x 2 and x 60; the camera move points are at y 3 and y 2.
            manager.StartFollowPoint = Make("StartFollowPoint", null, 2).transform;
            manager.EndFollowPoint = Make("EndFollowPoint", null, 60).transform;
            manager.CamMoveUpPoint = Make("CamMoveUpPoint", null, 0, 3).transform;
            manager.CamMoveDownPoint = Make("CamMoveDownPoint", null, 0, 2).transform;
            manager.MoveUpDistance = 6;
            manager.Bg = Make("Bg").transform;
            // Tools is empty, so this layout has no tools.
            manager.Tools = new List<Transform>();
            // The target sits at (20, 0.5), between the two clocks.
            manager.TargetObj = Make("Target", null, 20, 0.5f).transform;
            manager.RelivePoint = new List<Transform> { checkPoint.transform };
            // PauseCanvas and ReliveDialog start hidden. ReliveMsg is a localized label inside
            // ReliveDialog.
            manager.PauseCanvas = Make("PauseCanvas", null, active: false).transform;
            var levelUI = Make("LevelUI");
            manager.LevelUI = levelUI.AddComponent<Text>();
            manager.ReliveDialog = Make("ReliveDialog", null, active: false).transform;
            manager.ReliveMsg = Label("ReliveMsg", manager.ReliveDialog.gameObject, "ReliveMsg").transform;

            // The tutorial starts hidden. It holds a CloseBtn child and a label created with a
            // null key.
            var tutorial = Make("Tutorial", null, active: false);
            tutorial.AddComponent<GameScene.tutorial.Tutorial>();
            Make("CloseBtn", tutorial).AddComponent<GameScene.tutorial.CloseBtn>();
            Label("Text", tutorial, null);
            manager.Tutorial = tutorial.transform;

            var energyBar = Make("EnergyUI");
            var energy = energyBar.AddComponent<GameScene.EnergyUI>();
            energy.Energy_1 = Part("Energy_1", energyBar);
            energy.Energy_2 = Part("Energy_2", energyBar);
            energy.Energy_3 = Part("Energy_3", energyBar);
            energy.Energy_4 = Part("Energy_4", energyBar);
            energy.Energy_5 = Part("Energy_5", energyBar);
            // The use animation, which has an Animator, and the use tip both start hidden.
            energy.UseEnergyAnim = Part("UseAnim", energyBar, false);
            energy.UseEnergyAnim.gameObject.AddComponent<Animator>();
            energy.UseEnergyTip = Part("UseTip", energyBar, false);
            manager.EnergyUI = energyBar.transform;

            // The drain follows the camera; the water rises inside it towards the pipe's top edge.
            var sewage = Make("Sewage", null, 0, -6);
            var sewageManager = sewage.AddComponent<GameScene.SewageManager>();
            var water = Make("Water", sewage);
            // The water's Manager field holds the Sewage object, which carries SewageManager.
            water.AddComponent<GameScene.Sweage>().Manager = sewage.transform;
            sewageManager.SweagePart = water.transform;
            sewageManager.SewageTop = Make("SewageTop", water, 0, 0.5f).transform;
            // DropAni and Bubbles start hidden; Fall starts shown.
            sewageManager.SweageDropAni = Part("DropAni", sewage, false);
            sewageManager.SweageDropAni.gameObject.AddComponent<Animator>();
            sewageManager.FallPart = Part("Fall", sewage);
            sewageManager.Bubbles = Part("Bubbles", sewage, false);
            sewageManager.OutTop = Make("OutTop", sewage, 0, 1).transform;
            // End is a top-level object at (60, -4), at the same x as EndFollowPoint.
            sewageManager.End = Make("End", null, 60, -4).transform;
            sewageManager.Cam = cam.transform;
            manager.Sewage = sewage.transform;
        }
    }
}
