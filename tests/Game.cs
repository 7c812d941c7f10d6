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
    }
}
