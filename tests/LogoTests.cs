/*
 * Tests the logo screen from a fresh Game.Start: startup loading and music, ID and password login,
 * the empty-field notice, the login page's buttons, guest login with a grade, the join form's
 * field checks and exit. Results are read from object presence by name, UI texts, the command log
 * and static NetworkManager fields. Some tests set those fields before starting so the change made
 * by the run can be seen.
 */
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;
using Zensator.DreamTower;

namespace DreamTower.Tests
{
    public class LogoTests
    {
        /// <summary>
        /// The logo screen's four popup pages; tests assert which of them exist by name.
        /// </summary>
        static readonly string[] Pages = { "LogInPage", "GuestLogInPage", "JoinPage", "NoticePage" };

        [Fact]
        public void StartLoadsDataAndOpensLogoWithMusic()
        {
            var log = Game.Start();
            Assert.Contains("[Sound] effect FirstGameStart", log);
            Assert.Contains("[Sound] BGM Logo_BGM", log);
            var m = FtRoot.Instance.Managers;
            Assert.All(new Object[] { m.SceneManager, m.SoundManager, m.FrameChecker, m.DataCenter, m.PrefabManager }, Assert.NotNull);
            // Start loads 18 stage-info rows and a non-empty question table 0.
            Assert.Equal(18, FtDataInfoManager.GetDataInfoCount(eDataInfoType.StageInfo));
            Assert.NotEmpty(FtDataInfoManager.FindQusetable(0));
            Assert.All(new[] { "Btn_LogIn", "Btn_Guest", "Btn_Exit" }, b => Assert.NotNull(Game.Find(b)));
            Assert.All(Pages, p => Assert.Null(Game.Find(p)));
        }

        [Fact]
        public void LogInWithIdAndPasswordEntersLobby()
        {
            Game.Start();
            var log = Game.Play("click Btn_LogIn", "wait 1", "type ID student", "type Password 1234", "click LogIn_Enter", "wait 4");
            Assert.Contains("[Sound] BGM Lobby_BGM", log);
            Assert.Null(Game.Find("Window_Logo"));
            Assert.Contains("clicked Lobby_Stage", Game.Play("click Lobby_Stage"));
        }

        [Theory]
        [InlineData("student", "")]
        [InlineData("", "1234")]
        public void LogInWithAnEmptyFieldShowsNoticeThatCloses(string id, string password)
        {
            Game.Start();
            // Either field left empty shows the same notice, keeps the login page open and closes
            // on OK.
            Game.Play("click Btn_LogIn", "wait 1", "type ID " + id, "type Password " + password, "click LogIn_Enter", "wait 1");
            Assert.Equal("아이디와 비밀번호를 확인하세요.", Game.Text("NoticeText"));
            Assert.NotNull(Game.Find("LogInPage"));
            Game.Play("click Notice_OK", "wait 1");
            Assert.Null(Game.Find("NoticePage"));
            Assert.NotNull(Game.Find("LogIn_Enter"));
        }

        [Theory]
        [InlineData("LogIn_Close", null)]
        [InlineData("LogIn_Guest", "GuestLogInPage")]
        [InlineData("LogIn_Join", "JoinPage")]
        public void LogInPageButtonsCloseItIntoTheirPage(string button, string page)
        {
            Game.Start();
            Game.Play("click Btn_LogIn", "wait 1", "click " + button, "wait 1.5");
            // Exactly the expected page exists afterwards. LogIn_Close has page null, so none of
            // the four may remain, while the logo window stays.
            Assert.All(Pages, p => Assert.Equal(p == page, Game.Find(p) != null));
            Assert.NotNull(Game.Find("Window_Logo"));
        }

        [Theory]
        [InlineData(3, 6)]
        public void GuestLogInSetsChosenGradeAndEntersLobby(int choice, int grade)
        {
            // Resetting the static login state first means the grade and guest-login checks
            // reflect only this run.
            NetworkManager.isLogin = false;
            NetworkManager.grade = 0;
            Game.Start();
            var log = Game.Play("click Btn_Guest", "wait 1", "click Guest_Close", "wait 1");
            Assert.Null(Game.Find("GuestLogInPage"));
            Assert.Null(Game.Find("LogInPage"));
            // Closing the guest page the first time must not log in, so exactly one guest-login
            // line appears across both runs.
            log += Game.Play("click Btn_Guest", "wait 1", $"choose SelectGrade {choice}", "click Guest_LogIn", "wait 4");
            Assert.Single(Regex.Matches(log, @"\[Network\] guest login"));
            Assert.True(NetworkManager.isGuestLogin);
            // Option 3 of SelectGrade sets grade 6.
            Assert.Equal(grade, NetworkManager.grade);
            Assert.Contains("[Sound] BGM Lobby_BGM", log);
            Assert.NotNull(Game.Find("MainPage"));
        }

        [Fact]
        public void JoinFormNamesTheFirstMissingFieldThenReturnsToLogIn()
        {
            Game.Start();
            Game.Play("click Btn_LogIn", "wait 1", "click LogIn_Join", "wait 1.5");
            (string field, string text, string message)[] steps =
            {
                ("IFD_ID", "kim", "아이디를 입력하지 않았습니다."),
                ("IFD_Password1", "abc", "비밀번호를 입력하지 않았습니다."),
                ("IFD_Password2", "abd", "비밀번호 확인을 하지 않았습니다."),
                ("IFD_Password2", "abc", "비밀번호가 일치하지 않습니다."),
                ("IFD_Name", "김철수", "이름을 입력하지 않았습니다."),
                ("IFD_Grade", "5", "학년을 입력하지 않았습니다."),
                ("IFD_Class", "2", "반을 입력하지 않았습니다."),
                ("IFD_Number", "7", "번호를 입력하지 않았습니다."),
                ("IFD_School", "드림초등학교", "학교이름을 입력하지 않았습니다."),
            };
            // Each step clicks Join, expects the message for the first field still missing and
            // then fills that field. Password2 is first typed as abd, so the next click reports
            // the mismatch, and retyping abc moves on to the name.
            foreach (var (field, text, message) in steps)
            {
                Game.Play("click Join_Join", "wait 0.5");
                Assert.Equal(message, Game.Text("NoticeText"));
                Game.Play("click Notice_OK", "wait 0.5", $"type {field} {text}");
            }
            // With every field filled, Join closes back to the login page without a notice.
            Game.Play("click Join_Join", "wait 2");
            Assert.Null(Game.Find("NoticePage"));
            Assert.Null(Game.Find("JoinPage"));
            Assert.NotNull(Game.Find("LogInPage"));
            Game.Play("click LogIn_Join", "wait 1.5", "click Join_Close", "wait 1.5");
            Assert.Null(Game.Find("JoinPage"));
            Assert.NotNull(Game.Find("LogIn_Enter"));
        }

        [Fact]
        public void ExitClosesTheSessionAndQuits()
        {
            Game.Start();
            // isLogin is set first so that exit clearing it can be observed.
            NetworkManager.isLogin = true;
            var log = Game.Play("click Btn_Exit");
            Assert.Contains("[Network] session closed", log);
            Assert.False(NetworkManager.isLogin);
            Assert.True(Engine.Quit);
        }
    }
}
