/*
 * Tests the lobby reached through guest login: stage and sub-stage selection, entering a stage,
 * the my-info and rank popups, and returning to the logo. Each test starts a fresh game with
 * EnterLobby. The checks use objects found by name, UI labels, sound lines in the command log and
 * static NetworkManager fields.
 */
using System.Linq;
using UnityEngine.UI;
using Xunit;
using Zensator.DreamTower;

namespace DreamTower.Tests
{
    public class LobbyTests
    {
        static void EnterLobby()
        {
            Game.Start();
            Game.Play("click Btn_Guest", "wait 1", "click Guest_LogIn", "wait 4");
        }

        /// <summary>
        /// Gives null instead of throwing when the button itself is not found.
        /// </summary>
        static string Label(string button) => Game.Find(button)?.GetComponentInChildren<Text>().text;

        [Fact]
        public void StagePageOpensSixStagesAndASubStagePage()
        {
            EnterLobby();
            Game.Play("click Lobby_Stage", "wait 1");
            Assert.Equal(Enumerable.Range(1, 6).Select(i => "스테이지 " + i), Enumerable.Range(1, 6).Select(i => Label("Stage" + i)));
            Game.Play("click Stage_Close", "wait 1");
            Assert.Null(Game.Find("StageSelectPage"));
            // Choosing stage 3 stores 3 in NetworkManager.stageNum and opens sub-stages labelled 1
            // to 3 with a sound effect.
            var log = Game.Play("click Lobby_Stage", "wait 1", "click Stage3", "wait 1.5");
            Assert.Equal(3, NetworkManager.stageNum);
            Assert.Equal(new[] { "1", "2", "3" }, new[] { "Sub1", "Sub2", "Sub3" }.Select(Label));
            Assert.Contains("[Sound] effect Lobby_LevelCreate", log);
            Game.Play("click SubStage_Close", "wait 1");
            Assert.Null(Game.Find("SubStageSelectPage"));
            // Closing the sub-stage page leaves the stage page open, so Stage1 is still found.
            Assert.NotNull(Game.Find("Stage1"));
        }

        [Theory]
        [InlineData("Stage6", "Sub3", 5, 2)]
        public void EnteringASubStageChangesToInGameWithItsMusic(string stage, string sub, int stageIndex, int subIndex)
        {
            EnterLobby();
            var log = Game.Play("click Lobby_Stage", "wait 1", "click " + stage, "wait 1.5", "click " + sub, "wait 4");
            Assert.Contains("[Sound] BGM StageBGM_" + stageIndex, log);
            Assert.Null(Game.Find("Window_Lobby"));
            Assert.NotNull(Game.Find("Window_InGame"));
            var cur = FtDataCenter.Instance.CurrentStage;
            // The data center keeps zero-based indices while NetworkManager holds one-based
            // numbers. For example, Stage6 Sub3 gives 5 and 2 against 6 and 3, and the music is
            // StageBGM_5.
            Assert.Equal((stageIndex, subIndex), (cur.StageIndex, cur.SubStageIndex));
            Assert.Equal((stageIndex + 1, subIndex + 1), (NetworkManager.stageNum, NetworkManager.level));
        }

        [Fact]
        public void MyInfoScalesOpenAndClosesAgain()
        {
            EnterLobby();
            Game.Play("click Lobby_MyInfo");
            var bg = Game.Find("PopupBackground").transform;
            // Right after the click the popup background is still scaled below 1; one second later
            // it has grown to exactly 1.
            Assert.True(bg.localScale.x < 1);
            Game.Play("wait 1");
            Assert.Equal(1, bg.localScale.x);
            Game.Play("click MyInfo_Close", "wait 1");
            Assert.Null(Game.Find("MyInfoPage"));
        }

        [Fact]
        public void RankShowsOwnLineAndTheListAndCloses()
        {
            EnterLobby();
            Game.Play("click Lobby_Rank", "wait 1");
            Assert.Equal(("3학년-1반-1번", "9999"), (Game.Text("MyInfo"), Game.Text("MyScore")));
            Assert.NotNull(Game.Find("MySilverTrophy"));
            Assert.Null(Game.Find("MyRank"));
            var content = FtWindowManager.Instance.WindowsUI.Rank.Content;
            Assert.Equal(200, content.childCount);
            // Rank-2's score equals the player's own 9999, and reopening the window still shows
            // 200 entries rather than a doubled list.
            Assert.Equal("9999", Game.Find("Rank-2").GetComponent<FtLstItem_Rank>().Score.text);
            Game.Play("click Rank_Close", "wait 1", "click Lobby_Rank", "wait 1");
            Assert.Equal(200, content.childCount);
            Game.Play("click Rank_Close", "wait 1");
            Assert.Null(Game.Find("Window_Rank"));
        }

        [Fact]
        public void BackToLogoThenLogInAgain()
        {
            EnterLobby();
            var log = Game.Play("click Lobby_BackLogo", "wait 1");
            Assert.Contains("[Sound] BGM Logo_BGM", log);
            Assert.Null(Game.Find("Window_Lobby"));
            Assert.Null(Game.Find("GuestLogInPage"));
            // From the logo, the ID a and password b are enough to log back into the lobby.
            log = Game.Play("click Btn_LogIn", "wait 1", "type ID a", "type Password b", "click LogIn_Enter", "wait 4");
            Assert.Contains("[Sound] BGM Lobby_BGM", log);
            Assert.NotNull(Game.Find("MainPage"));
        }
    }
}
