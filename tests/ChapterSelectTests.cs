/*
 * Runs the built host on a scripted list of commands and checks the log it prints and the save it
 * writes, for the first start and for the chapter map. Each test builds its save with Save,
 * Unlocked and Chapter, or passes none so that the host starts from its own default. The
 * assertions match the echoed commands ("> ..."), the "[scene]", "[audio]" and "[ad]" lines, and
 * the "Name on|off (x, y)" lines printed by show, where child objects follow indented by two
 * spaces.
 */
using System.IO;
using System.Text.RegularExpressions;
using Xunit;
using static Tests.Host;

namespace Tests
{
    public class StartTests
    {
        [Fact]
        public void J0_FirstStartMakesTheSaveFromTheDefaultAndOpensChapterSelect()
        {
            // Passing a folder keeps Run from deleting it, so the save.json that the host wrote
            // from its default can still be read after the run.
            var folder = NewFolder();
            var output = Run("save", folder: folder);
            Assert.Contains("[scene] MainScene\n[scene] Chapter Select", output);
            Assert.Contains("\"power\":5", output);
            Assert.Contains("\"freeReliveCount\":3", File.ReadAllText(Path.Combine(folder, "save.json")));
        }

        [Fact]
        public void J0_LaterStartsLoadTheSavedFile()
        {
            // Music is off in this save, so no UIMusic play line may appear, and the printed save
            // must carry the loaded power of 2.
            var output = Run("save", Save(s => { s["power"] = 2; s["music"] = false; }));
            Assert.Contains("\"power\":2", output);
            Assert.DoesNotContain("plays UIMusic", output);
        }
    }

    public class ChapterSelectTests
    {
        [Fact]
        public void J1_MapShowsUnlockedChaptersPlacesButtonsAndChecksAdsEvery5Seconds()
        {
            // Chapter 1 is fully done and chapter 2 is open, so chapter 2 shows Normal with its
            // Lock off. Chapter 3 is absent from the save and shows Lock on.
            var output = Run("show Chapter2; show Chapter3/Chapter/Lock; show ChapterBtn1; show GameCenter; ad video; wait 4.5; show ADPlayAvailable; wait 0.6; show ADPlayAvailable",
                Unlocked(Chapter("1", 10, 10), Chapter("2", 1, 0)));
            Assert.Contains("Normal on", output);
            Assert.Contains("  Lock off", output);
            Assert.Contains("Lock on", output);
            Assert.Contains("ChapterBtn1 on (352.00, 432.00)", output);
            Assert.Contains("GameCenter off", output);
            // The check at 4.5 s must still read off and the one at 5.1 s must read on. Because
            // [^>] cannot cross an echoed command, the off line is tied to the show just before
            // wait 0.6.
            Assert.Matches("ADPlayAvailable off[^>]*> wait 0.6[^>]*> show ADPlayAvailable\nADPlayAvailable on", output);
        }

        [Fact]
        public void J2_PressAndReleaseEnterTheChapterThroughItsTitleFilm()
        {
            // With no save given, the host's default save sends this release to the title film
            // scene. The filmShown save in the next test sends it to Level Select instead.
            var output = Run("press ChapterBtn1; show Chapter1/Chapter; release ChapterBtn1; show Chapter1/Chapter; wait 1");
            Assert.Contains("Normal off (-4.00, 1.00)\n  Press on", output);
            Assert.Contains("Normal on (-4.00, 1.00)\n  Press off", output);
            Assert.Contains("[scene] Chapter_1_Title_Film", output);
        }

        [Fact]
        public void J2_WithTheFilmShownTheChapterOpensLevelSelect()
        {
            var output = Run("release ChapterBtn1; wait 1", Unlocked(Chapter("1", 1, 0, filmShown: true)));
            Assert.Contains("[scene] Level Select", output);
        }

        [Fact]
        public void J2_WithNoEnergyTheNoPowerDialogShowsMessage1()
        {
            // Power 0 opens only the dialog with Message1, and no Chapter_1 scene loads.
            var output = Run("release ChapterBtn1; wait 1; show NoPowerDialog", Save(s => s["power"] = 0));
            Assert.Contains("NoPowerDialog on", output);
            Assert.Contains("Message1 on (0.00, 0.00) text=\"No energy left.", output);
            Assert.DoesNotContain("[scene] Chapter_1", output);
        }

        [Fact]
        public void J3_LockedChapterShowsMessage3ForThePreviousChaptersTargetsAndNeverStarts()
        {
            // Chapter 2 is missing from the save, and chapter 1 has all 10 levels but only 3 of
            // its targets. Message3 therefore names chapter 1, Press is off again after release,
            // and no scene loads.
            var output = Run("press ChapterBtn2; release ChapterBtn2; wait 1; show NoPowerDialog; show Chapter2/Chapter/Press", Unlocked(Chapter("1", 10, 3)));
            Assert.Contains("Message3 on (0.00, 0.00) text=\"Collect every target of chapter 1 ", output);
            Assert.Contains("Press off", output);
            Assert.DoesNotContain("[scene] Chapter_2", output);
        }

        [Theory]
        [InlineData("PlayADBtn")]
        [InlineData("ADPlayAvailable")]
        public void J4_AnAdCountsTodayAndGivesOneEnergyWithItsEffect(string button)
        {
            // Both buttons give the same reward. From power 3 the save ends at 4, the date becomes
            // today and the day's count becomes 9, in that key order.
            var output = Run("ad video; click " + button + "; show Effect_4; save", Save(s => s["power"] = 3));
            Assert.Contains("[ad] Video ad played: AddEnergy", output);
            Assert.Contains("Effect_4 on", output);
            Assert.Contains("[audio] EnergyBar plays", output);
            Assert.Contains("\"date\":\"" + Today + "\",\"addEnergyCount\":9,\"power\":4", output);
        }

        [Fact]
        public void J5_FunnyGameShowsItsAdAndPutsTheVolumeBackWithoutCounting()
        {
            // FunnyGame plays a full-screen ad that gives nothing. The volume is back at 0.5, and
            // the date and count stay at the empty date and 10.
            var output = Run("ad fullscreen; click FunnyGame; show MusicPlayer; save");
            Assert.Contains("[ad] FullScreen ad played: FunnyGame", output);
            Assert.Contains("MusicPlayer on (0.00, 0.00) volume=0.5", output);
            Assert.Contains("\"date\":\"\",\"addEnergyCount\":10", output);
        }

        [Fact]
        public void J6_SettingsSyncTheIconsAndToggleMusicAndSound()
        {
            // The saved music setting is off, so the Music button shows its Off child. The first
            // Music click still makes a click sound. The second click makes none because Sound was
            // turned off in between.
            var output = Run("click Setting; show SettingDialog/Music; click Music; click Sound; click Music; click CloseSetting; show SettingDialog; save",
                Save(s => s["music"] = false));
            Assert.Contains("Music on (0.00, 0.00) volume=1\n  On off (0.00, 0.00)\n  Off on", output);
            Assert.Contains("> click Music\n[audio] Music plays\n[audio] MusicPlayer plays UIMusic", output);
            Assert.Contains("> click Music\n[audio] MusicPlayer stops", output);
            Assert.Contains("SettingDialog off", output);
            Assert.Contains("\"sound\":false,\"music\":false", output);
        }

        [Fact]
        public void J7_LinksOpenTheirUrlsAndGameCenterShowsAchievements()
        {
            // Nothing is opened; the host prints the URL or screen each button would open.
            var output = Run("click FaceBook; click Twitter; click GameCenter");
            Assert.Contains("[url] would open https://www.facebook.com/samplestudio", output);
            Assert.Contains("[url] would open https://twitter.com/SampleStudio1", output);
            Assert.Contains("[game center] would open the achievements screen", output);
        }

        [Fact]
        public void J8_EnergyBarCountsDownToTheNextPointAndUpdateCountDownCutsTheWait()
        {
            // 3725 s is 1 h 2 min 5 s. After process start and the 1.1 s wait the label reads 1:2:
            // plus 0 to 4 seconds, with no zero padding.
            var output = Run("wait 1.1; show EnergyBar; call Manager UpdateCountDown; call Manager UpdateCountDown; call Manager UpdateCountDown; wait 1.1; show Energy_4; show Sleep",
                Save(s => { s["power"] = 3; s["replenishTime"] = Now + 3725; }));
            Assert.Contains("Energy_3 on", output);
            Assert.Contains("Energy_4 off", output);
            Assert.Contains("WakeUp off", output);
            Assert.Matches("Time on \\(0.00, 0.00\\) text=\"1:2:[0-4]\"", output);
            Assert.Contains("减少补充体力的时间", output);

            // With the refill 2 s away, three UpdateCountDown calls and a 1.1 s wait are enough to
            // light the fourth point.
            output = Run("call Manager UpdateCountDown; call Manager UpdateCountDown; call Manager UpdateCountDown; wait 1.1; show Energy_4",
                Save(s => { s["power"] = 3; s["replenishTime"] = Now + 2; }));
            Assert.Contains("Energy_4 on", output);
        }

        [Fact]
        public void J9_ThreeTapsEndTheTutorialForGood()
        {
            var folder = NewFolder();
            // The kept folder lets the second Run load the save written here, and the tutorial
            // must stay hidden there as well.
            var output = Run("click EnergyTutorial; show Step_2; click EnergyTutorial; show Step_3; click EnergyTutorial; show EnergyTutorial", folder: folder);
            Assert.Contains("Step_2 on", output);
            Assert.Contains("Step_3 on", output);
            Assert.Contains("EnergyTutorial off", output);
            Assert.Contains("\"isShowTutorial\":true", File.ReadAllText(Path.Combine(folder, "save.json")));
            Assert.Contains("EnergyTutorial off", Run("wait 0.1; show EnergyTutorial", folder: folder));
        }

        [Fact]
        public void J10_ATouchHidesTheDialogAndItsMessages()
        {
            var output = Run("release ChapterBtn1; touch; show NoPowerDialog", Save(s => s["power"] = 0));
            Assert.Contains("隐藏提示框", output);
            Assert.Contains("NoPowerDialog off", output);
            Assert.Contains("Message1 off", output);
        }

        [Fact]
        public void J11_TestButtonsAddEnergyAndUnlockChapter2Once()
        {
            // Each TestUnlock reloads Chapter Select, so together with the first start there are 3
            // loads. The wait 0.1 lets each load finish before the next click.
            var output = Run("click TestAddEnergy; click TestUnlock; wait 0.1; click TestUnlock; wait 0.1; show Chapter2/Chapter/Lock; save", Save(s => s["power"] = 3));
            Assert.Contains("补充体力成功，补充体力后的体力值是：4", output);
            Assert.Equal(3, Regex.Matches(output, "\\[scene\\] Chapter Select").Count);
            Assert.Contains("Lock off", output);
            // The second unlock must not add a second chapter 2 entry.
            Assert.Single(Regex.Matches(output, "\"name\":\"2\""));
        }
    }
}
