// The host's part that Unity's scene files hold: the main menu and the game, built in code with the objects,
// tags, children, components and values that the scripts in src/ look up or read. Art and sound are blank,
// named placeholders. The start and the tests build their scenes with it.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Scenes
{
    // Scene 0 is the main menu, "SampleScene" the game.
    public static void Register()
    {
        SceneManager.AddScene("MainMenu", BuildMenu);
        SceneManager.AddScene("SampleScene", BuildGame);
    }

    private static void BuildMenu()
    {
        var menu = Make("Menu").AddComponent<Canvas>();
        menu.gameObject.SetActive(false);
        var ui = Make("MainMenuUI").AddComponent<MainMenuUI>();
        ui.introAnimation = Make("Intro").AddComponent<Animator>();
        ui.uiCanvas = menu;
    }

    private static void BuildGame()
    {
        var camera = Make("Main Camera", null, 0, 10, -13, "MainCamera");
        camera.AddComponent<Camera>();
        var follow = camera.AddComponent<CameraFollow>();
        follow.smoothTime = 0.3f;
        follow.offset = new Vector3(0, 0, -8);
        camera.AddComponent<PostProcessVolume>().profile.AddSettings<ColorGrading>();
        camera.AddComponent<PostProcessController>();
        camera.AddComponent<SlomoController>();
        camera.AddComponent<MovieHelper>();
        var lights = camera.AddComponent<LightsController>();
        Make("End", camera.transform).SetActive(false);
        Make("SuperVinjete", camera.transform).SetActive(false);

        // The player starts on a lowered spike, which rises once the player walks away.
        var player = Make("Player", null, 0, 0, -5);
        follow.player = player;
        lights.player = player.transform;
        player.AddComponent<Player>().deathSfx = Clip("death");
        player.AddComponent<PlayerMove>().speed = 3;
        player.AddComponent<PlayerAnimator>();
        var inventory = player.AddComponent<Inventory>();
        Trigger(player, 0.3f);
        Make("Body", player.transform).AddComponent<Animator>();
        Make("DeadBody", player.transform).SetActive(false);
        inventory.idea = Make("Idea", player.transform, 0, 1.5f);
        inventory.idea.AddComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0);
        inventory.itemList = new List<Sprite>();
        inventory.textureList = new List<Texture2D>();
        inventory.maxInventoryItems = 3;
        inventory.hitClips = new[] { Clip("hit1"), Clip("hit2") };
        inventory.itemPlaceholder = Host.Prefab(Make("ItemPlaceholder"));
        inventory.itemPlaceholder.AddComponent<Item>();
        inventory.itemPlaceholder.AddComponent<MeshRenderer>();
        inventory.hitContainerParticles = Host.Prefab(Make("HitParticles"));
        inventory.hitContainerParticles.transform.rotation = Quaternion.Euler(new Vector3(-90, 0, 0));
        inventory.hitContainerParticles.AddComponent<ParticleSystem>();

        var canvas = Make("Canvas");
        inventory.UI = canvas.AddComponent<Canvas>();
        var ui = canvas.AddComponent<UI>();
        ui.player = player;
        ui.vinjete = Make("Vinjete", canvas.transform).AddComponent<Image>();
        ui.blackOverlay = Make("BlackOverlay", canvas.transform).AddComponent<Image>();
        ui.deathOverlay = Make("DeathOverlay", canvas.transform).AddComponent<Image>();
        ui.deathOverlay.color = new Color(0, 0, 0, 0);
        ui.inventoryPockets = new List<Image>();
        for (var i = 0; i < 3; i++)
        {
            var pocket = Make("Pocket", canvas.transform);
            ui.inventoryPockets.Add(pocket.AddComponent<Image>());
            var pocketScript = pocket.AddComponent<Pocket>();
            pocketScript.emptyImage = Picture("pocket_empty");
            pocketScript.fullImage = Picture("pocket_full");
            pocketScript.inventoryImage = Make("ItemImage", pocket.transform).AddComponent<Image>();
        }

        var fire = Make("Fire", null, 0, 0, 0, "Fireplace").AddComponent<Fire>();
        fire.health = 100;
        fire.addHealthAmount = 30;
        fire.fireWoosh = Clip("fire_woosh");
        Trigger(fire.gameObject, 1.5f);
        Trigger(Make("NoSpikeZone", fire.transform, 0, 0, 0, "NoSpikeZone"), 3);
        fire.lightStrong = Make("LightStrong", fire.transform);
        fire.lightStrong.AddComponent<MeshRenderer>();
        fire.lightAmbient = Make("LightAmbient", fire.transform);
        fire.lightAmbient.AddComponent<MeshRenderer>();
        fire.fireBurst = Host.Prefab(Make("FireBurst"));
        fire.fireBurst.AddComponent<ParticleSystem>();

        var log = Wood("Log");
        var plank = Wood("Plank");
        Crate(4, 0, log, plank);
        Crate(-4, 0, plank, log);
        Crate(0, 4, log, log);

        Spike(0, -5);
        Spike(-5, -4);

        Make("BackgroundWind").AddComponent<AudioSource>();
        var snow = Make("Snow", null, 0, 8, 0).AddComponent<ParticleSystem>();
        snow.rate = 100;
        snow.startSpeed = new ParticleSystem.MinMaxCurve(1, 2);
        snow.startSize = new ParticleSystem.MinMaxCurve(0.1f, 0.2f);
        snow.gameObject.AddComponent<SnowstormController>();

        var barking = Make("Barking");
        barking.AddComponent<AudioSource>();
        barking.AddComponent<BgAudioController>().barkSounds = new[] { Clip("bark1"), Clip("bark2") };
    }

    private static GameObject Wood(string name)
    {
        var wood = Host.Prefab(Make(name, null, 0, 0, 0, "Item"));
        var item = wood.AddComponent<Item>();
        item.itemPicture = Picture(name + "_picture");
        item.itemTexture = new Texture2D(4, 4) { name = name + "_texture" };
        wood.AddComponent<MeshRenderer>();
        Trigger(wood, 0.4f);
        return wood;
    }

    // Its items spawn on the points beside it, from the last; the player reaches both from 0.7 in front.
    private static void Crate(float x, float z, params GameObject[] items)
    {
        var crate = Make("Crate", null, x, 0, z, "ItemContainer");
        Trigger(crate, 0.5f);
        var container = crate.AddComponent<ItemContainer>();
        container.body = Make("Body", crate.transform);
        container.body.AddComponent<MeshRenderer>();
        container.destroyedImage = new Texture2D(4, 4) { name = "crate_destroyed" };
        container.breakSfx = Clip("crate_break");
        container.items = new List<GameObject>(items);
        container.spawnPoints = new List<GameObject>();
        for (var i = 0; i < items.Length; i++)
        {
            container.spawnPoints.Add(Make("SpawnPoint", crate.transform, i - 0.5f, 0, -1));
        }
    }

    private static void Spike(float x, float z)
    {
        var spike = Make("Spike", null, x, 0, z, "Spike");
        Make("Visual", spike.transform).AddComponent<MeshRenderer>();
        Make("Footstep", spike.transform);
        var script = spike.AddComponent<Spike>();
        script.textures = new[] { new Texture2D(4, 4) { name = "spike1" }, new Texture2D(4, 4) { name = "spike2" } };
        script.sfx = new[] { Clip("spike_rise") };
        Trigger(spike, 0.3f).enabled = false;
    }

    private static GameObject Make(string name, Transform parent = null, float x = 0, float y = 0, float z = 0, string tag = "Untagged")
    {
        var obj = new GameObject(name) { tag = tag };
        obj.transform.parent = parent;
        obj.transform.localPosition = new Vector3(x, y, z);
        return obj;
    }

    private static Collider Trigger(GameObject obj, float radius)
    {
        var collider = obj.AddComponent<Collider>();
        collider.radius = radius;
        return collider;
    }

    private static AudioClip Clip(string name) => new AudioClip { name = name };

    private static Sprite Picture(string name)
    {
        var picture = Sprite.Create(new Texture2D(4, 4), new Rect(0, 0, 4, 4), Vector2.zero);
        picture.name = name;
        return picture;
    }
}
