/*
 * The start. It plays the engine's part and no more: it creates the startup object of the first
 * scene, creates Main when "MainScene" loads, and runs frames at 60 per second on the engine
 * stand-in, on Android with the Android device stand-in. Lines read from stdin become the engine's
 * input: "back" is the Escape key, "pause" and "resume" are OnApplicationPause, and "quit" (or the
 * end of the input) ends the program. The engine log is printed as it grows.
 */
using System;
using System.Collections.Concurrent;
using System.Threading;
using Renrebex.MiniGameTemplate;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.StandIn;

namespace Renrebex.Example
{
    public static class Program
    {
        private static readonly string[] BuildScenes =
            { "StartUp", "MainScene", "Menu", "Preferences", "DiscSlide", "LevelTree", "TestScene", "Privacy" };

        public static void Main()
        {
            EngineHost.Platform = RuntimePlatform.Android;
            EngineHost.SetBuildScenes(BuildScenes);
            AndroidDevice.Device.Install();

            SceneManager.sceneLoaded += (scene, mode) =>
            {
                if (scene.name == "MainScene")
                {
                    new GameObject("Main").AddComponent<Main>();
                }
            };
            GameObject startUp = new GameObject("StartUpController");
            startUp.tag = "Startup";
            startUp.AddComponent<StartUpController>();

            ConcurrentQueue<string> input = new ConcurrentQueue<string>();
            new Thread(() =>
            {
                string line;
                while ((line = Console.ReadLine()) != null)
                {
                    input.Enqueue(line.Trim());
                }
                input.Enqueue("quit");
            }) { IsBackground = true }.Start();

            int printed = 0;
            string command = null;
            while (command != "quit" && !EngineHost.QuitRequested)
            {
                while (input.TryDequeue(out command) && command != "quit")
                {
                    switch (command)
                    {
                        case "back": EngineHost.PressKey(KeyCode.Escape); break;
                        case "pause": EngineHost.SetApplicationPause(true); break;
                        case "resume": EngineHost.SetApplicationPause(false); break;
                    }
                }

                EngineHost.RunFrame();
                for (; printed < EngineHost.Log.Count; printed++)
                {
                    Console.WriteLine(EngineHost.Log[printed]);
                }
                Thread.Sleep((int)(EngineHost.FrameTime * 1000));
            }
        }
    }
}
