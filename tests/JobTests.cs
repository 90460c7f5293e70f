/*
 * Runs the game's scenes frame by frame through Host and a held-input state, and checks each
 * behaviour by what it leaves behind: object states, animator values, scene names and the list of
 * played clips. Most tests start with Load, which resets input, the time scale and the played-clip
 * list before loading a scene by index. Frames then holds the named inputs for a run of frames and
 * releases them afterwards. Input, Time and AudioSource.played are static and shared, so tests run
 * one at a time, and Dispose fails any test that leaves anything in Host.errors.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// One test a job of ../shared/JOBS.md, through the scenes that example/ builds, the frame loop and typed input.
public class JobTests : IDisposable
{
    /// <summary>
    /// A static constructor runs once, before the first test instance is made, so Scenes.Register
    /// always comes before any Load.
    /// </summary>
    static JobTests() => Scenes.Register();

    /// <summary>
    /// Release empties the held, axis and previous-frame sets, so nothing held by an earlier test
    /// carries over. timeScale is reset because the motion-key test leaves it at 0.2 or 3. The
    /// played list is cleared so that Played counts only this test's clips.
    /// </summary>
    private static void Load(int scene)
    {
        Input.Release();
        Time.timeScale = 1;
        AudioSource.played.Clear();
        SceneManager.LoadScene(scene);
    }

    /// <summary>
    /// Inputs stay held for the whole run, but a button or key is reported down only in the first
    /// frame, because BeginFrame takes held minus the previous frame's set. Releasing afterwards
    /// clears that set, so Frames(1, "Fire1") twice in a row gives two separate presses, not one
    /// long hold.
    /// </summary>
    private static void Frames(int count, params string[] inputs)
    {
        Input.Hold(inputs);
        Host.Frames(count);
        Input.Release();
    }

    /// <summary>
    /// Compares with a 0.001 tolerance rather than exact equality, since positions come from float
    /// arithmetic over many frames.
    /// </summary>
    private static bool At(float x, float y, float z, Vector3 position) => Vector3.Distance(new Vector3(x, y, z), position) < 0.001f;

    // Fire1 for one frame, then 20 frames for what it started.
    private static void Press()
    {
        Frames(1, "Fire1");
        Frames(20);
    }

    private static T Find<T>() where T : UnityEngine.Object => FindObjectOfType<T>();

    /// <summary>
    /// Matches by prefix, so a clip named "hit2" counts toward Played("hit"), and any variant of a
    /// clip is counted.
    /// </summary>
    private static int Played(string clip) => AudioSource.played.Count(c => c.StartsWith(clip));

    // To 0.7 in front of the first crate, at (4, 0, 0), facing up and right.
    private static void WalkToCrate()
    {
        Frames(67, "Horizontal=1", "Vertical=1");
        Frames(5, "Vertical=1");
    }

    // How often the game quits while it runs.
    private static int Quits(Action run)
    {
        var quits = 0;
        Action quit = () => quits++;
        // The handler is removed after run, so later tests that quit do not keep adding to this
        // counter.
        Application.quitting += quit;
        run();
        Application.quitting -= quit;
        return quits;
    }

    // No script may throw.
    public void Dispose()
    {
        // The errors are copied before the list is cleared, so the next test starts with an empty
        // list even when this assert fails.
        var errors = Host.errors.ToList();
        Host.errors.Clear();
        Assert.Empty(errors);
    }

    [Fact]
    public void MainMenu_ShowsTheIntroThenTheMenu_WhoseButtonsLoadTheGameAndQuit()
    {
        Load(0);
        var menu = Find<MainMenuUI>();
        // The switch from intro to menu falls between frame 700 and frame 715.
        Frames(700);
        Assert.True(menu.introAnimation.gameObject.activeSelf);
        Assert.False(menu.uiCanvas.gameObject.activeSelf);
        Frames(15);
        Assert.False(menu.introAnimation.gameObject.activeSelf);
        Assert.True(menu.uiCanvas.gameObject.activeSelf);
        Assert.Equal(1, Quits(menu.ExitGame));
        menu.StartGame();
        Assert.Equal("SampleScene", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void Walk_MovesAndFacesThePlayer_AndTheCameraEasesAfterAtItsHeight()
    {
        Load(1);
        var player = Find<Player>().transform;
        var animator = player.GetComponentInChildren<Animator>();
        Frames(50, "Horizontal=1");
        // Fifty frames of Horizontal=1 put the player at x = 3. The camera eases after it and is
        // still between 1 and 2.9, while its height stays at 10.
        Assert.Equal(3, player.position.x, 3);
        Assert.Equal(1, player.localScale.x);
        Assert.True(animator.GetBool("Moving") && animator.GetBool("LookingDown"));
        Assert.Equal(1, animator.GetFloat("X"));
        Assert.InRange(Camera.main.transform.position.x, 1, 2.9f);
        Assert.Equal(10, Camera.main.transform.position.y);
        // A single frame of Vertical=1 flips the scale to -1 and clears LookingDown.
        Frames(1, "Vertical=1");
        Assert.Equal(-1, player.localScale.x);
        Assert.False(animator.GetBool("LookingDown"));
    }

    [Fact]
    public void Fire1_SetsTheHitTrigger()
    {
        Load(1);
        Frames(1, "Fire1");
        Assert.True(Find<Player>().GetComponentInChildren<Animator>().GetBool("Hit"));
    }

    [Fact]
    public void BashingACrate_SpawnsItsLastItem_UntilItBreaks_ThenOnlyShakes()
    {
        Load(1);
        var crate = Find<ItemContainer>();
        var body = crate.body.GetComponent<MeshRenderer>().material;
        WalkToCrate();
        Frames(1, "Fire1");
        // During the bash frame the crate is moved off (4, 0, 0); it is checked back in place
        // after the next 20 frames.
        Assert.False(At(4, 0, 0, crate.transform.position));
        var plank = Find<Item>();
        Frames(20);
        Assert.Equal("Plank(Clone)", plank.name);
        Assert.True(At(4.5f, 0, -1, plank.transform.position) && At(4, 0, 0, crate.transform.position));
        Assert.True(At(-90, 25, 0, GameObject.Find("HitParticles(Clone)").transform.rotation.eulerAngles));
        Assert.Equal(1, Played("hit"));
        Assert.Null(body.mainTexture);
        Assert.Equal(0, Played("crate_break"));

        // The second press leaves the crate showing its destroyed texture. A third press spawns no
        // Item and still moves the crate, and crate_break plays once.
        Press();
        Assert.Equal("crate_destroyed", body.mainTexture.name);
        Frames(1, "Fire1");
        Frames(1);
        Assert.Empty(FindObjectsOfType<Item>());
        Assert.False(At(4, 0, 0, crate.transform.position));
        Assert.Equal(1, Played("crate_break"));

        // With a prefab twice in its list, each bash still takes the last item.
        var crates = FindObjectsOfType<ItemContainer>();
        // A copy of the first item of another crate is inserted at index 1, and a spawn point is
        // added so the two lists stay the same length. Two bashes must then yield Log first and
        // Plank second.
        crates[2].items.Insert(1, crates[1].items[0]);
        crates[2].spawnPoints.Add(crates[2].spawnPoints[0]);
        crates[2].BashContainer();
        crates[2].BashContainer();
        Assert.Equal(new[] { "Log(Clone)", "Plank(Clone)" }, FindObjectsOfType<Item>().Select(i => i.name));
    }

    [Fact]
    public void PickingUp_TakesTheItemOutOfTheWorldIntoAPocket_UpToTheMaximum()
    {
        Load(1);
        var inventory = Find<Inventory>();
        var pockets = FindObjectsOfType<Pocket>();
        WalkToCrate();
        Press();
        var plank = Find<Item>();
        Frames(1, "Fire1");
        // Uses UnityEngine.Object's bool conversion, which turns false once the object is
        // destroyed.
        Assert.False(plank);
        Assert.Equal("Plank_picture", inventory.itemList.Single().name);
        Assert.Equal("Plank_picture", pockets[0].inventoryImage.sprite.name);
        Assert.Equal("pocket_full", pockets[0].GetComponent<Image>().sprite.name);
        Assert.False(pockets[1].inventoryImage.enabled);

        // With the plank already in a pocket and a maximum of 1, pressing Fire1 beside the log
        // must leave it in the world.
        inventory.maxInventoryItems = 1;
        Frames(20);
        var log = Find<Item>();
        Frames(1, "Fire1");
        Assert.True(log);
        Assert.Single(inventory.itemList);
    }

    [Fact]
    public void Throwing_FeedsTheFireWithTheLastItem_AndNothingWhenEmptyHanded()
    {
        Load(1);
        var inventory = Find<Inventory>();
        var fire = Find<Fire>();
        var pockets = FindObjectsOfType<Pocket>();
        WalkToCrate();
        Press();
        Press();
        Press();
        // Walking 67 frames left from the crate brings the player to the fire while holding two
        // items. The throw takes the last one, the log, and leaves the plank.
        Frames(67, "Horizontal=-1");
        var health = fire.health;
        Frames(1, "Fire1");
        var thrown = Find<Item>();
        Assert.Equal("Log_texture", thrown.GetComponent<MeshRenderer>().material.mainTexture.name);
        Assert.Equal("Plank_picture", inventory.itemList.Single().name);
        Assert.False(pockets[1].inventoryImage.enabled);
        // The whoosh comes between 4 and 14 frames after the throw. Health rises by just under 30
        // because the fire keeps draining over those frames.
        Frames(4);
        Assert.Equal(0, Played("fire_woosh"));
        Frames(10);
        Assert.Equal(1, Played("fire_woosh"));
        Assert.InRange(fire.health - health, 29.5f, 30);
        Assert.False(thrown);
        Assert.NotNull(GameObject.Find("FireBurst(Clone)"));

        // This throw empties the inventory. The following empty-handed press still plays a whoosh
        // but adds nothing, so health only drains.
        Press();
        Assert.Empty(inventory.itemList);
        health = fire.health;
        Press();
        Assert.Equal(2, Played("fire_woosh"));
        Assert.True(fire.health < health);
    }

    [Fact]
    public void IdeaBubble_FadesInBesideACrateWithItems_AndOutAtTheFireEmptyHanded()
    {
        Load(1);
        var idea = Find<Inventory>().idea.GetComponent<SpriteRenderer>();
        Frames(30);
        // The bubble is invisible after 30 frames away from the crate, fully shown after 60 frames
        // beside it, and gone again after 60 frames at the fire.
        Assert.Equal(0, idea.color.a, 2);
        WalkToCrate();
        Frames(60);
        Assert.True(idea.color.a > 0.99f);
        Frames(67, "Horizontal=-1");
        Frames(60);
        Assert.True(Find<Inventory>().availableFireplace);
        Assert.True(idea.color.a < 0.01f);
    }

    [Fact]
    public void Fire_DrainsAndShowsItsHealth_WinsOnceAt200_ThenReturnsToTheMenu()
    {
        Load(1);
        var fire = Find<Fire>();
        var ui = Find<UI>();
        Frames(50);
        // After 50 frames health is 99. The fire's scale is 0.99 (health / 100) and the vignette's
        // scale is twice that.
        Assert.Equal(99, fire.health, 2);
        Assert.Equal(0.99f, fire.transform.localScale.x, 3);
        Assert.Equal(1.98f, ui.vinjete.transform.localScale.x, 3);
        Assert.True(fire.lightStrong.GetComponent<MeshRenderer>().material.color.a >= 0.495f);

        // At 25.02 health the black overlay reaches half alpha after one frame, while the vignette
        // keeps its 1.98 scale.
        fire.health = 25.02f;
        Frames(1);
        Assert.Equal(0.5f, ui.blackOverlay.color.a, 3);
        Assert.Equal(1.98f, ui.vinjete.transform.localScale.x, 3);

        // Over 200 the win fires in one frame. The scene is unchanged at 1220 frames and has
        // become MainMenu by 1230.
        fire.health = 250;
        Frames(1);
        Assert.True(fire.hasWon);
        Assert.True(GameObject.Find("End") && GameObject.Find("SuperVinjete"));
        Assert.False(ui.gameObject.activeSelf);
        Frames(1220);
        Assert.Equal("SampleScene", SceneManager.GetActiveScene().name);
        Frames(10);
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void Spikes_RiseAwayFromThePlayer_KillOnce_AndSinkInTheNoSpikeZone()
    {
        Load(1);
        var spike = Find<Spike>();
        Frames(10);
        // Before the player moves, the spike's visual rests at -0.5 with its collider off. After
        // walking it has risen to 0.26, and spike_rise has played twice.
        Assert.Equal(-0.5f, spike.transform.Find("Visual").localPosition.y);
        Assert.False(spike.GetComponent<Collider>().enabled);
        Frames(14, "Horizontal=1");
        Frames(15);
        Assert.Equal(0.26f, spike.transform.Find("Visual").localPosition.y, 3);
        Assert.True(spike.GetComponent<Collider>().enabled);
        Assert.False(spike.transform.Find("Footstep").gameObject.activeSelf);
        Assert.Equal(2, Played("spike_rise"));
        Frames(14, "Horizontal=-1");
        Assert.False(Find<Player>().alive);
        // Placing the dead player on a second spike must not play death again.
        Find<Player>().transform.position = FindObjectsOfType<Spike>()[1].transform.position;
        Frames(5);
        Assert.Equal(1, Played("death"));

        Load(1);
        Frames(20, "Horizontal=1");
        // With health at 180, every spike has gone within 60 frames.
        Find<Fire>().health = 180;
        Frames(60);
        Assert.Empty(FindObjectsOfType<Spike>());
    }

    [Fact]
    public void Death_StopsInput_HopsTheBody_FadesIn_AndLoadsTheMenu()
    {
        Load(1);
        var player = Find<Player>();
        var fire = Find<Fire>();
        var animator = player.GetComponentInChildren<Animator>();
        // Health of 10.1 runs out within 10 frames. After that, Fire1 and Horizontal are ignored:
        // Hit stays false and x stays 0.
        fire.health = 10.1f;
        Frames(10);
        Assert.False(player.alive);
        Assert.False(animator.gameObject.activeSelf);
        var body = player.transform.Find("DeadBody");
        Assert.True(body.gameObject.activeSelf);
        Frames(1, "Fire1");
        Frames(24, "Horizontal=1");
        Assert.False(animator.GetBool("Hit"));
        Assert.Equal(0, player.transform.position.x);
        // The body is at height 1 mid-hop and back at 0 twenty frames later.
        Assert.Equal(1, body.localPosition.y, 2);
        Frames(20);
        Assert.Equal(0, body.localPosition.y, 2);
        Assert.Equal(1, Played("death"));
        Frames(18);
        Assert.InRange(Find<UI>().deathOverlay.color.a, 0.95f, 1);
        Frames(10);
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void Snowstorm_ComesAfter15Seconds_For5_AndPushesThePlayerOnlyThen()
    {
        Load(1);
        var snow = Find<ParticleSystem>();
        var storm = Find<SnowstormController>();
        var player = Find<Player>().transform;
        var wind = GameObject.Find("BackgroundWind").GetComponent<AudioSource>();
        // No storm and no push at 745 frames. By 845 the storm is active, with denser, larger and
        // faster snow, full wind volume and the player pushed to x 1.8–2. It is over 260 frames
        // later, with the player at x = 5.
        Frames(745);
        Assert.False(storm.snowstormActive);
        Assert.Equal(0, player.position.x);
        Frames(100);
        Assert.True(storm.snowstormActive);
        Assert.Equal((300, 0.4f, 50), (snow.rate, snow.startSize.constantMax, snow.velocityY));
        Assert.Equal(1, wind.volume, 3);
        Assert.InRange(player.position.x, 1.8f, 2);
        Frames(260);
        Assert.False(storm.snowstormActive);
        Assert.Equal((100, 0.2f, 0), (snow.rate, snow.startSize.constantMax, snow.velocityY));
        Assert.Equal(0.2f, wind.volume, 3);
        Assert.Equal(5, player.position.x, 1);
    }

    [Fact]
    public void ColourTemperature_IsHighAtTheFire_LowAtDistanceMaxAndBeyond()
    {
        Load(1);
        var player = Find<Player>().transform;
        var temperature = Camera.main.GetComponent<PostProcessVolume>().profile.GetSetting<ColorGrading>().temperature;
        Frames(1);
        // The temperature is 0 at the start, 10 with the player at the origin and -10 at z = 20.
        Assert.Equal(0, temperature.value, 3);
        player.position = Vector3.zero;
        Frames(1);
        Assert.Equal(10, temperature.value, 3);
        player.position = new Vector3(0, 0, 20);
        Frames(1);
        Assert.Equal(-10, temperature.value, 3);
    }

    [Fact]
    public void Lights_FollowTheCampfireAndThePlayer()
    {
        Load(1);
        Frames(30, "Horizontal=1");
        Assert.Equal(new Vector4(0, 0, 0, 10), Shader.GetGlobalVector("_Campfire"));
        var torch = Shader.GetGlobalVector("_Torch");
        Assert.Equal(1.8f, torch.x, 3);
        Assert.Equal(-5, torch.z, 3);
        Assert.Equal(1, torch.w);
    }

    [Fact]
    public void Barking_PlaysARandomClipEvery1To3Seconds()
    {
        Load(1);
        Frames(600);
        // Barks are random, so over 600 frames only a range of 4 to 12 is checked.
        Assert.InRange(Played("bark"), 4, 12);
    }

    [Fact]
    public void SlowAndFastMotion_FollowTheHeldKeys_XBeforeC()
    {
        Load(1);
        Frames(1, "X");
        Assert.Equal(0.2f, Time.timeScale);
        Frames(1, "C");
        Assert.Equal(3, Time.timeScale);
        // With X and C held together the scale is 0.2, so X wins. With no keys held it returns to
        // 1.
        Frames(1, "X", "C");
        Assert.Equal(0.2f, Time.timeScale);
        Frames(1);
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void MovieKeys_MSilencesTheBarking_EscapeQuits()
    {
        Load(1);
        // Two separate presses of M, since Release in between makes the second one a new press. No
        // barks follow in 300 frames.
        Frames(1, "M");
        Frames(1, "M");
        Frames(300);
        Assert.Equal(0, Played("bark"));
        Assert.False(GameObject.Find("Barking"));
        Assert.Equal(1, Quits(() => Frames(1, "Escape")));
    }

    [Fact]
    public void SpriteToTexture_CopiesJustTheSpritesPixels()
    {
        Load(1);
        var texture = new Texture2D(4, 4);
        // Pixel i has red = i and the texture is 4 wide, so the index is y·4 + x. The rect at (1,
        // 2) of size 2×2 covers indices 9, 10, 13 and 14.
        texture.SetPixels(Enumerable.Range(0, 16).Select(i => new Color(i, 0, 0)).ToArray());
        var cropped = Find<Inventory>().SpriteToTexture(Sprite.Create(texture, new Rect(1, 2, 2, 2), Vector2.zero));
        Assert.Equal(new float[] { 9, 10, 13, 14 }, cropped.GetPixels(0, 0, 2, 2).Select(c => c.r));
    }

    [Fact]
    public void InventoryImage_ShowsASprite_AndNullClearsIt()
    {
        // Needs no scene: the component is built on a fresh GameObject and checked on its own.
        var image = new GameObject("Image").AddComponent<InventoryImage>();
        image.inventoryImage = image.gameObject.AddComponent<Image>();
        var sprite = Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), Vector2.zero);
        image.setImage(sprite);
        Assert.Same(sprite, image.inventoryImage.sprite);
        image.setImage(null);
        Assert.Null(image.inventoryImage.sprite);
    }
}
