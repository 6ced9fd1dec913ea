/*
 * Checks the level list of chapter 1, entered from Chapter Select with a save whose film has
 * already been shown. The first wait 1 in InLevelSelect covers the move to Level Select, and the
 * wait 0.1 lets that scene start. The cleared and targets arguments set how many levels are open
 * and how many targets are held.
 */
using Xunit;
using static Tests.Host;

namespace Tests
{
    public class LevelSelectTests
    {
        /// <summary>Enters chapter 1 (its film already shown) from Chapter Select, then runs the script.</summary>
        private static string InLevelSelect(string script, int cleared = 1, int targets = 0) =>
            Run("release ChapterBtn1; wait 1; wait 0.1; " + script, Unlocked(Chapter("1", cleared, targets, filmShown: true)));

        [Fact]
        public void J12_OnlyTheUnlockedLevelsAreOfferedWithTheirScenes()
        {
            // With 3 levels cleared, buttons 1 to 3 are offered, button 4 is not, and button 3
            // opens Chapter_1_3.
            var output = InLevelSelect("show LevelBtn_3; show LevelBtn_4; click LevelBtn_3; wait 1", cleared: 3);
            Assert.Contains("LevelBtn_3 on", output);
            Assert.Contains("LevelBtn_4 off", output);
            Assert.Contains("[scene] Chapter_1_3", output);
        }

        [Fact]
        public void J13_WithNoEnergyALevelLeadsBackToChapterSelect()
        {
            // Power 1 is used up by passing level 1. Back in Level Select, the next level click
            // must end in Chapter Select with nothing after it.
            var output = Run("release ChapterBtn1; wait 1; wait 0.1; click LevelBtn_1; wait 1; wait 0.1; set MainCamera IsPass true; wait 4; scene Level Select; wait 0.1; click LevelBtn_1; wait 1",
                Save(s => { s["power"] = 1; s["unlock"][0]["isShowFilm"] = true; }));
            Assert.Contains("[scene] Chapter_1_CutScenes", output);
            Assert.EndsWith("> click LevelBtn_1\n[audio] LevelBtn_1 plays\n> wait 1\n[scene] Chapter Select\n", output);
        }

        [Fact]
        public void J14_BackFadesToChapterSelect()
        {
            Assert.Contains("> click Back\n[audio] Back plays\n> wait 1\n[scene] Chapter Select", InLevelSelect("click Back; wait 1"));
        }

        [Fact]
        public void J15_ShowTargetGivesTheChaptersCollectedTargets()
        {
            // The text shows the 2 held targets against the targetCount of 10 set by Chapter.
            Assert.Contains("TargetDialog on (0.00, 0.00)\n  Text on (0.00, 0.00) text=\"2/10\"", InLevelSelect("click ShowTarget; show TargetDialog", targets: 2));
        }

        [Fact]
        public void J16_AnUnlockLevelAdUnlocksTheNextLockedLevel()
        {
            // With 1_1 and 1_2 open, the ad adds 1_3 and the music volume is back at 0.5.
            var output = InLevelSelect("ad video; click UnlockLevel; show LevelBtn_3; show MusicPlayer; save", cleared: 2);
            Assert.Contains("解锁关卡1_3", output);
            Assert.Contains("LevelBtn_3 on", output);
            Assert.Contains("volume=0.5", output);
            Assert.Contains("\"sub\":[\"1_1\",\"1_2\",\"1_3\"]", output);
        }

        [Fact]
        public void UnlockLevelAd_UnlocksOneLevelAnAdAndNoneWhenAllAreOpenOrTheAdFails()
        {
            // A failed ad unlocks nothing. Each of the next two good ads adds exactly one level,
            // 1_2 and then 1_3.
            var output = InLevelSelect("ad video; ad fail; click UnlockLevel; show LevelBtn_2; ad ok; click UnlockLevel; click UnlockLevel; save");
            Assert.Contains("LevelBtn_2 off", output);
            Assert.Contains("\"sub\":[\"1_1\",\"1_2\",\"1_3\"]", output);

            // With all 10 levels open, the ad must unlock nothing and throw nothing.
            output = InLevelSelect("ad video; click UnlockLevel; save", cleared: 10);
            Assert.DoesNotContain("解锁关卡", output);
            Assert.DoesNotContain("Exception", output);
        }
    }
}
