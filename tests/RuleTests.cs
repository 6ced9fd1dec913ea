/*
 * Checks the game's rules for energy refills, the daily ad count, locked chapters, unlocking the
 * next level and game over. Each test writes a save with chosen values, runs a short script
 * through Host.Run or InLevel, and reads the printed save or log. Several cases mirror the flow
 * tests with the boundary values changed.
 */
using System.Globalization;
using System.Text.RegularExpressions;
using Xunit;
using static Tests.GameLevelTests;
using static Tests.Host;

namespace Tests
{
    public class EnergyRules
    {
        /// <summary>
        /// The replenishTime value is parsed with the invariant culture so that the dot reads as a
        /// decimal point.
        /// </summary>
        private static double SavedReplenishTime(string output) =>
            double.Parse(Regex.Match(output, "\"replenishTime\":([0-9.]+)").Groups[1].Value, CultureInfo.InvariantCulture);

        [Fact]
        public void PointsThatFellDueWhileAwayAreAddedAndTheNextRefillMovesOn()
        {
            // With one point due 1900 s ago and 1800 s per point, a second point fell due 100 s
            // ago, so power goes from 1 to 3. The next point is 1700 s away, which the label shows
            // as 0:28: plus some seconds.
            var output = Run("wait 1.1; show CountDown; save", Save(s => { s["power"] = 1; s["replenishTime"] = Now - 1900; }));
            Assert.Contains("\"power\":3", output);
            Assert.Matches("Time on \\(0.00, 0.00\\) text=\"0:28:[0-9]+\"", output);
        }

        [Fact]
        public void EnergyStopsAtFiveAndTheClockStops()
        {
            // Four intervals are overdue, but power stops at 5 and replenishTime is written as
            // 0.0.
            var output = Run("click TestAddEnergy; save", Save(s => { s["power"] = 4; s["replenishTime"] = Now - 4 * 1800; }));
            Assert.Contains("补充体力后的体力值是：5", output);
            Assert.Contains("\"power\":5,\"replenishTime\":0.0", output);
        }

        [Fact]
        public void FocusReadsTheSaveAgain()
        {
            // This is the second J8 run without its 1.1 s wait. The focus event and 0.02 s must be
            // enough to light point 4.
            var script = "call Manager UpdateCountDown; call Manager UpdateCountDown; call Manager UpdateCountDown; focus; wait 0.02; show Energy_4";
            Assert.Contains("Energy_4 on", Run(script, Save(s => { s["power"] = 3; s["replenishTime"] = Now + 2; })));
        }

        [Fact]
        public void UsingEnergyFromFullStartsTheClockAndOtherwiseKeepsIt()
        {
            // The default save is full, so passing starts a new 1800 s refill, measured from some
            // moment during the run.
            var before = Now;
            var fromFull = SavedReplenishTime(InLevel("set MainCamera IsPass true; wait 0.1; save"));
            Assert.InRange(fromFull, before + 1800, Now + 1800);

            var kept = Now + 100;
            // From power 3 an existing refill time stays the same to 3 decimal places.
            var output = InLevel("set MainCamera IsPass true; wait 0.1; save", Save(s => { s["power"] = 3; s["replenishTime"] = kept; }));
            Assert.Contains("\"power\":2", output);
            Assert.Equal(kept, SavedReplenishTime(output), 3);
        }
    }

    public class AdCountRules
    {
        private static string Day(string date, int count, string script) =>
            Run(script, Save(s => { s["power"] = 3; s["date"] = date; s["addEnergyCount"] = count; }));

        [Fact]
        public void TheSameDayCountsDownAndANewDayStartsAgainFromTen()
        {
            // A count of 5 today drops to 4. A count of 0 on an older date is reset to 10 and then
            // drops to 9.
            Assert.Contains("\"addEnergyCount\":4", Day(Today, 5, "ad video; click PlayADBtn; save"));
            var output = Day("2020-01-01", 0, "ad video; click PlayADBtn; save");
            Assert.Contains("\"date\":\"" + Today + "\",\"addEnergyCount\":9,\"power\":4", output);
        }

        [Fact]
        public void NoneLeftTodayShowsMessage5AndNoAd()
        {
            // With no ads left today, Message5 shows and no ad line is printed.
            var output = Day(Today, 0, "ad video; click ADPlayAvailable; show NoPowerDialog");
            Assert.Contains("Message5 on", output);
            Assert.DoesNotContain("[ad]", output);
        }

        [Fact]
        public void NoAdReadyShowsOnlyMessage2()
        {
            // No ad was made ready, so exactly one message, Message2, may be visible.
            var output = Day("", 10, "click PlayADBtn; wait 0.02; show NoPowerDialog");
            Assert.Contains("NoPowerDialog on", output);
            Assert.Contains("Message2 on (0.00, 0.00) text=\"No ad is ready", output);
            Assert.Single(Regex.Matches(output, "Message. on"));
        }

        [Fact]
        public void AFullScreenAdThatFailsStillGivesThePoint()
        {
            // A failed full-screen ad still adds the point.
            var output = Day("", 10, "ad fullscreen; ad fail; click PlayADBtn; save");
            Assert.Contains("[ad] FullScreen ad played: AddEnergy", output);
            Assert.Contains("\"power\":4", output);
        }
    }

    public class LockedChapterRules
    {
        [Fact]
        public void Chapter3ShowsMessage4WhenChapter2IsFullyDone()
        {
            // With chapters 1 and 2 both fully done, chapter 3 shows Message4 instead of Message3.
            var output = Run("release ChapterBtn3; wait 0.02; show NoPowerDialog", Unlocked(Chapter("1", 10, 10), Chapter("2", 10, 10)));
            Assert.Contains("Message3 off", output);
            Assert.Contains("Message4 on (0.00, 0.00) text=\"More chapters are coming soon.\"", output);
        }

        [Fact]
        public void NoMessageWhileThePreviousChapterIsNotCleared()
        {
            // Chapter 1 has 9 of its 10 levels, so neither locked button opens the dialog or loads
            // a scene.
            var output = Run("release ChapterBtn2; release ChapterBtn3; show NoPowerDialog", Unlocked(Chapter("1", 9, 10)));
            Assert.Contains("NoPowerDialog off", output);
            Assert.DoesNotContain("[scene] Chapter_", output);
        }
    }

    public class UnlockNextLevelRules
    {
        [Fact]
        public void AnUnlockedNextLevelIsNotAddedAgainAndFailCountStays()
        {
            // When 1_2 is already open it is not added again, and failCount keeps its 2, unlike
            // J22.
            var output = InLevel("set MainCamera IsPass true; wait 0.1; save", Save(s => { s["unlock"][0]["sub"].Add("1_2"); s["failCount"] = 2; }));
            Assert.Contains("1_2已解锁", output);
            Assert.Contains("\"sub\":[\"1_1\",\"1_2\"]", output);
            Assert.Contains("\"failCount\":2", output);
        }

        [Fact]
        public void TheLastLevelUnlocksNothing()
        {
            // The next-level log line ends empty after the last level, and no unlock line follows.
            var output = Run("scene Chapter_1_10; wait 0.1; set MainCamera IsPass true; wait 0.1", Unlocked(Chapter("1", 10, 0)));
            Assert.Contains("下一关是\n", output);
            Assert.DoesNotContain("增加解锁记录", output);
        }
    }

    public class GameOverRules
    {
        /// <summary>
        /// Sets up a state where the hero is at a revive point, with the camera at x 10 and the
        /// water at y 1.
        /// </summary>
        private const string AtCheckPoint = "set MainCamera NearRelivePoint CheckPoint; set MainCamera CameraPosition 10,0,-10; set MainCamera SewagePosition 0,1,0; ";

        [Fact]
        public void BeforeACheckPointTheSecondGameOverInARowPlaysAnAdFirst()
        {
            // Four loads means the first entry plus three restarts, with only one ad shown. The
            // log must show the ad's end line before the start line.
            var output = InLevel("ad video; call MainCamera GameOver; wait 0.1; call MainCamera GameOver; wait 0.1; call MainCamera GameOver; wait 0.1");
            Assert.Equal(4, Regex.Matches(output, "\\[scene\\] Chapter_1_1").Count);
            Assert.Single(Regex.Matches(output, "\\[ad\\] Video ad played: PreReliveGameOver"));
            Assert.Matches("PreReliveGameOver\n复活点前Game Over广告播放结束\n开始了\n", output);
        }

        [Fact]
        public void AtACheckPointAFreeReviveBringsHeroCameraAndWaterBack()
        {
            // The free revive puts the hero at (12, 0.5) and leaves the camera and water at x 10
            // and a bit more. The default count of 3 becomes 2.
            var output = InLevel(AtCheckPoint + "move Crusher 0 1; wait 1.2; show WaterMan/Body; show MainCamera; show Water; save");
            Assert.Contains("重生", output);
            Assert.Contains("Body on (12.00, 0.50)", output);
            Assert.Matches("MainCamera on \\(10.[0-9]+, 0.00\\)", output);
            Assert.Matches("Water on \\(10.[0-9]+, -5.00\\)", output);
            Assert.Contains("\"freeReliveCount\":2", output);
        }

        [Fact]
        public void WithNoReviveLeftTheDialogNeedsAnAdAndItsAdRefillsTheCount()
        {
            var save = Save(s => s["freeReliveCount"] = 0);
            var output = InLevel(AtCheckPoint + "ad video; call MainCamera GameOver; wait 0.1; show ReliveDialog; ad show GetFreeRelive; show ReliveDialog; save", save);
            Assert.Contains("ReliveDialog on (0.00, 0.00)\n  ReliveMsg on (0.00, 0.00) text=\"Watch an ad", output);
            Assert.Contains("获取复活次数广告关闭\n重生", output);
            Assert.Contains("ReliveDialog off", output);
            Assert.Contains("\"freeReliveCount\":2", output);

            // The same save with no ad made ready loads the level a second time.
            output = InLevel(AtCheckPoint + "call MainCamera GameOver; wait 0.1; show ReliveDialog", save);
            Assert.Equal(2, Regex.Matches(output, "\\[scene\\] Chapter_1_1").Count);
        }
    }
}
