/*
 * Checks play inside level scenes: the start of a level, the hero, the camera, the sewage water,
 * death, passing, the tutorial and pause. Most tests enter level 1_1 through InLevel. The others
 * load a scene themselves when they need another level or a kept save folder. The expected
 * positions come from the host's physics after the given waits, so changing a wait or a game speed
 * changes these numbers.
 */
using System.IO;
using System.Text.RegularExpressions;
using Xunit;
using static Tests.Host;

namespace Tests
{
    public class GameLevelTests
    {
        /// <summary>Loads level 1_1 and lets it start, then runs the script.</summary>
        public static string InLevel(string script, string save = null) => Run("scene Chapter_1_1; wait 0.1; " + script, save);

        [Fact]
        public void J17_LevelStartReadsTheSceneNameCollectsClocksAndHidesAHeldTarget()
        {
            // The save holds targets 1 to 3 of chapter 1, and this level's Target must be hidden.
            // The level label is built from the scene name Chapter_1_3.
            var output = Run("scene Chapter_1_3; wait 0.1; show LevelUI; show Target; call MainCamera get_Clocks",
                Unlocked(Chapter("1", 3, 3)));
            Assert.Contains("LevelUI on (0.00, 0.00) text=\"Level 1-3\"", output);
            Assert.Contains("Target off", output);
            Assert.Contains("returns Clock1, Clock2", output);
            Assert.Contains("[audio] MusicPlayer plays GameSceneMusic", output);
            Assert.Contains("[umeng] start level Chapter_1_3", output);
        }

        [Fact]
        public void J17_WithNoEnergyTheLevelGoesBackToChapterSelect()
        {
            // With power 0 the level loads and then Chapter Select follows; (.*\n)* allows any
            // lines in between.
            Assert.Matches("\\[scene\\] Chapter_1_1\n(.*\n)*\\[scene\\] Chapter Select", InLevel("", Save(s => s["power"] = 0)));
        }

        [Fact]
        public void J18_HeroRunsSlowsToAStopJumpsFromTheGroundAndIgnoresInputWithoutControl()
        {
            // From x 0 the hero runs 3 units in 1 s and then slides on to 3.54 after stop. The
            // second jump, pressed in the air, must leave the same arc: y is 2.13 at 0.3 s and
            // 2.88 at 0.6 s. Once IsNotControll is set, neither left nor jump moves the hero.
            var output = InLevel("right; wait 1; show WaterMan/Body; stop; wait 1; show WaterMan/Body; wait 1; call WaterMan/Body GetInteger state; jump; wait 0.3; show WaterMan/Body; wait 0.1; jump; wait 0.2; show WaterMan/Body; wait 2; set WaterMan IsNotControll true; left; jump; wait 1; show WaterMan/Body");
            Assert.Contains("Body on (3.00, 0.50)", output);
            Assert.Contains("Body on (3.54, 0.50)", output);
            Assert.Contains("GetInteger state\nreturns 0", output);
            Assert.Contains("Body on (3.54, 2.13)", output);
            Assert.Contains("Body on (3.54, 2.88)", output);
            Assert.EndsWith("Body on (3.54, 0.50)\n", output);
        }

        [Fact]
        public void J19_CameraFollowsInsideTheBandAndMovesUpAndDownAtTheMovePoints()
        {
            // The camera keeps y 0 while following to the right. Moving the hero to (8, 5) lifts
            // it to y 6, and moving him back to (8, 1) returns it to y 0.
            var output = InLevel("wait 0.5; show MainCamera; right; wait 2; stop; show MainCamera; move WaterMan 8 5; wait 1; show MainCamera; move WaterMan 8 1; wait 1; show MainCamera");
            Assert.Contains("MainCamera on (0.00, 0.00)", output);
            Assert.Matches("MainCamera on \\([1-9][.0-9]*, 0.00\\)", output);
            Assert.Matches("MainCamera on \\([.0-9]*, 6.00\\)\n", output);
            Assert.EndsWith(", 0.00)\n", output);
        }

        [Fact]
        public void J20_SewageRisesPausesDropsSwapsToBubblesAndStopsAfterThePass()
        {
            // The water rises 0.1 in 2 s. The two Pause calls hold it through the whole 3.8 s
            // wait, and it rises again within the next 0.3 s. Drop plays DropAni and Fall in place
            // of Bubbles. After IsPass the water sits at -6.80 at the end.
            var output = InLevel("wait 2; show Water; call Sewage Pause 1; call Sewage Pause 1; wait 3.8; show Water; wait 0.3; show Water; "
                + "set Sewage RaiseDistancePerTime 1; wait 2; show Sewage; show End; call Sewage Drop 2; wait 0.1; show Sewage; wait 1.1; show DropAni; "
                + "set MainCamera IsPass true; wait 2.5; show Water");
            Assert.Contains("Water on (0.00, -5.90)", output);
            Assert.Matches("Pause 1\n> wait 3.8\n> show Water\nWater on \\(0.00, -5.90\\)", output);
            Assert.Matches("wait 0.3\n> show Water\nWater on \\(0.00, -5.80\\)", output);
            Assert.Contains("  Fall off (0.00, -6.00)\n  Bubbles on", output);
            Assert.Contains("End on (60.00, -2.80)", output);
            Assert.Contains("  DropAni on (0.00, -6.00)\n  Fall on (0.00, -6.00)\n  Bubbles off", output);
            Assert.Contains("DropAni off", output);
            Assert.EndsWith("Water on (0.00, -6.80)\n  SewageTop on (0.00, -6.30)\n", output);
        }

        [Fact]
        public void J21_ASquashedHeadKillsTheHeroAndGameOverRestartsTheLevel()
        {
            // Moving Crusher to (0, 1) lands it on the hero's head at (0, 0.5). The two
            // Chapter_1_1 loads are the first entry and the restart after game over.
            var output = InLevel("move Crusher 0 1; wait 0.1; show WaterMan; wait 1");
            Assert.Contains("  Body off (0.00, 0.50)\n  PaoPaoPart off (0.00, 0.50)\n  DeathPart on", output);
            Assert.Contains("Game Over了", output);
            Assert.Equal(2, Regex.Matches(output, "\\[scene\\] Chapter_1_1").Count);
        }

        [Fact]
        public void J22_PassUsesEnergyUnlocksTheNextLevelResetsFailCountAndFadesToTheCutScene()
        {
            var folder = NewFolder();
            // The kept folder lets the saved file be read after the run. Passing from the default
            // 5 points shows point 4 lit, point 5 dark and the use animation. It also adds 1_2 and
            // resets the failCount of 2 to 0.
            var output = Run("scene Chapter_1_1; wait 0.1; set MainCamera IsPass true; wait 0.1; show EnergyUI; wait 3.5", Save(s => s["failCount"] = 2), folder);
            var saved = File.ReadAllText(Path.Combine(folder, "save.json"));
            Assert.Contains("Energy_4 on (0.00, 0.00)\n  Energy_5 off (0.00, 0.00)\n  UseAnim on (0.00, 0.00)\n  UseTip on", output);
            Assert.Contains("[umeng] finish level Chapter_1_1", output);
            Assert.Contains("[scene] Chapter_1_CutScenes", output);
            Assert.Contains("\"sub\":[\"1_1\",\"1_2\"]", saved);
            Assert.Contains("\"power\":4", saved);
            Assert.Contains("\"failCount\":0", saved);
        }

        [Fact]
        public void J23_TutorialShowsItsTextStopsControlAndWaterAndItsCloseButtonGivesControlBack()
        {
            // While the tutorial is open, holding right for 2.5 s moves neither the hero nor the
            // water. Once it is closed, the hero covers 3 units in 1 s.
            var output = InLevel("call MainCamera ShowTutorial 3; wait 0.1; show Tutorial/Text; right; wait 2.5; show WaterMan/Body; show Water; click Tutorial/CloseBtn; wait 1; show Tutorial; show WaterMan/Body");
            Assert.Contains("Text on (0.00, 0.00) text=\"Clocks hold the water back for a while.\"", output);
            Assert.Contains("Body on (0.00, 0.50)", output);
            Assert.Contains("Water on (0.00, -6.00)", output);
            Assert.Contains("Tutorial off", output);
            Assert.Contains("Body on (3.00, 0.50)", output);

            // With target "1" added to chapter 1's held list, ShowTutorial 2 leaves Tutorial off.
            output = Run("scene Chapter_1_1; wait 0.1; call MainCamera ShowTutorial 2; show Tutorial", Save(s => s["unlock"][0]["getTarget"].Add("1")));
            Assert.Contains("Tutorial off", output);
        }

        [Fact]
        public void J24_PauseStopsTimeResumeRestartsItAndQuitGoesToMainScene()
        {
            // While paused, a held right key for 1 s leaves the hero at x 0. The "pause" command
            // logs its line and shows the pause canvas. Quit loads MainScene, which goes on to
            // Chapter Select.
            var output = InLevel("call MainCamera Pause; right; wait 1; show PauseCanvas; show WaterMan/Body; call MainCamera Resume; wait 1; show PauseCanvas; show WaterMan/Body; "
                + "pause; show PauseCanvas; call MainCamera Quit; wait 0.1");
            Assert.Contains("PauseCanvas on", output);
            Assert.Contains("Body on (0.00, 0.50)", output);
            Assert.Contains("PauseCanvas off", output);
            Assert.Contains("Body on (3.00, 0.50)", output);
            Assert.Matches("> pause\n暂停了\n> show PauseCanvas\nPauseCanvas on", output);
            Assert.Contains("[scene] MainScene\n[scene] Chapter Select", output);
        }
    }
}
