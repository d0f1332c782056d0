/*
 * Drives the earth boss fight frame by frame. BossRoom builds the whole room inside Host.Build and
 * then feeds weapon counts into DataInfoHolder's play data. Each test steps the Host and reads the
 * boss's fields, the spawned objects, GUI calls and played sounds. The weapon pairs passed to
 * BossRoom decide which attack a test sees: sword counts give melee range and the slam, arrow
 * counts give ranged distance and the rock, and a near even mix gives a range that keeps changing.
 * The room-loading test builds its own small scene around a TileData instead.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.YomiAssets.Scripts.Data;
using UnityEngine;
using Xunit;

public class BossTests : GameTest
{
    /// <summary>
    /// Adds an Animator holding the given clips, then hands the object to Host.MakePrefab. The slam
    /// test finds no AOE before the slam even though the Dust prefab carries one, so
    /// FindObjectOfType sees only spawned copies.
    /// </summary>
    static GameObject Prefab(string name, params AnimationClip[] clips)
    {
        var go = new GameObject(name);
        go.AddComponent<Animator>().clips.AddRange(clips);
        Host.MakePrefab(go);
        return go;
    }

    /// <summary>
    /// Same as the overload above, but returns the added script, which is what typed prefab fields
    /// such as Rock and GroundSlamDust take.
    /// </summary>
    static T Prefab<T>(string name, params AnimationClip[] clips) where T : Component
    {
        var go = new GameObject(name);
        go.AddComponent<Animator>().clips.AddRange(clips);
        var script = go.AddComponent<T>();
        Host.MakePrefab(go);
        return script;
    }

    /// <summary>
    /// The child placed at the parent's position, whose EntitySpriteControlBehavior becomes the
    /// boss's animScript. The slam test calls Attack on it directly to switch the attack state.
    /// </summary>
    static EntitySpriteControlBehavior Sprite(Transform parent)
    {
        GameObject sprite = Make("Sprite", parent.position, parent);
        sprite.AddComponent<SpriteRenderer>();
        sprite.AddComponent<Animator>();
        return sprite.AddComponent<EntitySpriteControlBehavior>();
    }

    /// <summary>
    /// The boss room: Sound with the music groups used, a camera listening, a Warrior with its HUD
    /// and hitbox at playerPosition, the boss at the origin facing down with its emitters, prefabs
    /// and defeat text, and an alert box holding both. weapons: the play data collected so far.
    /// </summary>
    static BigBoss BossRoom(Vector3 playerPosition, params (string weapon, int count)[] weapons)
    {
        BigBoss boss = null;
        Host.Build(() =>
        {
            // The defeat test looks for BOSS_EARTH_END among the played sounds, so that group must
            // be registered here.
            MakeSound(Music.MAIN_TITLE, Music.DUNGEON_EARTH, Music.BOSS_EARTH, Music.BOSS_EARTH_END).delay = 0.2f;
            Make("Camera", Vector3.zero).AddComponent<AudioListener>();

            GameObject player = Make("Warrior", playerPosition);
            var warrior = player.AddComponent<WarriorController>();
            // Ten health makes the damage easy to trace: dust at -2 leaves 8, a rock at -3 leaves
            // 7.
            warrior.health = warrior.maxHealth = 10;
            warrior.acceleration = 1;
            warrior.Arrow = Prefab<ProjectileBehavior>("Arrow");
            warrior.HitSpark = Prefab("HitSpark");
            warrior.HitSparkEmitter = player.transform;
            // The sword box is 20 above the player. For the player at y -40 it spans y -30 to -10,
            // which overlaps the boss's 40 by 40 box (y -20 to 20), so the defeat test's sword hit
            // can land.
            warrior.SwordHurtBox = Make("Sword", playerPosition + new Vector3(0, 20, 0), player.transform, "FriendlyWeapon");
            Box(warrior.SwordHurtBox, 20, 20);
            warrior.SwordHurtBox.SetActive(false);
            var refresh = player.AddComponent<WarriorRefresh>();
            refresh.wc = warrior;
            refresh.swordIcon = refresh.shieldIcon = refresh.arrowIcon = new Texture2D(60, 60);
            var health = player.AddComponent<PlayerHealth>();
            health.pc = warrior;
            health.symbolTexture = new Texture2D(40, 40) { name = "PlayerHeart" };
            Sprite(player.transform);
            GameObject hitbox = Make("Hitbox", playerPosition, player.transform, "Player");
            Box(hitbox, 20, 20);
            hitbox.AddComponent<PlayerHitboxHandler>().parent = warrior;

            GameObject bossObject = Make("Earth Boss", Vector3.zero, null, "Enemy");
            boss = bossObject.AddComponent<BigBoss>();
            boss.health = boss.maxHealth = 20;
            boss.speed = 1;
            // A sword player should get hitRange equal to meleeDist (50), and an arrow player
            // rangedDist (200).
            boss.meleeDist = 50;
            boss.rangedDist = 200;
            boss.telegraphDuration = 10;
            boss.recoveryDuration = 300;
            boss.hitStunDuration = 5;
            boss.RecheckValuesCooldownTimer = 20;
            boss.mainHitbox = Box(bossObject, 40, 40);
            boss.GraphicalParent = Make("Graphics", Vector3.zero, bossObject.transform);
            boss.animScript = Sprite(boss.GraphicalParent.transform);
            boss.mySpriteRenderer = boss.animScript.GetComponent<SpriteRenderer>();
            // All three emitters are the Graphics child at the boss's own position, so spawn
            // positions are checked against boss.transform.position.
            boss.GroundSlamEmitter = boss.RockEmitter = boss.RockShadowEmitter = boss.GraphicalParent;
            // The "Invisible" clip is what the rock test waits on before the landed rock and its
            // shadow go away.
            boss.GroundSlamDust = Prefab<AOE>("Dust", new AnimationClip("Dust", 2), new AnimationClip("Invisible", 1));
            boss.GroundSlamDust.width = boss.GroundSlamDust.height = 60;
            boss.GroundSlamDust.damage = -2;
            boss.GroundSlamDust.delayDuration = 5;
            boss.Rock = Prefab<AOE_Projectile>("Rock", new AnimationClip("Spin", 3), new AnimationClip("Invisible", 1));
            boss.Rock.width = boss.Rock.height = 40;
            boss.Rock.damage = -3;
            boss.Rock.AssistantEffects = Prefab("RockDust");
            boss.rockShadow = Prefab<MovingShadow>("RockShadow");
            boss.DeathExplosion = Prefab("Explosion");
            boss.DefeatAnimation = Prefab("Crumble");
            var bar = bossObject.AddComponent<BossHealth>();
            bar.pc = boss;
            bar.healthBarTexture = bar.symbolTexture = new Texture2D(32, 32);

            GameObject defeated = Make("Defeated", Vector3.zero);
            // The text starts at font size 50. The defeat test expects 75 as the last shown size,
            // so it grows while shown.
            boss.DefeatedText = defeated.AddComponent<GUIText>();
            boss.DefeatedText.text = "Earth Guardian Defeated";
            boss.DefeatedText.fontSize = 50;
            var card = Make("FadeCard", Vector3.zero).AddComponent<SpriteRenderer>();
            card.color = new Color(0, 0, 0, 0);
            defeated.AddComponent<GrowingText>().FadeOut = card.gameObject.AddComponent<FadeMaterial>();
            // Inactive, so the text shows only once the boss is defeated.
            defeated.SetActive(false);

            GameObject alertBox = Make("AlertBox", Vector3.zero);
            // The 800 by 800 box around the origin holds the boss and every player position used
            // here (farthest is (90, -120)), so the boss gets alerted.
            Box(alertBox, 800, 800);
            alertBox.AddComponent<EnemyAlertBox>().parentEntityList = new BaseEnemy[] { boss };
        });
        // The counts are applied after the build. For example, ("sword", 3) alone makes hitRange
        // equal meleeDist in the slam test.
        foreach (var (weapon, count) in weapons) DataInfoHolder.Instance.updateWeaponPreference(weapon, count);
        return boss;
    }

    /// <summary>
    /// Calls found once before each step and once at the end. It returns null if nothing turns up
    /// within limit steps, so callers assert on the result or dereference it.
    /// </summary>
    static T StepUntil<T>(System.Func<T> found, int limit = 400) where T : class
    {
        for (int i = 0; i < limit && found() == null; i++) Host.Step();
        return found();
    }

    /// <summary>
    /// Typed as PlayerController because the tests only read its health.
    /// </summary>
    static PlayerController Player { get { return Object.FindObjectOfType<WarriorController>(); } }

    [Fact]
    public void BalancedPlayerGivesTheBossAChangingRange()
    {
        // Near-even counts (10 sword against 9 arrow); hitRange is sampled only on frames when
        // prevAlert is set.
        BigBoss boss = BossRoom(new Vector3(0, -150, 0), ("sword", 10), ("arrow", 9));
        var ranges = new HashSet<float>();
        for (int i = 0; i < 100; i++)
        {
            Host.Step();
            if (boss.prevAlert) ranges.Add(boss.hitRange);
        }

        Assert.True(ranges.Count >= 4, "ranges: " + ranges.Count);
        Assert.All(ranges, r => Assert.InRange(r, 50f, 350f));
    }

    [Fact]
    public void SlamCountsOnlyWhileTheSpriteAttacksAndHurtsThePlayer()
    {
        BigBoss boss = BossRoom(new Vector3(0, -40, 0), ("sword", 3));
        Assert.NotNull(StepUntil(() => boss.attacking ? boss : null));
        // The player at (0, -40) is 40 away, inside meleeDist.
        Assert.Equal(boss.meleeDist, boss.hitRange);

        // The sprite stops reporting the attack: the slam frame must not count on.
        boss.animScript.Attack(false);
        int counted = boss.slamframetimer;
        Host.Step(120);
        Assert.Equal(counted, boss.slamframetimer);
        // With Attack(false) no dust spawns even after 120 frames.
        Assert.Null(Object.FindObjectOfType<AOE>());

        boss.animScript.Attack(true);
        AOE dust = StepUntil(() => Object.FindObjectOfType<AOE>());
        // The dust's 60 by 60 area around (0, -30) covers the player at (0, -40).
        Assert.Equal(boss.transform.position + new Vector3(0, -30, 0), dust.transform.position);
        Host.Step(10);
        // After the dust's delay of 5 frames, 10 + (-2) = 8.
        Assert.Equal(8, Player.health);
    }

    [Fact]
    public void ArrowPlayerGetsARockThatFliesWithItsShadowToThePlayerAndHurtsOnLanding()
    {
        // The player is 150 away (the square root of 90² + 120², which is 22500), beyond meleeDist
        // 50 but within rangedDist 200.
        BigBoss boss = BossRoom(new Vector3(90, -120, 0), ("arrow", 3));
        MovingShadow shadow = StepUntil(() => Object.FindObjectOfType<MovingShadow>());
        Assert.Equal(boss.rangedDist, boss.hitRange);
        AOE_Projectile rock = Object.FindObjectOfType<AOE_Projectile>();
        Assert.True(rock.flight);

        Host.Step(25);
        // After 25 frames the rock is part of the way toward x 90, with the shadow exactly under
        // it.
        Assert.InRange(rock.transform.position.x, 30f, 60f);
        Assert.Equal(rock.transform.position, shadow.transform.position);
        Assert.Equal(10, Player.health);

        Host.Step(30);
        // The precision argument 3 compares to three decimal places, so the rock sits on the
        // player's position. Health is 10 - 3 = 7.
        Assert.Equal(0, Vector3.Distance(new Vector3(90, -120, 0), rock.transform.position), 3);
        Assert.Equal(rock.transform.position, shadow.transform.position);
        Assert.Equal(7, Player.health);

        // The landed rock and its shadow stay until the rock's animation turns invisible.
        GameObject rockObject = rock.gameObject;
        // Unity objects compare equal to null once destroyed, which Assert.Null, a reference
        // check, would miss, so == is used here.
        Assert.True(shadow != null);
        Host.Step(100);
        Assert.True(rockObject == null);
        Assert.True(shadow == null);
    }

    [Fact]
    public void BossRoomLoadsItsBossReadyToPlanAgainAndSkipsADestroyedEntry()
    {
        BigBoss boss = null;
        GameObject gone = null;
        TileData room = null;
        Host.Build(() =>
        {
            boss = Make("Earth Boss", Vector3.zero).AddComponent<BigBoss>();
            gone = Make("Second Boss", new Vector3(100, 0, 0)).AddComponent<BigBoss>().gameObject;
            room = Make("Boss Room", Vector3.zero).AddComponent<TileData>();
            room.bossRoom = true;
            // The second entry is destroyed before LoadTile, which must pass over it.
            room.EnemyList = new[] { boss.gameObject, gone };
            room.ToggleTiles = new GameObject[0];
        });
        Host.Step();
        // After one frame the room has deactivated its boss.
        Assert.False(boss.gameObject.activeSelf);
        boss.prevAlert = true;
        Object.Destroy(gone);
        // Unity applies Destroy only at the end of a frame, so this step lets it take effect
        // before LoadTile runs.
        Host.Step();

        room.LoadTile();
        Assert.True(boss.gameObject.activeSelf);
        Assert.False(boss.prevAlert);
    }

    [Fact]
    public void DefeatPlaysTheEndingMusicTurnsOffTheGuiShowsTheTextAndReturnsToTheTitle()
    {
        BigBoss boss = BossRoom(new Vector3(0, -40, 0), ("sword", 3));
        // Scene 0 makes a "Title" object, which the loop below treats as the return to the title.
        Host.RegisterScene(0, () => new GameObject("Title"));
        Host.Step(30);
        // "PlayerHeart" is the name given to the health texture, so this shows the hearts are
        // being drawn before the defeat.
        Assert.Contains(Host.GuiCalls, c => c.text == "PlayerHeart");
        boss.health = 1; // worn down; the warrior's sword gives the last hit
        // "1" is the sword key, the same one the enemy sword test uses.
        Host.Hold("1");

        var sounds = new List<string>();
        int fontSize = 0;
        for (int i = 0; i < 800 && GameObject.Find("Title") == null; i++)
        {
            Host.Step();
            sounds.AddRange(Host.Sounds);
            // The text is checked on every frame it shows, and fontSize keeps the size from the
            // last one.
            GUIText shown = Host.ShownTexts().FirstOrDefault();
            if (shown != null)
            {
                Assert.Equal("Earth Guardian Defeated", shown.text);
                fontSize = shown.fontSize;
            }
        }

        Assert.Equal(0, boss.health);
        Assert.Contains("BOSS_EARTH_END", sounds);
        Assert.Equal(75, fontSize);
        // After the defeat the hearts are no longer drawn, and the Sound object is gone.
        Assert.DoesNotContain(Host.GuiCalls, c => c.text == "PlayerHeart");
        Assert.NotNull(GameObject.Find("Title"));
        Assert.Null(GameObject.Find("Sound"));
    }
}
