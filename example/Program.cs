// The start: does Unity's part for the game in src/, on the stand-in in stubs/. It loads scene 0, reads typed
// lines (see README) and prints what a player would see.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;
using UnityEngine.SceneManagement;
using static UnityEngine.Object;

public static class Program
{
    private static bool quit;
    private static int sounds;
    private static string scene;

    public static void Main()
    {
        Application.quitting += () =>
        {
            quit = true;
            Console.WriteLine("  the game quits");
        };
        Scenes.Register();
        SceneManager.LoadScene(0);
        Happenings();
        string line;
        while (!quit && (line = Console.ReadLine()) != null)
        {
            var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            var command = words.FirstOrDefault() ?? "";
            var menu = FindObjectOfType<MainMenuUI>();
            if (command == "StartGame" || command == "ExitGame")
            {
                if (menu && menu.uiCanvas.gameObject.activeSelf)
                {
                    if (command == "StartGame") menu.StartGame(); else menu.ExitGame();
                }
                else
                {
                    Console.WriteLine("the menu is not shown");
                }
            }
            else if (int.TryParse(command, out var frames))
            {
                Input.Hold(words.Skip(1).ToArray());
                for (var i = 0; i < frames && !quit; i++)
                {
                    Host.Frames(1);
                    Happenings();
                }
                Input.Release();
            }
            else if (command != "")
            {
                Console.WriteLine("unknown line: " + line);
            }
            Happenings();
            if (!quit)
            {
                Console.WriteLine(Describe());
            }
        }
    }

    private static void Happenings()
    {
        foreach (var clip in AudioSource.played.Skip(sounds))
        {
            Console.WriteLine("  sound: " + clip);
        }
        sounds = AudioSource.played.Count;
        if (scene != SceneManager.GetActiveScene().name)
        {
            scene = SceneManager.GetActiveScene().name;
            Console.WriteLine("  scene loaded: " + scene);
        }
    }

    private static string Describe()
    {
        var time = $"{scene} {Time.timeSinceLevelLoad:0.00}s";
        var menu = FindObjectOfType<MainMenuUI>();
        if (menu)
        {
            return time + (menu.uiCanvas.gameObject.activeSelf ? " | menu: Start Game, Exit" : " | intro");
        }
        var player = FindObjectOfType<Player>();
        var look = player.GetComponent<PlayerAnimator>();
        var inventory = player.GetComponent<Inventory>();
        var fire = FindObjectOfType<Fire>();
        var storm = FindObjectOfType<SnowstormController>();
        var wind = GameObject.Find("BackgroundWind").GetComponent<AudioSource>();
        var temperature = Camera.main.GetComponent<PostProcessVolume>().profile.GetSetting<ColorGrading>().temperature.value;
        var spikes = FindObjectsOfType<Spike>().Count(s => s.GetComponent<Collider>().enabled);
        return $"{time} | player {player.transform.position} facing {(look.lookingDown ? "down" : "up")}-{(look.lookingLeft ? "left" : "right")} {(player.alive ? "alive" : "dead")}"
            + $" | items {inventory.itemList.Count}/{inventory.maxInventoryItems} | fire {fire.health:0.0}{(fire.hasWon ? " won" : "")}"
            + $" | storm {(storm.snowstormActive ? "on" : "off")} wind {wind.volume:0.00} | temperature {temperature:0.0} | spikes raised {spikes} | time scale {Time.timeScale}";
    }
}
