/*
 * Drives an in-game stage through Game's scripted commands and checks the live scene objects,
 * data-center values and UI texts after each step. The helpers at the top wrap the command runner.
 * Enter clears the shared Log and enters a stage, and Play appends each command's output to Log so
 * tests can search it for sound lines. Until advances time in 0.1 s waits until a condition holds.
 * Answer, Build and BossCasts combine these into quiz, construction and boss-skill sequences.
 * Every test begins with Enter, either directly or through BossCasts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Zensator;
using Zensator.DreamTower;

namespace DreamTower.Tests
{
    // Jobs 10-20: a stage entered with the player's clicks, checked on the game's objects and texts.
    public class InGameTests
    {
        /// <summary>
        /// Holds the output of every command run through Play since the last Enter, so sound and
        /// click lines can be searched after the fact; Enter clears it first.
        /// </summary>
        internal static readonly StringBuilder Log = new StringBuilder();
        internal static FtWindowManager Windows => JSingleton<FtWindowManager>.Instance;
        internal static FtScene_InGame Scene => FtScene_InGame.Instance;
        internal static FtDataCenter.NCurrentStageData Stage => FtDataCenter.Instance.CurrentStage;
        internal static FtPopup_InGame_Quiz Quiz => Windows.InGame.Popup.Quiz;
        /// <summary>
        /// Finds the point by object name, so Point(1) is ConstructPoint_1. The tests pair touch
        /// 540 585 with point 1, 840 495 with point 2 and 1080 225 with point 3.
        /// </summary>
        internal static FtConstructPoint Point(int i) => Game.Find("ConstructPoint_" + i).GetComponent<FtConstructPoint>();
        internal static List<FtAttacker> Attackers => Scene.StageActor.Attackers.ToList();
        internal static bool On(string name) => Game.Find(name) != null;
        /// <summary>
        /// Returns the first Text under the window with that object name and throws if there is
        /// none. The upgrade menu has two texts named Cost, so the second one is read with Last
        /// instead.
        /// </summary>
        internal static string Txt(Component window, string name) => window.GetComponentsInChildren<Text>().First(t => t.name == name).text;
        internal static string[] Notices() => Game.Find("HudRoot").GetComponentsInChildren<FtNoticeFont>().Select(f => f.Setting.TextFont.text).ToArray();

        internal static string Play(params string[] commands)
        {
            var s = Game.Play(commands);
            Log.Append(s);
            return s;
        }

        /// <summary>
        /// Passing closeHelp false leaves the help popup open, which keeps the game paused; the
        /// first test relies on this.
        /// </summary>
        internal static void Enter(int stage, int sub, bool closeHelp = true)
        {
            Log.Clear().Append(Game.EnterStage(stage, sub));
            if (closeHelp) Play("click Help_Close", "wait 1");
        }

        // Runs 0.1 s steps until the condition holds (at most `seconds`).
        internal static bool Until(Func<bool> done, float seconds)
        {
            for (float t = 0; t < seconds && !done(); t += 0.1f) Play("wait 0.1");
            // The condition is checked once more after the loop, so a condition met on the final
            // step still counts. For example, Until(c, 2) runs roughly twenty 0.1 s waits.
            return done();
        }

        // Clicks a right or wrong answer of the shown question once the buttons are up; returns the chosen text.
        internal static string Answer(bool right)
        {
            Assert.True(Until(() => Quiz.QuestStartComplete, 10));
            var q = Quiz.Data.CurrentQeustData;
            bool ox = q.QuestType == eDataInfoQuestType.OX;
            // OX questions have two options and others have four. The first index whose match with
            // the answer equals right is chosen, and First throws if no option fits. For example,
            // with the answer at index 2 of four, a wrong pick clicks Pick1 and a right one clicks
            // Pick3.
            int i = Enumerable.Range(0, ox ? 2 : 4).First(k => (q.GetEx(k) == q.Answer) == right);
            // Buttons are one-based (OX1/OX2, Pick1 to Pick4), and the log must confirm that the
            // click landed.
            Assert.Contains("clicked", Play($"click {(ox ? "OX" : "Pick")}{i + 1}"));
            return q.GetEx(i);
        }

        /// <summary>
        /// Touching a point opens its construct menu, and the tower button builds there; the
        /// half-second wait lets the build register before the caller checks gold or the point.
        /// </summary>
        internal static void Build(string touch, string tower = "Default_Lv1") => Play("touch " + touch, "click " + tower, "wait 0.5");

        [Fact]
        public void StageStartBuildsTheStageRowAndTheHelpPausesUntilClosed()
        {
            Enter(1, 1, false);
            // Stage 1 sub 1 reads back zero-based as stage and level index 0.
            Assert.Equal((0, 0), (Scene.DataInfo_Stage.StageIndex, Scene.DataInfo_Stage.LevelIndex));
            Assert.Equal(Game.Find("StageCameraPosition").transform.position.ToString(), FtRoot.Instance.Setting.MainCamera.transform.position.ToString());
            Assert.Single(Scene.StageGameMap.AllPath);
            Assert.Equal(8, Scene.StageGameMap.GetConstructPoints.Length);
            Assert.Equal(5, FtDestination.Instance.HeartCount);
            Assert.Equal(Scene.StageGameMap.GetDestinationPoint().ToString(), FtDestination.Instance.Position.ToString());
            // The stage starts with 200 gold, 5 hearts and wave 1; the later build and upgrade
            // arithmetic starts from this 200.
            Assert.Equal(("200", "5", "1"), (Game.Text("Tx_Gold"), Game.Text("Tx_Heart"), Game.Text("Tx_Wave")));
            Assert.Equal(Quiz.Data.CurrentQeustData.Description, Game.Text("Quiz_Description"));
            Assert.True(On("Help") && FtDataCenter.Instance.Pause);
            Assert.Equal("[  1  /  14  ]", Game.Text("TextCount"));
            string timer = Game.Text("Text_Timer");
            // Help opens on page 1 of 14. Left from page 1 wraps to page 14 (sprite HelpImage_13),
            // and two Rights from there wrap to page 2 (HelpImage_1).
            Play("click Help_Left");
            Assert.Equal(("HelpImage_13", "[  14  /  14  ]"), (Game.Find("HelpImage").GetComponent<Image>().sprite.name, Game.Text("TextCount")));
            Play("click Help_Right", "click Help_Right", "wait 2");
            // The timer text is unchanged after two seconds with help open, which shows the pause
            // holds the countdown.
            Assert.Equal(("HelpImage_1", "[  2  /  14  ]", timer), (Game.Find("HelpImage").GetComponent<Image>().sprite.name, Game.Text("TextCount"), Game.Text("Text_Timer")));
            Play("click Help_Close", "wait 3");
            Assert.False(On("Help") || FtDataCenter.Instance.Pause);
            Assert.NotEqual(timer, Game.Text("Text_Timer"));
            // Under ten seconds left the timer comes back in the warning colour, still counting down.
            var wave = Scene.StageWave;
            Assert.True(Until(() => Windows.InGame.Popup.StartProduction.Production.CheckEndAnimation, 15));
            // The text is the whole seconds left, truncated by the int cast. For example, a start
            // time of 20 with 10.6 elapsed leaves 9.4 and shows "9초".
            Assert.Equal((int)(wave.WSetting.NextWaveStartTime - wave.WTimer.NextWaveTimer) + "초", Game.Text("Text_Timer"));
        }

        [Fact]
        public void QuizRightAnswerPaysWrongOneIsRecordedAndHintPauses()
        {
            Enter(1, 1);
            // q keeps the answered question's rewards, which are checked after the quiz has moved
            // on to another question.
            var q = Quiz.Data.CurrentQeustData;
            Answer(true);
            Play("wait 0.2");
            Assert.Contains("[Sound] effect InGame_QuestCollect", Log.ToString());
            Assert.True(On("ComboEffect"));
            Assert.Equal("1", Game.Text("Combo1"));
            Play("wait 3");
            // Gold is the starting 200 plus the question's gold reward, and the score text shows
            // exactly its score reward.
            Assert.Equal(((200 + q.RewardGold).ToString(), q.RewardScore.ToString()), (Game.Text("Tx_Gold"), Game.Text("Tx_Score")));
            var w = Quiz.Data.CurrentQeustData;
            var chosen = Answer(false);
            Play("wait 3");
            Assert.Contains("[Sound] effect InGame_QuestWrong", Log.ToString());
            // A wrong answer adds no gold, keeping the total from the first answer, and resets the
            // combo to 0.
            Assert.Equal((200 + q.RewardGold, 0), (Stage.Gold, Stage.Combo));
            // The missed question is the only entry in the wrong list, and it records the text
            // that Answer clicked.
            Assert.Equal((w, chosen), (Stage.WrongQuestLst.Single(), w.SelectAnswer));
            Assert.True(Until(() => Quiz.QuestStartComplete, 10));
            Play("click Quiz_Hint", "wait 1");
            // Opening the hint pauses the game just as help does, and closing it unpauses.
            Assert.True(On("Hint") && FtDataCenter.Instance.Pause);
            Assert.Equal(Quiz.Data.CurrentQeustData.Hint, Game.Text("TextHint"));
            Play("click Hint_Close", "wait 1");
            Assert.False(On("Hint") || FtDataCenter.Instance.Pause);
        }

        [Fact]
        public void ConstructMenuBuildsWhenTheGoldSufficesElseSaysSo()
        {
            Enter(1, 1);
            Play("touch 540 585");
            var set = Game.Find("Set3");
            Assert.True(On("Window_ConstructMenu") && set != null);
            // Point 1's menu offers three towers in this order, and the texts named Cost give 100,
            // 120 and 120.
            Assert.Equal(new[] { "Default_Lv1", "Electric_Lv1", "Ice_Lv1" }, set.GetComponentsInChildren<Button>().Select(b => b.name));
            Assert.Equal(new[] { "100", "120", "120" }, set.GetComponentsInChildren<Text>().Where(t => t.name == "Cost").Select(t => t.text));
            Play("click Default_Lv1", "wait 0.5");
            // 200 minus the 100 cost leaves 100, and the new tower stands at its point's position.
            Assert.Equal(("Default_Lv1", "100"), (Point(1).MyDefender?.DataInfo_Defender.Name, Game.Text("Tx_Gold")));
            Assert.Equal(Point(1).transform.position.ToString(), Point(1).MyDefender.transform.position.ToString());
            Play("touch 840 495", "click Electric_Lv1");
            // With 100 left, the 120 electric tower can't be bought: a notice appears, and both
            // the gold and point 2 stay unchanged.
            Assert.Contains("골드가 부족해요...", Notices());
            Assert.Equal((null, 100), (Point(2).MyDefender, Stage.Gold));
            Build("840 495");
            // The 100 default tower still fits, which brings gold down to exactly 0.
            Assert.Equal(("Default_Lv1", 0), (Point(2).MyDefender?.DataInfo_Defender.Name, Stage.Gold));
            Play("touch 1080 225");
            // Point 3's menu opens even at 0 gold, and a touch at 960 900 closes it.
            Assert.True(On("Window_ConstructMenu"));
            Play("touch 960 900", "wait 0.5");
            Assert.False(On("Window_ConstructMenu"));
        }

        [Fact]
        public void UpgradeNeedsTheGoldAndSellRefundsAndFreesThePoint()
        {
            Enter(1, 1);
            Build("540 585");
            Play("touch 540 585");
            Assert.True(On("Window_UpgradeMenu") && Scene.Interaction.RangeUI.gameObject.activeSelf);
            var menu = Windows.UpgradeMenu;
            // The first Cost text reads 120 and the last reads 50.
            Assert.Equal(("120", "50"), (Txt(menu, "Cost"), menu.GetComponentsInChildren<Text>().Last(t => t.name == "Cost").text));
            Play("click Btn_Upgrade");
            Assert.Contains("골드가 부족해요...", Notices());
            // 100 gold is short of 120, so the tower stays at level 1.
            Assert.Equal((1, 100), (Point(1).MyDefender.DataInfo_Defender.Level, Stage.Gold));
            Answer(true);
            // For gold to end at 30 after paying 120, the right answer must have brought it from
            // 100 to 150.
            Play("wait 3", "touch 540 585", "click Btn_Upgrade", "wait 1");
            var lv2 = Point(1).MyDefender;
            Assert.Equal((2, 30), (lv2.DataInfo_Defender.Level, Stage.Gold));
            // Exactly one defender remains, so the upgrade does not add a second tower.
            Assert.Single(Scene.StageActor.Defenders);
            Play("touch 540 585", "click Btn_Sell", "wait 1");
            // Selling adds the level-2 tower's sell value to the 30 left.
            Assert.Equal((30 + lv2.DataInfo_Defender.CostSell).ToString(), Game.Text("Tx_Gold"));
            Assert.Null(Point(1).MyDefender);
            Assert.Empty(Scene.StageActor.Defenders);
            // Unity's bool conversion is false for a destroyed object, so this checks that the
            // sold tower was destroyed and not merely unlinked.
            Assert.False(lv2);
        }

        [Fact]
        public void WaveSpawnsWalksIsShotAndTheNextStartsWhenAllAreDead()
        {
            Enter(1, 1);
            Build("540 585");
            Build("840 495");
            var wave = Scene.StageWave;
            var seen = new List<FtAttacker>();
            var spawned = new List<float>();
            var start = Scene.StageGameMap.GetStartPosition(0);
            var tower = Point(1).MyDefender.transform;
            var facing = tower.rotation.eulerAngles.ToString();
            bool shot = false, moved = false, hurt = false, turned = false;
            // The loop takes 0.1 s steps for up to 60 s and stops as soon as the wave index leaves
            // 0.
            for (float t = 0; t < 60 && wave.CurrentWaveIndex == 0; t += 0.1f)
            {
                Play("wait 0.1");
                // Except(seen) yields only attackers that are new since the last step. Each must
                // appear after 18 s within 0.5 of the path start, and its spawn time is recorded.
                foreach (var a in Attackers.Except(seen))
                {
                    Assert.True(t > 18, "spawned before the wave delay");
                    Assert.True(Vector3.Distance(start, a.Position) < 0.5f);
                    seen.Add(a);
                    spawned.Add(t);
                }
                // These flags only ever switch from false to true. The first attacker counts as
                // moving once it is more than 1 unit from the start.
                moved |= seen.Count > 0 && Vector3.Distance(start, seen[0].Position) > 1;
                shot |= On("Bullet_Tower(Clone)");
                hurt |= Attackers.Any(a => a.Hp > 0 && a.Hp < a.DataInfo_Attacker.HP);
                turned |= tower.rotation.eulerAngles.ToString() != facing;
                // No attacker may reach its Attack state at any step while the two towers defend.
                Assert.DoesNotContain(Attackers, a => a.AttackerState.ActorState == eAttackerState.Attack);
            }
            Assert.Equal((true, true, true, true), (moved, shot, hurt, turned));
            Assert.Equal(3, seen.Count);
            // Skip(1).Zip pairs each spawn time with the one before it, so each gap must be 0.9 to
            // 1.2 s. For example, spawns at 18.1, 19.1 and 20.2 give gaps of 1.0 and 1.1.
            Assert.All(spawned.Skip(1).Zip(spawned), p => Assert.InRange(p.First - p.Second, 0.9f, 1.2f));
            Assert.All(seen, a => Assert.True(a.Hp <= 0));
            Play("wait 2");
            // The extra two seconds let the dead attackers be destroyed, which the bool conversion
            // then reports as false.
            Assert.All(seen, a => Assert.False(a));
            Assert.False(Game.Find("Tx_Score").GetComponent<FtDynamicText>().IsUpdateColor);
            // Wave index 1 shows as "2", and the hearts stay at the starting 5.
            Assert.Equal((1, "2", "4", "30", "5"), (wave.CurrentWaveIndex, Game.Text("Tx_Wave"), Game.Text("Tx_MaxKill"), Game.Text("Tx_Score"), Game.Text("Tx_Heart")));
            Assert.False(On("Window_GameResult"));
        }

        /// <summary>
        /// Returns the first attacker whose name starts with Boss_, or null while there is none.
        /// </summary>
        static FtAttacker Boss => Attackers.FirstOrDefault(a => a.name.StartsWith("Boss_"));

        // Stage (buttons StageN, SubN) with a Default tower on point 3: runs to the end of the boss's first skill,
        // checks its effect, then that the boss walks on and casts again after its cool-down.
        static void BossCasts(int stage, int sub, string boss, Action<FtAttacker, FtDefender> effect)
        {
            Enter(stage, sub);
            Build("1080 225");
            var tower = Point(3).MyDefender;
            // Allows up to 150 s for the boss to spawn and begin its first skill; the
            // null-conditional makes a missing boss count as not casting.
            Assert.True(Until(() => Boss?.AttackerState.ActorState == eAttackerState.Skill, 150), "no cast");
            var b = Boss;
            Assert.StartsWith(boss, b.name);
            Assert.True(Until(() => b.AttackerState.ActorState == eAttackerState.Move, 5), "no resume");
            effect(b, tower);
            // The position and game time taken after the first cast are the base for the next
            // check. The next cast must start within 0.3 s of SkillCoolTime, and the boss must be
            // more than 2 units away by then.
            var at = b.Position;
            float cool = b.AttackData.SkillCoolTime, t = Time.time;
            Assert.True(Until(() => b.AttackerState.ActorState == eAttackerState.Skill, 10));
            Assert.InRange(Time.time - t, cool - 0.3f, cool + 0.3f);
            Assert.True(Vector3.Distance(at, b.Position) > 2, "not walking");
        }

        /// <summary>
        /// Checks the relocation from both sides: the tower still exists, its point is not point 3
        /// and points back to it, point 3 is empty, and the tower stands at the new point's
        /// position.
        /// </summary>
        static void Moved(FtAttacker b, FtDefender tower)
        {
            var to = tower.DefenderState.MyPoint;
            Assert.True(tower && to != Point(3) && to.MyDefender == tower && Point(3).MyDefender == null);
            Assert.Equal(to.transform.position.ToString(), tower.transform.position.ToString());
        }

        [Fact]
        public void BossSkillMovesTheTowerToAnotherPoint() => BossCasts(1, 2, "Boss_Sturn", Moved);

        static bool Blocked => Windows.InGameTowerBlockImage.activeSelf;

        // The change boss's block image takes only the map's touches and goes with its skill: with a finished swap,
        // with a stage that cuts the skill short (the next stage's map answers) and with a skill that finds no tower.
        [Fact]
        public void BossChangeMovesTheTowerWhileTheBlockImageTakesOnlyMapTouches()
        {
            BossCasts(1, 3, "Boss_RandomChange", (b, tower) =>
            {
                Moved(b, tower);
                Assert.False(Blocked);
            });
            // After the first cast the block image returns within 2 s. While it is up, a map touch
            // is reported as hitting it, but the pause button still clicks.
            Assert.True(Until(() => Blocked, 2));
            Assert.Contains("over UI: InGameTowerBlockImage", Play("touch 420 255"));
            Assert.Contains("clicked Top_Pause", Play("click Top_Pause"));
            // Pausing hides the block image, and continuing shows it again.
            Assert.False(Blocked);
            Play("click Pause_Continue");
            Assert.True(Blocked);
            // Forcing the hearts to 0 ends the stage, so the result screen's Lobby button can be
            // clicked.
            FtDestination.Instance.HeartCount = 0;
            Assert.Contains("clicked Result_Lobby", Play("wait 3", "click Result_Lobby", "wait 4"));
            Game.EnterFromLobby(4, 2);
            Play("click Help_Close", "wait 1", "touch 1080 225");
            Assert.True(On("Window_ConstructMenu"));
            // No tower was built here, so the block image appears and clears within 2 s, the
            // defender list stays empty and point 3's menu still opens.
            Assert.True(Until(() => Blocked, 150));
            Assert.True(Until(() => !Blocked, 2));
            Assert.Empty(Scene.StageActor.Defenders);
            Play("touch 1080 225");
            Assert.True(On("Window_ConstructMenu"));
        }

        // With two towers the first one moved may land on the other's point before the other leaves it.
        [Fact]
        public void BossChangeKeepsEachOfTwoTowersOnItsOwnPoint()
        {
            Enter(1, 3);
            Build("540 585");
            Answer(true);
            Build("840 495");
            var towers = Scene.StageActor.Defenders.ToList();
            Assert.Equal(2, towers.Count);
            // Waits out one block period: the image must appear within 150 s and clear within 3 s.
            Assert.True(Until(() => Blocked, 150) && Until(() => !Blocked, 3));
            // Each tower's point must name that tower back, and exactly two points hold a
            // defender, so no point ends up shared.
            Assert.All(towers, t => Assert.Same(t, t.DefenderState.MyPoint.MyDefender));
            Assert.Equal(2, Scene.StageGameMap.GetConstructPoints.Count(p => p.MyDefender != null));
        }

        [Fact]
        public void BossSkillDeletesATower() => BossCasts(2, 2, "Boss_RandomDelete", (b, tower) =>
        {
            Assert.False(tower);
            Assert.Null(Point(3).MyDefender);
            Assert.Empty(Scene.StageActor.Defenders);
        });

        [Fact]
        public void BossSkillSummonsPhantomsOnInnerPathPoints() => BossCasts(2, 3, "Boss_Final", (b, _) =>
        {
            var phantoms = Attackers.OfType<FtAttacker_BossSummon>().ToList();
            Assert.Equal(2, phantoms.Count);
            foreach (var p in phantoms)
            {
                // NextPointIndex - 1 is the path point a phantom stands on. It must lie from 1 to
                // n - 3, which excludes the start point and the last two points; a 10-point path
                // allows 1 to 7.
                int at = p.Movement.NextPointIndex - 1, n = Scene.StageGameMap.GetPointCount(p.PathIndex);
                Assert.InRange(at, 1, n - 3);
                Assert.Equal(Scene.StageGameMap.GetPoint(p.PathIndex, at).ToString(), p.Position.ToString());
                Assert.True(p.ActiveUpdate);
            }
            var w = Scene.StageWave;
            // The wave's death count equals its listed attackers plus 2, so it includes the
            // phantoms.
            Assert.Equal(w.WSetting.CurWaveAttackers.Count + 2, w.WState.WaveAttackerDeathCount);
        });

        [Fact]
        public void FinalBossDrawsItsSkillAtRandomEachCast()
        {
            var keys = new List<int>();
            BossCasts(3, 3, "Boss_Final", (b, tower) =>
            {
                Assert.Equal(4, b.AttackData.UniqueSkillData.Length);
                keys.Add(b.AttackData.SelectSkill.Key);
                // The first cast's key decides which effect is checked: phantoms present, the
                // tower destroyed, or the tower moved off point 3.
                if (keys[0] == 301) Assert.NotEmpty(Attackers.OfType<FtAttacker_BossSummon>());
                else if (keys[0] == 303) Assert.False(tower);
                else Assert.NotEqual(Point(3), tower.DefenderState.MyPoint);
            });
            var boss = Boss;
            // Three more casts are sampled. Each key is read once the boss walks again after a
            // cast, and then the next cast is awaited, giving four keys in all.
            for (int i = 0; i < 3; i++)
            {
                Assert.True(Until(() => boss.AttackerState.ActorState == eAttackerState.Move, 5));
                keys.Add(boss.AttackData.SelectSkill.Key);
                Assert.True(Until(() => boss.AttackerState.ActorState == eAttackerState.Skill, 10));
            }
            // At least two different keys among the four casts shows the skill choice is not
            // fixed.
            Assert.True(keys.Distinct().Count() >= 2);
        }

        [Fact]
        public void PausePopupPausesMutesContinuesAndExits()
        {
            Enter(1, 1);
            Play("click Top_Pause", "wait 0.5");
            string timer = Game.Text("Text_Timer");
            Play("wait 2");
            // With timeScale at 0, game time stops, so the timer text read before the 2 s wait is
            // unchanged.
            Assert.True(On("Pause") && FtDataCenter.Instance.Pause && Time.timeScale == 0);
            Assert.Equal(timer, Game.Text("Text_Timer"));
            // The pause popup covers the top bar, so the help button can't be clicked.
            Assert.Contains("cannot click Top_Help: covered by", Play("click Top_Help"));
            Assert.Contains("[Sound] muted", Play("click Pause_Mute"));
            // The icon shows MuteOff while muted and MuteOn after unmuting.
            Assert.Equal("MuteOff", Game.Find("MuteIcon").GetComponent<Image>().sprite.name);
            Assert.Contains("[Sound] on", Play("click Pause_Mute"));
            Assert.Equal("MuteOn", Game.Find("MuteIcon").GetComponent<Image>().sprite.name);
            Play("click Pause_Continue", "wait 2");
            Assert.False(On("Pause") || FtDataCenter.Instance.Pause || Time.timeScale == 0);
            Assert.NotEqual(timer, Game.Text("Text_Timer"));
            // Replay only opens a block popup here, and its close button removes it.
            Play("click Top_Pause", "click Pause_Replay");
            Assert.True(On("BlockPopup"));
            Play("click Block_Close");
            Assert.False(On("BlockPopup"));
            // Exit from pause plays the lobby music and replaces the in-game window with the
            // lobby.
            Assert.Contains("[Sound] BGM Lobby_BGM", Play("click Pause_Exit", "wait 4"));
            Assert.True(On("Window_Lobby") && !On("Window_InGame"));
        }

        [Fact]
        public void TopBarExitReturnsToTheLobbyAndClearsTheStage()
        {
            Enter(1, 1);
            Build("540 585");
            Assert.Contains("[Sound] BGM Lobby_BGM", Play("click Top_Exit", "wait 4"));
            Assert.True(On("MainPage") && !On("Window_InGame"));
            // Every child of the in-game object root must be empty after exit, so the built tower
            // and any spawned actors are gone.
            var root = Game.Find("03. InGameObjectRoot").transform;
            for (int i = 0; i < root.childCount; i++)
                Assert.Equal(0, root.GetChild(i).childCount);
        }

        [Fact]
        public void KillingTheLastWaveWinsWithStarsAndTheResultButtonsWork()
        {
            Enter(1, 1);
            Build("540 585");
            Build("840 495");
            Answer(true);
            // With two towers, the stage must end with the result window within 120 s.
            Assert.True(Until(() => On("Window_GameResult"), 120));
            Assert.Contains("[Sound] effect InGame_Win", Log.ToString());
            Assert.True(On("TitleSuccess") && !On("TitleFail"));
            Assert.True(On("StarL") && On("StarM") && On("StarR"));
            // All three stars appear and the hearts stay at the starting 5.
            Assert.Equal(5, FtDestination.Instance.HeartCount);
            var result = Windows.GameResult;
            // The score text starts at 0 and reaches the stage score after 4 s; AnswerCount is 1
            // for the single right answer.
            Assert.Equal("0", Txt(result, "Score"));
            Play("wait 4");
            Assert.Equal((Stage.Score.ToString(), "1"), (Txt(result, "Score"), Txt(result, "AnswerCount")));
            Play("click Result_Rank");
            // Rank and Next each open the result's block popup, which ResultBlock_Close removes.
            Assert.True(result.BlockPopup.activeSelf);
            Play("click ResultBlock_Close", "click Result_Next");
            Assert.True(result.BlockPopup.activeSelf);
            Play("click ResultBlock_Close", "click Result_Lobby", "wait 4");
            Assert.True(On("Window_Lobby") && !On("Window_GameResult"));
        }

        [Fact]
        public void WrongAnswerNoteShowsEachMissedQuestionAndPagesBothWays()
        {
            Enter(1, 1);
            // Array initializers run left to right, so chosen[i] is the text picked for the i-th
            // missed question and matches WrongQuestLst[i].
            string[] chosen = { Answer(false), Answer(false), Answer(false) };
            Assert.True(Until(() => On("Window_GameResult"), 120));
            Play("wait 3", "click Result_Note", "wait 5");
            Assert.True(On("Window_QuestNote"));
            // Single throws unless exactly one item holds the right answer with its CollectMark
            // shown, and exactly one holds the chosen answer with its WrongMark shown.
            void Page(int i)
            {
                var q = Stage.WrongQuestLst[i];
                Assert.Equal((i + 1 + "/3", q.Description, q.Explanation), (Game.Text("Tx_QuestNumber"), Game.Text("Tx_Quest"), Game.Text("Tx_Soulution")));
                var items = Windows.QuestNote.GetComponentsInChildren<FtItem_QuestNoteAnswer>();
                Assert.True(items.Single(it => it.AnswerValue == q.Answer).CollectMark.activeSelf);
                Assert.True(items.Single(it => it.AnswerValue == chosen[i]).WrongMark.activeSelf);
            }
            Page(0);
            // Paging wraps both ways: Next goes from 0 to 1, Prev back to 0, Prev from 0 to 2, and
            // Next from 2 to 0.
            foreach (var (click, page) in new[] { ("Next", 1), ("Prev", 0), ("Prev", 2), ("Next", 0) })
            {
                Play("click Note_" + click);
                Page(page);
            }
            Play("click Note_Back", "wait 3");
            Assert.True(On("Window_GameResult") && !On("Window_QuestNote"));
        }

        [Fact]
        public void F1HidesAndShowsTheFrameCounter()
        {
            Enter(1, 1);
            // The screen dump includes fps while the frame counter shows, and each F1 press
            // toggles it.
            Assert.Contains("fps", Play("screen"));
            Play("key F1");
            Assert.DoesNotContain("fps", Play("screen"));
            Play("key F1");
            Assert.Contains("fps", Play("screen"));
        }
    }
}
