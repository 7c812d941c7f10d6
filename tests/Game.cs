using System.Linq;
using UnityEngine;
using Zensator.DreamTower;

namespace DreamTower.Tests
{
    // Starts the game as the host does and drives it through the player's commands.
    static class Game
    {
        public static string Start()
        {
            Engine.Reset();
            FtResourceLayout.RegisterAll();
            FtSceneLayout.Build();
            return Play("wait 1");
        }

        public static string Play(params string[] commands) => string.Concat(commands.Select(Player.Execute));

        public static GameObject Find(string name) => GameObject.Find(name);

        // The text of the active object's Text (null if it is hidden).
        public static string Text(string name) => Find(name)?.GetComponent<UnityEngine.UI.Text>()?.text;

        // Logs in as a guest and enters a stage (buttons StageN, SubN) with clicks; ends with the help popup open.
        public static string EnterStage(int stage, int sub) => Start() + Play("wait 2", "click Btn_Guest", "wait 1", "click Guest_LogIn",
            "wait 4") + EnterFromLobby(stage, sub);

        // From the lobby's main page into a stage; ends with the help popup open.
        public static string EnterFromLobby(int stage, int sub) =>
            Play("click Lobby_Stage", "wait 1", "click Stage" + stage, "wait 1", "click Sub" + sub, "wait 12");
    }
}
