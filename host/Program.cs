// The start: does Unity's part. Builds the game's scene through the project's own layout code,
// then hands the frames to the player, which reads commands from standard input.
using System;
using UnityEngine;
using Zensator.DreamTower;

FtResourceLayout.RegisterAll();
FtSceneLayout.Build();
Player.Run(Console.In, Console.Out);
