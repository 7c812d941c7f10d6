/*
 * Plays stages through the player's commands and checks the rules the in-game code keeps: quiz
 * scoring, combos and question draws, heart loss at the castle, tower damage range, the top-level
 * upgrade refusal, and result stars. Each test enters a stage with Enter from InGameTests. It then
 * mixes actions such as Build, Answer and Play("wait ...") with reads of live game objects. Frame
 * loops step time in 0.03-second waits and stop early once the result window is on.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using Zensator.DreamTower;
using static DreamTower.Tests.InGameTests;

namespace DreamTower.Tests
{
    // The rules the in-game jobs rest on, driven through the player's commands.
    public class InGameRules
    {
        /// <summary>
        /// Nine answers in a fixed right/wrong pattern give combos 1, 2, 0, 1, 0, 0, 1, 0, 1, so
        /// the top combo is 2; five are right and four wrong.
        /// </summary>
        [Fact]
        public void QuizScoresEachAnswerAndDrawsWithoutRepeatsWithinTheStage()
        {
            Enter(2, 1);
            var shown = new List<FtDataInfo_QuestTable>();
            int combo = 0, max = 0;
            foreach (bool right in new[] { true, true, false, true, false, false, true, false, true })
            {
                // Waits until the next question has finished appearing before reading it.
                Assert.True(Until(() => Quiz.QuestStartComplete, 10));
                var q = Quiz.Data.CurrentQeustData;
                shown.Add(q);
                int gold = Stage.Gold, score = Stage.Score;
                var chosen = Answer(right);
                combo = right ? combo + 1 : 0;
                max = System.Math.Max(max, combo);
                // Gold and score rise by the question's rewards on a right answer and stay put on
                // a wrong one.
                Assert.Equal((right ? q.RewardGold : 0, right ? q.RewardScore : 0), (Stage.Gold - gold, Stage.Score - score));
                Assert.Equal((combo, max), (Stage.Combo, Stage.MaxCombo));
                // A wrong answer is appended to the stage's wrong list, and the question keeps the
                // option that was chosen.
                if (!right) Assert.Equal((q, chosen), (Stage.WrongQuestLst.Last(), q.SelectAnswer));
            }
            // The question shown after the ninth answer also joins the draw checks, making ten.
            shown.Add(Quiz.Data.CurrentQeustData);
            Assert.Equal(5, Stage.QuestCollectCount);
            Assert.Equal(4, Stage.WrongQuestLst.Count);
            // Entering with 2 draws only questions whose Stage is 1.
            Assert.All(shown, q => Assert.Equal(1, q.Stage));
            // The first eight drawn all differ; later ones may repeat, but never the same question
            // twice in a row.
            Assert.Equal(8, shown.Take(8).Select(q => q.Key).Distinct().Count());
            for (int i = 1; i < shown.Count; i++)
                Assert.NotEqual(shown[i - 1].Key, shown[i].Key);
        }

        [Fact]
        public void MonstersAtTheCastleCostTheirSkillsHeartsAndNoHeartsFails()
        {
            Enter(3, 3);
            Build("1080 225");
            int hearts = FtDestination.Instance.HeartCount, owed = 0;
            var hits = new List<(int owed, int lost)>();
            // Up to 6000 frames of 0.03 seconds, about 180 seconds, or until the result window
            // opens.
            for (int frame = 0; frame < 6000 && !On("Window_GameResult"); frame++)
            {
                Play("wait 0.03");
                int h = FtDestination.Instance.HeartCount;
                // A heart change is paired with the damage owed by castle shots counted on the
                // frame before; two shots with MinDamage 1 and 2 owe 3, so a 3-heart drop passes.
                if (h != hearts) hits.Add((owed, hearts - h));
                hearts = h;
                // Shots at the castle that hit next frame, each worth its monster's skill damage.
                owed = Scene.EffectRoot.GetComponentsInChildren<FtBullet_AttackerDefault>()
                    .Sum(b => ((FtAttacker)b.State.Owner).AttackData.DefaultSkillData.MinDamage);
            }
            Assert.All(hits, h => Assert.Equal(h.owed, h.lost));
            // At least one loss above one heart shows the loss follows skill damage, not one heart
            // per monster.
            Assert.Contains(hits, h => h.lost > 1);
            // Running out of hearts ends in a loss: the lose sound plays, the win sound does not,
            // and only the fail title shows.
            Assert.True(hearts <= 0);
            Assert.Contains("[Sound] effect InGame_Lose", Log.ToString());
            Assert.DoesNotContain("InGame_Win", Log.ToString());
            Assert.True(On("TitleFail") && !On("TitleSuccess"));
        }

        [Fact]
        public void TowerShotsDamageWithinTheSkillsMinAndMax()
        {
            Enter(1, 1);
            Build("540 585");
            // The damage range comes from the default skill of the tower built on point 1.
            var skill = FtDataInfoManager.FindSkill(Point(1).MyDefender.DataInfo_Defender.DefaultSkillKey);
            var hp = new Dictionary<FtAttacker, float>();
            var hits = new List<float>();
            for (int frame = 0; frame < 3000 && !On("Window_GameResult"); frame++)
            {
                Play("wait 0.03");
                foreach (var a in Attackers)
                {
                    // An HP drop counts as one hit only while the attacker stays alive; killing
                    // blows are not counted.
                    if (hp.TryGetValue(a, out var h) && a.Hp < h && a.Hp > 0) hits.Add(h - a.Hp);
                    hp[a] = a.Hp;
                }
            }
            Assert.True(hits.Count >= 5);
            // Every hit must lie from MinDamage to MaxDamage - 1, so MaxDamage itself is never
            // dealt; needing five hits keeps the check from passing on none.
            Assert.All(hits, d => Assert.InRange(d, skill.MinDamage, skill.MaxDamage - 1));
        }

        [Fact]
        public void UpgradeAtTheTopLevelSaysSoAndChangesNothing()
        {
            Enter(1, 1);
            // Four right answers earn the gold for the build and two upgrades, which take the
            // tower to level 3 with 30 gold left.
            for (int i = 0; i < 4; i++) Answer(true);
            Play("wait 1");
            Build("540 585");
            Play("touch 540 585", "click Btn_Upgrade", "wait 0.5", "touch 540 585", "click Btn_Upgrade", "wait 0.5");
            var top = Point(1).MyDefender;
            Assert.Equal((3, 30), (top.DataInfo_Defender.Level, Stage.Gold));
            Play("touch 540 585");
            // Touching a top-level tower shows its sell price in the upgrade menu's cost text.
            Assert.Equal(top.DataInfo_Defender.CostSell.ToString(), Windows.UpgradeMenu.CellCostText.text);
            Play("click Btn_Upgrade");
            // The upgrade click only posts the max-level notice: the same tower stays on the
            // point, gold stays 30 and no second defender appears.
            Assert.Contains("타워가 최대 레벨입니다!", Notices());
            Assert.Equal((top, 30), (Point(1).MyDefender, Stage.Gold));
            Assert.Single(Scene.StageActor.Defenders);
        }

        /// <summary>
        /// Cases as right, wrong, stars: none right gives 0 stars, 1 of 3 gives 1, 1 of 2 gives 2;
        /// the two towers let the stage end in a win whatever the answers.
        /// </summary>
        [Theory]
        [InlineData(0, 1, 0)]
        [InlineData(1, 2, 1)]
        [InlineData(1, 1, 2)]
        public void ResultStarsFollowTheShareOfRightAnswers(int right, int wrong, int stars)
        {
            Enter(1, 1);
            Build("540 585");
            Build("840 495");
            for (int i = 0; i < right + wrong; i++) Answer(i < right);
            Assert.True(Until(() => On("Window_GameResult"), 120));
            Assert.True(On("TitleSuccess"));
            // Stars light in the order StarL, StarR, StarM, so n stars turn on the first n.
            Assert.Equal((stars > 0, stars > 1, stars > 2), (On("StarL"), On("StarR"), On("StarM")));
        }
    }
}
