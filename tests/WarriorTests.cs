using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The warrior on a small scene: walking, the sword's charges, the shield, the arrow and the bars.
/// </summary>
public class WarriorTests : GameTest
{
    /// <summary>
    /// The warrior as its scene holds it (sprite, hitbox, sword, shield, arrow emitter, bars) with what
    /// its scripts look up: music, a camera with the save point manager and the fade card.
    /// </summary>
    internal static WarriorController Warrior(Vector3 at, int health = 10)
    {
        MakeSound(Music.DUNGEON_EARTH);
        var cam = Make("Main Camera", new Vector3(0, 0, -10));
        cam.AddComponent<AudioListener>();
        var camera = cam.AddComponent<MainCameraBehavior>();
        camera.width = 300;
        camera.height = 200;
        camera.mCamControlSensors = new CameraSensor[0];
        cam.AddComponent<Util>();
        cam.AddComponent<SavePointManager>().defaultStartingPoint = "";
        var card = Make("Fade Card", Vector3.zero, cam.transform);
        card.AddComponent<SpriteRenderer>().color = new Color(0, 0, 0, 0);
        card.AddComponent<FadeMaterial>();
        var icon = Make("Play Icon", Vector3.zero);
        icon.AddComponent<Animator>();
        icon.AddComponent<SelectionIcon>();

        var go = Make("Warrior", at);
        var sprite = Make("Sprite", at, go.transform);
        sprite.AddComponent<SpriteRenderer>();
        sprite.AddComponent<Animator>();
        var anim = sprite.AddComponent<EntitySpriteControlBehavior>();
        var hitbox = Make("Hitbox", at, go.transform, "Player");
        Box(hitbox, 16, 16);
        var warrior = go.AddComponent<WarriorController>();
        hitbox.AddComponent<PlayerHitboxHandler>().parent = warrior;
        warrior.health = warrior.maxHealth = health;
        warrior.acceleration = 1;
        warrior.SwordHurtBox = Make("Sword", at + new Vector3(0, 14, 0), go.transform, "FriendlyWeapon");
        Box(warrior.SwordHurtBox, 16, 12);
        warrior.SwordHurtBox.SetActive(false);
        warrior.ShieldHitbox = Make("Shield", at, go.transform);
        warrior.ShieldHitbox.AddComponent<WarriorShield>().anim = anim;
        warrior.ShieldHitbox.SetActive(false);
        warrior.ArrowEmitter = Make("Arrow Emitter", at, go.transform);
        warrior.HitSparkEmitter = Make("Spark Emitter", at + new Vector3(0, 8, 0), go.transform).transform;
        warrior.HitSpark = Make("Hit Spark", Vector3.zero);
        warrior.HitSpark.AddComponent<SpriteRenderer>();
        Host.MakePrefab(warrior.HitSpark);
        var arrow = Make("Arrow", Vector3.zero).AddComponent<ArrowBehavior>();
        arrow.SpeedMagnitude = 10;
        arrow.width = arrow.height = 4;
        arrow.timeOutDuration = 3;
        Host.MakePrefab(arrow.gameObject);
        warrior.Arrow = arrow;
        var bars = go.AddComponent<WarriorRefresh>();
        bars.wc = warrior;
        bars.swordIcon = bars.shieldIcon = bars.arrowIcon = new Texture { width = 60, height = 60 };
        go.AddComponent<PlayerHealth>().pc = warrior;
        return warrior;
    }

    /// <summary>
    /// A knight with its hitbox (its four side colliders are that one box) inside a nav area that alerts it
    /// when the player comes in.
    /// </summary>
    internal static BasicKnight Knight(Vector3 at, int damage = -2, float speed = 2)
    {
        var go = Make("Knight", at);
        var sprite = Make("Sprite", at, go.transform);
        sprite.AddComponent<Animator>();
        var knight = go.AddComponent<BasicKnight>();
        knight.mySpriteRenderer = sprite.AddComponent<SpriteRenderer>();
        knight.animScript = sprite.AddComponent<EntitySpriteControlBehavior>();
        knight.health = knight.maxHealth = 10;
        knight.damage = damage;
        knight.speed = speed;
        knight.hitRange = 20;
        knight.telegraphDuration = 15;
        knight.attackDuration = 10;
        knight.recoveryDuration = 40;
        knight.hitStunDuration = 4;
        var hitbox = Make("Hitbox", at, go.transform, "Enemy");
        knight.mainHitbox = knight.NeutralColliderNorth = knight.NeutralColliderSouth =
            knight.NeutralColliderEast = knight.NeutralColliderWest = Box(hitbox, 16, 16);
        hitbox.AddComponent<EnemyHitbox>().parent = knight;
        var area = Make("Nav Area", at);
        Box(area, 400, 400);
        knight.myNavMeshArea = area.AddComponent<NavMeshObject>();
        area.AddComponent<EnemyAlertBox>().parentEntityList = new BaseEnemy[] { knight };
        return knight;
    }

    /// <summary>Width of the GUI box or texture drawn last frame at this height on screen, 0 if none.</summary>
    internal static float Bar(string kind, float y)
    {
        GUICall call = Host.GuiCalls.LastOrDefault(c => c.kind == kind && c.rect.y == y && c.rect.height > 11);
        return call == null ? 0 : call.rect.width;
    }

    /// <summary>Steps until the condition holds, failing after the limit.</summary>
    internal static void StepUntil(System.Func<bool> done, int limit = 200)
    {
        for (int i = 0; !done(); i++)
        {
            Assert.True(i < limit, "condition not reached in " + limit + " frames");
            Host.Step();
        }
    }

    /// <summary>The warrior at the origin and a knight; a knight of speed 0 stands guard where it is.</summary>
    internal static (WarriorController, BasicKnight) Scene(Vector3 knightAt, float knightSpeed = 2)
    {
        WarriorController warrior = null;
        BasicKnight knight = null;
        Host.Build(() => { warrior = Warrior(Vector3.zero); knight = Knight(knightAt, speed: knightSpeed); });
        return (warrior, knight);
    }

    [Fact]
    public void WallStopsWalkingAndTheSwordLunge()
    {
        WarriorController warrior = null;
        Host.Build(() => { warrior = Warrior(Vector3.zero); Box(Make("Wall", new Vector3(30, 0, 0), null, "Neutral"), 10, 100, false); });
        Host.Hold("d");
        Host.Step(30);
        Assert.Equal(new Vector3(14, 0, 0), warrior.transform.position);
        Assert.Equal("E", warrior.direction);

        // The lunge that would carry it 7 units east stops against the wall too.
        Host.Release("d");
        Host.Hold("j");
        Host.Step(16);
        Assert.True(warrior.SwordHurtBox.activeSelf);
        Assert.Equal(14.5f, warrior.transform.position.x);
    }

    [Fact]
    public void SwordHasThreeChargesLungesAndHitsAnEnemy()
    {
        var (warrior, knight) = Scene(new Vector3(0, 30, 0), 0);
        Host.Hold("j");
        Host.Step(15);
        Assert.True(warrior.SwordHurtBox.activeSelf);
        Assert.Equal(new Vector3(0, 7, 0), warrior.transform.position);
        Assert.Equal(9, knight.health);
        Assert.True(knight.transform.position.y > 30);

        // Held on, the sword swings twice more; each swing takes a third of the bar, then it must refill.
        var barAtSwing = new System.Collections.Generic.List<float> { Bar("Box", 44) };
        bool swinging = true;
        for (int i = 0; i < 235; i++)
        {
            Host.Step();
            if (warrior.SwordHurtBox.activeSelf && !swinging) barAtSwing.Add(Bar("Box", 44));
            swinging = warrior.SwordHurtBox.activeSelf;
        }
        Assert.Equal(new[] { 172.125f, 87.125f, 5f }, barAtSwing);
        Assert.InRange(Bar("Box", 44), 150, 244);
        Assert.Equal(21, warrior.transform.position.y);
    }

    [Fact]
    public void ShieldBlocksAFrontHitAndAReleasedShieldParries()
    {
        var (warrior, knight) = Scene(new Vector3(30, 0, 0));
        Host.Hold("d");
        Host.Step();
        Host.Release("d");
        Host.Hold("k");
        StepUntil(() => knight.stun);
        Assert.Equal(10, warrior.health);
        Assert.True(warrior.ShieldHitbox.activeSelf);

        // Let go as the knight winds up again: the parry goes live, empties the shield bar and
        // meets the strike, which refills the bar at once.
        StepUntil(() => knight.telegraphing);
        Host.Release("k");
        StepUntil(() => Bar("Box", 64) == 0);
        Assert.True(warrior.ShieldHitbox.GetComponent<WarriorShield>().parry);
        StepUntil(() => knight.parried, 30);
        Host.Step();
        Assert.Equal(10, warrior.health);
        Assert.Equal(245, Bar("Box", 64));
    }

    [Fact]
    public void ShieldFacingAwayDoesNotBlock()
    {
        var (warrior, knight) = Scene(new Vector3(30, 0, 0));
        Host.Hold("a");
        Host.Step();
        Host.Release("a");
        Host.Hold("k");
        StepUntil(() => warrior.health < 10, 60);
        Assert.True(warrior.blocking);
        Assert.False(knight.stun);
    }

    [Fact]
    public void ArrowNeedsItsCooldownAndHurtsAnEnemy()
    {
        var (warrior, knight) = Scene(new Vector3(0, 100, 0), 0);
        Host.Hold("l");
        Host.Step(12);
        Assert.Equal(9, knight.health);
        Assert.InRange(Bar("Box", 84), 5, 40);

        // Still held: no second arrow until the bar has refilled.
        Host.Step(75);
        Assert.Equal(9, knight.health);
        Assert.InRange(Bar("Box", 84), 200, 244);
        Host.Step(20);
        Assert.Equal(8, knight.health);
    }
}
