// The start: plays the engine's part. It loads the loader scene, runs frames until the loader has
// brought up the game scene and some seconds more, quits the application and prints the screen;
// it fails when the game scene never came up.
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

const float frameTime = 1f / 30f;
Engine.RegisterScene("LoaderScene", () => GameScenes.Loader());
Engine.RegisterScene("GameScene", GameScenes.Game);
SceneManager.LoadScene("LoaderScene");
while (Engine.ActiveScene != "GameScene" && Time.unscaledTime < 60f)
	Engine.Frame(frameTime);
Engine.Run(5f, frameTime);
Engine.Quit();
Console.Write(Engine.Dump());
return Engine.ActiveScene == "GameScene" ? 0 : 1;
