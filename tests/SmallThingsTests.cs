/*
 * Runs small level scripts one at a time on scenes built through Host and checks what each one
 * changes. Each test creates its objects inside Host.Build, advances frames with Host.Step and
 * drives the warrior by holding keys. It then checks sprite colors, colliders, sorting layers, GUI
 * calls or global settings. Warrior gives the scripts the player parts they look up, and
 * SoundTests supplies its Sound and listener. Most assertions depend on the positions, box sizes
 * and frame counts chosen here, so moving an object or changing the warrior's acceleration changes
 * the frame on which the checked state appears.
 */
using UnityEngine;
using Xunit;

public class SmallThingsTests : GameTest
{
    /// <summary>A warrior as a level holds it: sprite, "Player" hitbox, sword, shield, arrow and bars, with the Sound
    /// its Start plays music on and the camera's listener its effects play at.</summary>
    static WarriorController Warrior(Vector3 at)
    {
        // Two pooled effect sources, built before the warrior so its Start finds the Sound.
        SoundTests.MakeSound(2);
        SoundTests.Listener();
        var arrow = Make("Arrow", at);
        var arrowScript = arrow.AddComponent<ProjectileBehavior>();
        // The arrow object is made a prefab through Host before its script is handed to the
        // warrior as Arrow.
        Host.MakePrefab(arrow);
        var player = Make("Warrior", at);
        var warrior = player.AddComponent<WarriorController>();
        warrior.Arrow = arrowScript;
        warrior.acceleration = 2;
        warrior.health = warrior.maxHealth = 10;
        var sprite = Make("Sprite", at, player.transform);
        sprite.AddComponent<SpriteRenderer>();
        sprite.AddComponent<Animator>();
        sprite.AddComponent<EntitySpriteControlBehavior>();
        var hitbox = Make("Hitbox", at, player.transform, "Player");
        Box(hitbox, 20, 20);
        hitbox.AddComponent<PlayerHitboxHandler>().parent = warrior;
        // The sword sits 20 units north of the warrior, tagged "FriendlyWeapon", and stays
        // inactive until a swing.
        warrior.SwordHurtBox = Make("Sword", at + new Vector3(0, 20, 0), player.transform, "FriendlyWeapon");
        Box(warrior.SwordHurtBox, 20, 20);
        warrior.SwordHurtBox.SetActive(false);
        warrior.ShieldHitbox = Make("Shield", at, player.transform);
        warrior.ShieldHitbox.SetActive(false);
        warrior.ArrowEmitter = Make("ArrowEmitter", at, player.transform);
        var bars = player.AddComponent<WarriorRefresh>();
        bars.wc = warrior;
        // One 60×60 texture serves for all three bar icons.
        bars.swordIcon = bars.shieldIcon = bars.arrowIcon = new Texture2D(60, 60);
        return warrior;
    }

    /// <summary>
    /// Holds the key for the given number of frames, then releases it so later steps run with no
    /// input.
    /// </summary>
    static void Walk(string key, int frames)
    {
        Host.Hold(key);
        Host.Step(frames);
        Host.Release(key);
    }

    [Fact]
    public void IllusoryWallFadesAndLetsThePlayerThroughWhenTheSwordTouchesIt()
    {
        SpriteRenderer wall = null;
        WarriorController warrior = null;
        Host.Build(() =>
        {
            warrior = Warrior(Vector3.zero);
            // The wall is centered 30 units north, so a swing from the sword box centered 20 units
            // north reaches it.
            var go = Make("IllusoryWall", new Vector3(0, 30, 0), null, "Neutral");
            wall = go.AddComponent<SpriteRenderer>();
            Box(go, 40, 20, false);
            go.AddComponent<IllusoryWall>();
        });
        Host.Step(5);
        Assert.True(wall.collider2D.enabled);

        // Key "1" swings the sword into the wall.
        Walk("1", 3);
        Host.Step(15);
        Assert.False(wall.collider2D.enabled);
        // Fifteen frames after the swing the collider is already off while the fade is only
        // partway done.
        Assert.InRange(wall.color.a, 0.5f, 0.99f);
        Host.Step(90);
        Assert.True(wall.color.a <= 0);
        // With the collider gone, walking north for 30 frames carries the warrior past y 50,
        // beyond the wall's box.
        Walk("w", 30);
        Assert.True(warrior.transform.position.y > 50);
    }

    [Fact]
    public void BlotOutDarkensByThirdsAsThePlayerGoesDeeperAndLightensOnTheWayBack()
    {
        SpriteRenderer blackout = null;
        Host.Build(() =>
        {
            Warrior(Vector3.zero);
            blackout = Make("Blackout", Vector3.zero).AddComponent<SpriteRenderer>();
            blackout.color = new Color(0, 0, 0, 0);
            foreach (float start in new[] { 30f, 60f, 90f })
            {
                // Each zone is 100 wide and centered at start + 50, so the three zones overlap and
                // begin at x 30, 60 and 90.
                var zone = Make("BlotOut", new Vector3(start + 50, 0, 0));
                Box(zone, 100, 100);
                zone.AddComponent<BlotOut>().BlackoutBox = blackout;
            }
        });
        Host.Step();
        float[] darkness = new float[6];
        // Each 15-frame walk east enters one more zone, and each walk west leaves one.
        for (int i = 0; i < 3; i++) { Walk("d", 15); darkness[i] = blackout.color.a; }
        for (int i = 3; i < 6; i++) { Walk("a", 15); darkness[i] = blackout.color.a; }
        // Values go up by 0.33 on the way in (0.33, 0.66, 1) and down on the way back (0.67, 0.34,
        // then close to 0).
        float[] expected = { 0.33f, 0.66f, 1f, 0.67f, 0.34f, 0f };
        // The first five values are checked to three decimal places and the last to one, so a
        // leftover such as 0.01 still rounds to 0.
        for (int i = 0; i < 6; i++) Assert.Equal(expected[i], darkness[i], i < 5 ? 3 : 1);
    }

    [Fact]
    public void TutorialTextShowsWhileThePlayerStandsInIt()
    {
        GUIText hint = null;
        Host.Build(() =>
        {
            Warrior(Vector3.zero);
            // The 40-wide zone centered at x 60 lies ahead of the warrior: 20 frames east reach it
            // and 30 more carry past it.
            var zone = Make("TutorialZone", new Vector3(60, 0, 0));
            Box(zone, 40, 40);
            hint = Make("Hint", Vector3.zero).AddComponent<GUIText>();
            hint.text = "Press 1 to swing";
            hint.gameObject.SetActive(false);
            zone.AddComponent<TutorialText>().DisappearingObject = hint.gameObject;
        });
        Host.Step();
        Assert.DoesNotContain(hint, Host.ShownTexts());
        Walk("d", 20);
        Assert.Contains(hint, Host.ShownTexts());
        Walk("d", 30);
        Assert.DoesNotContain(hint, Host.ShownTexts());
    }

    [Fact]
    public void SwitchLayerColliderMovesThePlayersSpriteToItsLayerWhileThePlayerIsOnIt()
    {
        WarriorController warrior = null;
        Host.Build(() =>
        {
            warrior = Warrior(Vector3.zero);
            var tile = Make("Bridge", new Vector3(60, -20, 0)).AddComponent<SwitchLayerCollider>();
            tile.layerName = "Overhead";
            tile.layerOrderNum = 5;
            tile.height = 40;
            tile.width = 40;
        });
        Host.Step(5);
        SpriteRenderer sprite = warrior.mySpriteRenderer;
        // Before the warrior reaches the bridge, its sprite is on the "Entity" layer.
        Assert.Equal("Entity", sprite.sortingLayerName);

        Walk("d", 30);
        Assert.Equal("Overhead", sprite.sortingLayerName);
        Assert.Equal(5, sprite.sortingOrder);
        Walk("d", 30);
        Assert.Equal("Entity", sprite.sortingLayerName);
        // Leaving the tile puts the sprite back on "Entity" with order 2, not on the tile's order
        // 5.
        Assert.Equal(2, sprite.sortingOrder);
    }

    [Fact]
    public void RegKeyAddsOneKeyAndPickupsShowsTheCount()
    {
        WarriorController warrior = null;
        GameObject key = null;
        Host.Build(() =>
        {
            warrior = Warrior(Vector3.zero);
            key = Make("RegKey", new Vector3(60, 0, 0));
            Box(key, 16, 16);
            key.AddComponent<RegKey>();
            var pickups = Make("Pickups", Vector3.zero).AddComponent<Pickups>();
            pickups.playerController = warrior;
            pickups.bossKeyTexture = pickups.regKeyTexture = new Texture2D(64, 64);
        });
        Host.Step();
        // Pickups draws the regular key count as a label at x 88.
        Assert.Contains(Host.GuiCalls, c => c.kind == "Label" && c.rect.x == 88 && c.text == "0");

        Walk("d", 40);
        Host.Step(5);
        // Unity's overloaded == reports a destroyed object as null, so this checks the key was
        // destroyed on pickup.
        Assert.True(key == null);
        Assert.Equal(1, warrior.regKeys);
        Assert.Contains(Host.GuiCalls, c => c.kind == "Label" && c.rect.x == 88 && c.text == "1");
    }

    [Fact]
    public void SphereGlowRescalesEveryFifthFrameAndAfterImageAndDestroyAnimationGoOnTime()
    {
        GameObject glow = null, afterImage = null, explosion = null;
        Host.Build(() =>
        {
            glow = Make("Glow", Vector3.zero);
            glow.AddComponent<SphereGlow>();
            afterImage = Make("AfterImage", Vector3.zero);
            afterImage.AddComponent<AfterImageBehavior>().LifeDuration = 0.5f;
            explosion = Make("Explosion", Vector3.zero);
            var animator = Make("ExplosionSprite", Vector3.zero, explosion.transform).AddComponent<Animator>();
            animator.clips.Add(new AnimationClip("Burst", 0.4f));
            animator.clips.Add(new AnimationClip("Invisible", 1));
            explosion.AddComponent<DestroyAnimation>();
        });
        // For four frames the glow keeps its unit scale; on the fifth it takes a uniform size
        // between 40 and 50.
        Host.Step(4);
        Assert.Equal(Vector3.one, glow.transform.localScale);
        Host.Step();
        float size = glow.transform.localScale.x;
        Assert.InRange(size, 40, 50);
        Assert.Equal(new Vector3(size, size, size), glow.transform.localScale);
        // The size holds for the next four frames and changes again on the tenth, so the glow
        // rescales every fifth frame.
        Host.Step(4);
        Assert.Equal(size, glow.transform.localScale.x);
        Host.Step();
        Assert.NotEqual(size, glow.transform.localScale.x);
        Assert.InRange(glow.transform.localScale.x, 40, 50);

        // The after-image (life 0.5) and the explosion (Burst clip 0.4) both still exist 20 steps
        // after the scene is built and are both gone 10 steps later.
        Host.Step(10);
        Assert.True(afterImage != null && explosion != null);
        Host.Step(10);
        Assert.True(afterImage == null && explosion == null);
    }

    [Fact]
    public void SlowMoDebugStepsTheTimeScaleToAHalfAQuarterAndBack()
    {
        var util = Make("Util", Vector3.zero).AddComponent<Util>();
        // Starting from scale 1, each call halves the time scale until 0.25, then the next call
        // returns it to 1 and the cycle begins again.
        foreach (float scale in new[] { 0.5f, 0.25f, 1f, 0.5f })
        {
            util.SlowMoDebug();
            Assert.Equal(scale, Time.timeScale);
        }
    }

    [Fact]
    public void SaveLoadSceneButtonLoadsItsScene()
    {
        // Scene index 2 is registered to build a loader that has its default target.
        Host.RegisterScene(2, () => Make("Level3Loader", Vector3.zero).AddComponent<SaveLoadScene>());
        Host.Build(() => Make("Loader", Vector3.zero).AddComponent<SaveLoadScene>().sceneToLoad = 2);
        Host.Step();
        // The labels show one more than each index: the scene built here shows as 1 and
        // sceneToLoad 2 shows as "Load Scene 3".
        Assert.Contains(Host.GuiCalls, c => c.kind == "Label" && c.text == "Current Scene: 1");
        Assert.Contains(Host.GuiCalls, c => c.kind == "Button" && c.text == "Load Scene 3");

        // The click point must fall inside the button's rectangle.
        Host.Click(512, 750);
        Host.Step(2);
        Assert.Null(GameObject.Find("Loader"));
        // After the load the new loader shows index 2 as "Current Scene: 3", and its default
        // target shows as "Load Scene 1".
        Assert.Contains(Host.GuiCalls, c => c.kind == "Label" && c.text == "Current Scene: 3");
        Assert.Contains(Host.GuiCalls, c => c.kind == "Button" && c.text == "Load Scene 1");
    }

    [Fact]
    public void FrameRateManagerSetsTheFrameRateAndVSync()
    {
        Host.Build(() => Make("FrameRate", Vector3.zero).AddComponent<FrameRateManager>());
        Host.Step();
        Assert.Equal(30, Application.targetFrameRate);
        // vSyncCount 0 turns off vertical sync, which Unity requires before targetFrameRate takes
        // effect.
        Assert.Equal(0, QualitySettings.vSyncCount);
    }
}
