using System.Linq;
using UnityEngine;
using Xunit;

public class NinjaTests : GameTest
{
    /// <summary>The sound manager, a main camera with its pause menu, and a ninja
    /// at (0, 0) with its sprite, hitbox, sword, shuriken emitter, bars and prefabs.</summary>
    internal static NinjaController Scene(System.Action more = null)
    {
        NinjaController ninja = null;
        Host.Build(() =>
        {
            MakeSound(Music.MAIN_TITLE, Music.DUNGEON_EARTH);
            var cam = Make("Main Camera", new Vector3(0, 0, -10));
            cam.AddComponent<Camera>();
            cam.AddComponent<AudioListener>();
            cam.AddComponent<MainCameraBehavior>();
            cam.AddComponent<Util>();
            cam.AddComponent<SavePointManager>().defaultStartingPoint = "";
            var pause = cam.AddComponent<PauseScript>();
            pause.pause_bg = new Texture2D(400, 300) { name = "pause_bg" };
            pause.continue1 = pause.controls1 = pause.quit1 = new Texture2D(200, 50);
            var menu = Make("SlotMenu", Vector3.zero);
            var icon = Make("Slot", Vector3.zero, menu.transform);
            icon.AddComponent<Animator>();
            icon.AddComponent<SelectionIcon>().parentMenu = menu;

            var go = Make("Ninja", Vector3.zero);
            ninja = go.AddComponent<NinjaController>();
            ninja.health = ninja.maxHealth = 10;
            ninja.acceleration = 2;
            var bars = go.AddComponent<NinjaRefresh>();
            bars.nc = ninja;
            bars.swordIcon = bars.shieldIcon = bars.arrowIcon = new Texture2D(60, 60);
            go.AddComponent<PlayerHealth>().pc = ninja;
            var sprite = Make("Sprite", Vector3.zero, go.transform);
            sprite.AddComponent<SpriteRenderer>();
            sprite.AddComponent<Animator>();
            sprite.AddComponent<EntitySpriteControlBehavior>();
            var hitbox = Make("Hitbox", Vector3.zero, go.transform, "Player");
            Box(hitbox, 20, 20);
            hitbox.AddComponent<PlayerHitboxHandler>().parent = ninja;
            ninja.SwordHurtBox = Make("SwordHurtBox", Vector3.zero, go.transform, "FriendlyWeapon");
            Box(ninja.SwordHurtBox, 40, 40);
            ninja.SwordHurtBox.SetActive(false);
            ninja.ShurikenEmitter = Make("ShurikenEmitter", Vector3.zero, go.transform);
            ninja.HitSparkEmitter = Make("HitSparkEmitter", Vector3.zero, go.transform).transform;

            var image = Make("AfterImage", Vector3.zero);
            image.AddComponent<SpriteRenderer>();
            image.AddComponent<AfterImageBehavior>().LifeDuration = 0.2f;
            Host.MakePrefab(image);
            ninja.CloneGraphicUp = ninja.CloneGraphicDown = ninja.CloneGraphicLeft = ninja.CloneGraphicRight = image;
            ninja.HitSpark = Make("HitSpark", Vector3.zero);
            ninja.HitSpark.AddComponent<SpriteRenderer>();
            Host.MakePrefab(ninja.HitSpark);
            var star = Make("Shuriken", Vector3.zero).AddComponent<ShurikenBehavior>();
            star.SpeedMagnitude = 5;
            star.width = 10;
            star.height = 5;
            star.timeOutDuration = 10;
            Host.MakePrefab(star.gameObject);
            ninja.Shuriken = star;
            if (more != null) more();
        });
        return ninja;
    }

    /// <summary>A knight in a room around the ninja, with its sprite and hitbox.</summary>
    internal static BasicKnight Knight(Vector3 position)
    {
        var room = Make("Room", Vector3.zero);
        Box(room, 600, 600);
        var go = Make("Knight", position);
        var knight = go.AddComponent<BasicKnight>();
        knight.health = knight.maxHealth = 3;
        knight.speed = 2;
        knight.hitRange = 22;
        knight.hitStunDuration = 2;
        knight.telegraphDuration = 10;
        knight.attackDuration = 20;
        knight.recoveryDuration = 30;
        knight.damage = -2;
        knight.myNavMeshArea = room.AddComponent<NavMeshObject>();
        var sprite = Make("Sprite", position, go.transform);
        knight.mySpriteRenderer = sprite.AddComponent<SpriteRenderer>();
        sprite.AddComponent<Animator>();
        knight.animScript = sprite.AddComponent<EntitySpriteControlBehavior>();
        var hitbox = Make("Hitbox", position, go.transform, "Enemy");
        // The hitbox stands in for the four side colliders that an attack retags.
        knight.NeutralColliderNorth = knight.NeutralColliderSouth = knight.NeutralColliderEast = knight.NeutralColliderWest = Box(hitbox, 20, 20);
        hitbox.AddComponent<EnemyHitbox>().parent = knight;
        return knight;
    }

    /// <summary>Width of the ninja's skill bar at the given row (0 swipe, 1 shroud, 2 shuriken), 0 when not drawn.</summary>
    static float Bar(int row)
    {
        var box = Host.GuiCalls.FirstOrDefault(c => c.kind == "Box" && c.rect.y == 44 + 20 * row);
        return box == null ? 0 : box.rect.width;
    }

    /// <summary>Holds a key for some frames, then lets it go for one.</summary>
    internal static void Press(string key, int frames = 1)
    {
        Host.Hold(key);
        Host.Step(frames);
        Host.Release(key);
        Host.Step();
    }

    /// <summary>The shroud key with east held for one frame, then the dash's 8 steps.</summary>
    static void ShadowDashEast()
    {
        Host.Hold("k");
        Host.Hold("d");
        Host.Step();
        Host.Release("k");
        Host.Release("d");
        Host.Step(8);
    }

    static int Count(string name) { return Host.Objects.Count(o => o.name == name); }

    [Fact]
    public void NinjaSwipesCountersWithTheShroudDashesAndThrowsThreeShurikensAsItsBarsFollow()
    {
        BasicKnight knight = null;
        var ninja = Scene(() => knight = Knight(new Vector3(0, 25, 0)));
        Host.Step();

        // The swipe cuts the knight in front after its start-up and empties its bar after the recovery.
        Press("j");
        Host.Step(7);
        Assert.Equal(2, knight.health);
        Host.Step(16);
        Assert.Equal(0, Bar(0));

        // The knight winds up again; the shroud taken now turns its strike into a ShadowStrike.
        Assert.True(knight.telegraphing);
        Press("k");
        Assert.Equal(0, Bar(1));
        Host.Step(10);
        Assert.True(knight == null);
        // The ninja stands where the knight struck from; the knight ended that step's lunge before it went.
        Assert.Equal(knight.transform.position.y + 4 * knight.speed / 5, ninja.transform.position.y, 3);
        Assert.Equal(10, ninja.health);
        Assert.Equal(255 * 12 / 48f, Bar(0));

        // Once the shroud bar is full again, the shroud with a direction dashes 8 steps of 4 (plus one walking step).
        Host.Step(320);
        Assert.Equal(245, Bar(1));
        float x = ninja.transform.position.x;
        ShadowDashEast();
        Assert.Equal(x + 2 + 32, ninja.transform.position.x);

        // Three shurikens, each taking a third of the bar; then none until one comes back.
        Press("l");
        Assert.Equal(170, Bar(2));
        Press("l");
        Assert.Equal(85, Bar(2));
        Press("l");
        Assert.Equal(3, Count("Shuriken(Clone)"));
        Host.Step(50);
        Press("l");
        Assert.Equal(3, Count("Shuriken(Clone)"));
        Host.Step(8);
        Assert.Equal(255 * 61 / 180f, Bar(2), 3);
        Press("l");
        Assert.Equal(4, Count("Shuriken(Clone)"));
    }

    [Fact]
    public void ShadowDashPassesThroughAnEnemyButStopsAtAWall()
    {
        BasicKnight knight = null;
        var ninja = Scene(() =>
        {
            knight = Knight(new Vector3(20, 0, 0));
            Box(Make("Wall", new Vector3(50, 0, 0), null, "Neutral"), 20, 100, false);
        });
        Host.Step();
        ShadowDashEast();
        // Walking is blocked by the knight it starts against; the dash's steps of 4 pass it and stop
        // where the next one would touch the wall.
        Assert.Equal(28, ninja.transform.position.x);
        Assert.Equal(3, knight.health);
    }

    [Fact]
    public void DirectionKeyCancelsTheSwipeWithoutEmptyingItsBar()
    {
        var ninja = Scene();
        Host.Step();
        Press("j");
        Host.Step(7);
        Assert.True(ninja.SwordHurtBox.activeSelf);
        Press("a", 2);
        Assert.False(ninja.SwordHurtBox.activeSelf);
        Assert.Equal(245, Bar(0));
        Assert.True(ninja.transform.position.x < 0);
        // The next swipe needs no refill.
        Press("j");
        Host.Step(7);
        Assert.True(ninja.SwordHurtBox.activeSelf);
    }

    [Fact]
    public void ShurikenFliesTheWayTheNinjaFacesAndHurtsTheEnemyItMeets()
    {
        BasicKnight knight = null, beside = null;
        // A second knight stands in the same line: the shuriken hurts only one of them.
        var ninja = Scene(() => { knight = Knight(new Vector3(-60, 0, 0)); beside = Knight(new Vector3(-60, 5, 0)); });
        Host.Step();
        Press("a");
        Press("l");
        Host.Step(10);
        Assert.Equal(5, knight.health + beside.health);
        Assert.Equal(0, Count("Shuriken(Clone)"));
    }

    [Fact]
    public void ArchersArrowHurtsTheNinjaOnceAndPushesItAway()
    {
        ArrowBehavior arrow = null;
        var ninja = Scene(() =>
        {
            arrow = Make("Arrow", Vector3.zero).AddComponent<ArrowBehavior>();
            arrow.enemy = true;
            arrow.SpeedMagnitude = 5;
            arrow.width = 10;
            arrow.height = 10;
            arrow.timeOutDuration = 5;
            Host.MakePrefab(arrow.gameObject);
        });
        var archer = Make("Archer", new Vector3(0, 100, 0));
        Host.Step();
        // Fired as the Archer fires: from its emitter at the ninja, with firedFrom set to the archer.
        var first = (ArrowBehavior)Object.Instantiate(arrow, new Vector3(0, 60, 0), Quaternion.AngleAxis(180, Vector3.forward));
        first.firedFrom = archer;
        Host.Step(15);
        Assert.True(first == null);
        Assert.Equal(9, ninja.health);
        Assert.Equal(-30, ninja.transform.position.y);
        // The health bar's red fill: 255 * 9 / 10, less its 6 pixel inset.
        Assert.Equal(229.5f - 6, Host.GuiCalls.Single(c => c.kind == "Texture" && c.rect.y == 14).rect.width, 3);

        // A second arrow within the hit invincibility is spent without hurting.
        var second = (ArrowBehavior)Object.Instantiate(arrow, new Vector3(0, 30, 0), Quaternion.AngleAxis(180, Vector3.forward));
        second.firedFrom = archer;
        Host.Step(15);
        Assert.True(second == null);
        Assert.Equal(9, ninja.health);

        // While the game is paused an arrow in flight stands still.
        var third = (ArrowBehavior)Object.Instantiate(arrow, new Vector3(0, 60, 0), Quaternion.AngleAxis(180, Vector3.forward));
        Press("escape");
        Vector3 at = third.transform.position;
        Host.Step(10);
        Assert.Equal(at, third.transform.position);
    }
}
