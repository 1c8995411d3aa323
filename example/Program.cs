// The start: registers a builder for each scene, loads MainMenuScene (or the scene named by the
// argument) and reads commands from standard input until the input ends or the game quits.
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

var quit = false;
Application.quitting += () => quit = true;
Scenes.Register();
SceneManager.LoadScene(args.Length > 0 ? args[0] : "MainMenuScene");
Engine.Frame();
string line;
while (!quit && (line = Console.ReadLine()) != null) Commands.Run(line);
