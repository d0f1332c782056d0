/*
 * Tests the ordinary enemies (the knight, the Deprived and the archer) against a Warrior in scenes
 * built inside Host.Build. Input goes in through Host.Hold and Host.Release and time through
 * Host.Step, and the tests then check alert state, chasing, wind-up, damage, knockback, bleeding,
 * the death record in DataInfoHolder and pursuit across a nav area edge. Enemy and Warrior give
 * every test the same numbers, so the expected health values and positions trace back to those
 * helpers.
 */
using System.Linq;
using Assets.YomiAssets.Scripts.Data;
using UnityEngine;
using Xunit;

public class EnemyTests : GameTest
{
    // A sprite child as entities carry it: SpriteRenderer, Animator and the script driving it.
    static EntitySpriteControlBehavior Sprite(GameObject owner)
    {
        GameObject sprite = Make("Sprite", owner.transform.position, owner.transform);
        sprite.AddComponent<SpriteRenderer>();
        sprite.AddComponent<Animator>();
        // The enemy's mySpriteRenderer is taken from this child, and the tests read the damage
        // tint and death hiding from that renderer.
        return sprite.AddComponent<EntitySpriteControlBehavior>();
    }

    // The warrior the enemies hunt: hitbox tagged "Player" with its handler, sword hurtbox, arrow,
    // hit spark, bars, and the "Sound" object its Start plays music on.
    static WarriorController Warrior(Vector3 at)
    {
        // The listener sits on the Sound object itself, so no camera is needed.
        MakeSound(Music.DUNGEON_EARTH).gameObject.AddComponent<AudioListener>();

        GameObject go = Make("Warrior", at);
        Sprite(go);
        WarriorController warrior = go.AddComponent<WarriorController>();
        // Twenty health: a knight hit at -2 leaves 18, and the enemy arrow leaves 19.
        warrior.health = warrior.maxHealth = 20;
        warrior.acceleration = 2;
        GameObject hitbox = Make("Hitbox", at, go.transform, "Player");
        Box(hitbox, 20, 20);
        hitbox.AddComponent<PlayerHitboxHandler>().parent = warrior;
        // The sword box sits 15 to the right, so after facing right it reaches the knight placed
        // at x 30.
        warrior.SwordHurtBox = Make("Sword", at + new Vector3(15, 0, 0), go.transform, "FriendlyWeapon");
        Box(warrior.SwordHurtBox, 20, 20);
        warrior.SwordHurtBox.SetActive(false);
        warrior.ArrowEmitter = Make("ArrowEmitter", at, go.transform);
        warrior.HitSparkEmitter = Make("SparkEmitter", at + new Vector3(10, 0, 0), go.transform).transform;
        warrior.HitSpark = Make("HitSpark", Vector3.zero);
        warrior.HitSpark.AddComponent<SpriteRenderer>();
        Host.MakePrefab(warrior.HitSpark);
        warrior.Arrow = ArrowPrefab(false);
        // Bleeding arrows are what the knight death test relies on for its extra damage.
        warrior.Arrow.causesBleeding = true;
        WarriorRefresh bars = go.AddComponent<WarriorRefresh>();
        bars.wc = warrior;
        bars.swordIcon = bars.shieldIcon = bars.arrowIcon = new Texture2D(60, 60);
        go.AddComponent<PlayerHealth>().pc = warrior;
        return warrior;
    }

    /// <summary>
    /// The enemy flag marks which side fired. Speed 5 is why the archer test expects more than 4
    /// units of movement in one step.
    /// </summary>
    static ArrowBehavior ArrowPrefab(bool enemy)
    {
        ArrowBehavior arrow = Make("Arrow", Vector3.zero).AddComponent<ArrowBehavior>();
        arrow.enemy = enemy;
        arrow.SpeedMagnitude = 5;
        arrow.width = 4;
        arrow.height = 4;
        arrow.timeOutDuration = 3;
        Host.MakePrefab(arrow.gameObject);
        return arrow;
    }

    // An enemy with sprite child, EnemyHitbox child tagged "Enemy", four side colliders and its
    // nav area; 20 units wide, speed 1, attacking within 21.
    static T Enemy<T>(Vector3 at, NavMeshObject area, int health) where T : BaseEnemy
    {
        GameObject go = Make(typeof(T).Name, at);
        T enemy = go.AddComponent<T>();
        enemy.animScript = Sprite(go);
        enemy.mySpriteRenderer = enemy.animScript.GetComponent<SpriteRenderer>();
        GameObject hitbox = Make("Hitbox", at, go.transform, "Enemy");
        // The main hitbox is on the child tagged "Enemy", not on the enemy object itself.
        enemy.mainHitbox = Box(hitbox, 20, 20);
        hitbox.AddComponent<EnemyHitbox>().parent = enemy;
        // Solid 4 by 4 boxes at the edges of the 20 wide body, 10 from the centre on each side.
        enemy.NeutralColliderNorth = Side(enemy, 0, 10);
        enemy.NeutralColliderSouth = Side(enemy, 0, -10);
        enemy.NeutralColliderEast = Side(enemy, 10, 0);
        enemy.NeutralColliderWest = Side(enemy, -10, 0);
        enemy.health = enemy.maxHealth = health;
        enemy.speed = 1;
        // The knight test expects the gap when the wind-up starts to lie between 21 and 22.
        enemy.hitRange = 21;
        enemy.damage = -2;
        enemy.hitStunDuration = 5;
        enemy.telegraphDuration = 5;
        enemy.attackDuration = 3;
        // The Deprived test expects 38 quiet frames (40 - 2), then a wind-up within 5 more.
        enemy.recoveryDuration = 40;
        enemy.myNavMeshArea = area;
        return enemy;
    }

    static Collider2D Side(BaseEnemy enemy, float x, float y)
    {
        GameObject side = Make("Side", enemy.transform.position + new Vector3(x, y, 0), enemy.transform, "Enemy");
        side.AddComponent<EntityNeutralHitbox>().parentEntity = enemy;
        // Passing false makes these the only boxes here that are not triggers.
        return Box(side, 4, 4, false);
    }

    static NavMeshObject Area(float width)
    {
        GameObject go = Make("NavArea", Vector3.zero, null, "Navigation");
        Box(go, width, width);
        return go.AddComponent<NavMeshObject>();
    }

    static void AlertBox(Vector3 at, float width, params BaseEnemy[] enemies)
    {
        GameObject go = Make("AlertBox", at);
        Box(go, width, width);
        go.AddComponent<EnemyAlertBox>().parentEntityList = enemies;
    }

    /// <summary>
    /// Fails the test if done still returns false after limit steps.
    /// </summary>
    static void StepUntil(System.Func<bool> done, int limit)
    {
        for (int i = 0; i < limit && !done(); i++) Host.Step();
        Assert.True(done());
    }

    [Fact]
    public void KnightWakesInItsAlertBoxChasesWindsUpAndItsAttackHurtsThePlayer()
    {
        WarriorController player = null;
        BasicKnight knight = null;
        Host.Build(() =>
        {
            player = Warrior(Vector3.zero);
            knight = Enemy<BasicKnight>(new Vector3(100, 0, 0), Area(400), 10);
            // The box spans x 30 to 50, away from the knight at 100, so the knight stays put until
            // the player walks right. The list also holds a null entry ahead of the knight.
            AlertBox(new Vector3(40, 0, 0), 20, null, knight);
        });

        Host.Hold("d");
        Host.Step(5);
        Assert.False(knight.alert);
        Assert.Equal(100f, knight.transform.position.x);

        StepUntil(() => knight.alert, 30);
        Host.Release("d");
        // The player is between x 15 and 30 when the knight wakes.
        Assert.InRange(player.transform.position.x, 15f, 30f);

        Animator animator = knight.animScript.GetComponent<Animator>();
        StepUntil(() => animator.GetBool("Telegraph"), 100);
        Assert.InRange(knight.transform.position.x - player.transform.position.x, knight.hitRange, knight.hitRange + 1);
        Assert.Equal(20, player.health);

        StepUntil(() => player.health < 20, 30);
        // 20 + (-2) = 18.
        Assert.Equal(18, player.health);
        Assert.True(player.hitStun);
    }

    [Fact]
    public void SwordHitStunsTheKnightAndKnocksItBack()
    {
        WarriorController player = null;
        BasicKnight knight = null;
        Host.Build(() =>
        {
            player = Warrior(Vector3.zero);
            knight = Enemy<BasicKnight>(new Vector3(30, 0, 0), Area(400), 10);
        });
        // One frame of "d" faces the player right, then two frames of "1" start the sword.
        Host.Hold("d");
        Host.Step();
        Host.Release("d");
        Host.Hold("1");
        Host.Step(2);
        Host.Release("1");
        Assert.True(player.swordStartUp);

        StepUntil(() => knight.hitStun, 20);
        Assert.Equal(9, knight.health);
        // There is no alert box here, so the hit itself alerts the knight.
        Assert.True(knight.alert);
        Assert.Equal(Color.red, knight.mySpriteRenderer.color);
        // Knocked back from x 30 during the stun, then farther still once it ends.
        Assert.True(knight.transform.position.x >= 35f);

        Host.Step(knight.hitStunDuration + 2);
        Assert.False(knight.hitStun);
        Assert.Equal(Color.white, knight.mySpriteRenderer.color);
        Assert.True(knight.transform.position.x > 60f);
    }

    [Fact]
    public void ThreeBleedingArrowsDealExtraDamageAndTheKnightDiesAfterItsDelay()
    {
        WarriorController player = null;
        BasicKnight knight = null;
        Host.Build(() =>
        {
            player = Warrior(Vector3.zero);
            knight = Enemy<BasicKnight>(new Vector3(120, 0, 0), Area(400), 8);
        });
        Host.Hold("d");
        Host.Step();
        Host.Release("d");
        // "3" fires arrows for as long as it is held, at the knight 120 away.
        Host.Hold("3");
        StepUntil(() => knight.health < 8, 60);
        Assert.Equal(7, knight.health);
        Assert.True(knight.alert);

        StepUntil(() => knight.health < 6, 250);
        Assert.Equal(5, knight.health);
        Host.Step();
        Assert.Equal(0, knight.health);
        Host.Step(5);
        Assert.True(knight.mySpriteRenderer.enabled);
        // During the death delay nothing is recorded yet.
        Assert.True(DataInfoHolder.Instance.DamageRatio.isEmpty());

        Host.Step(3);
        Assert.False(knight.mySpriteRenderer.enabled);
        Assert.False(knight.mainHitbox.enabled);
        Assert.Equal("hit", DataInfoHolder.Instance.DamageRatio.peek().getValue());
        // The entry holds 8, the knight's whole starting health.
        Assert.Equal(8, DataInfoHolder.Instance.DamageRatio.peek().getData());
    }

    [Fact]
    public void DeprivedLungesFourTimesThenRecovers()
    {
        BaseEnemy deprived = null;
        Host.Build(() =>
        {
            Warrior(Vector3.zero);
            deprived = Enemy<Deprived>(new Vector3(30, 0, 0), Area(400), 10);
            AlertBox(Vector3.zero, 40, deprived);
        });

        int lunges = 0;
        bool wasAttacking = false;
        // Counts each frame on which attacking turns off. The loop ends once recoveryTimer drops
        // below recoveryDuration, and the frame count check stops it from running forever.
        do
        {
            Host.Step();
            if (wasAttacking && !deprived.attacking) lunges++;
            wasAttacking = deprived.attacking;
            Assert.True(Time.frameCount < 300);
        } while (deprived.recoveryTimer >= deprived.recoveryDuration);
        Assert.Equal(4, lunges);

        for (int i = 0; i < deprived.recoveryDuration - 2; i++)
        {
            Host.Step();
            Assert.False(deprived.telegraphing || deprived.attacking);
        }
        StepUntil(() => deprived.telegraphing, 5);
    }

    [Fact]
    public void ArcherFiresAnArrowThatFliesToThePlayerAndHurts()
    {
        WarriorController player = null;
        Archer archer = null;
        Host.Build(() =>
        {
            player = Warrior(Vector3.zero);
            archer = Enemy<Archer>(new Vector3(80, 0, 0), Area(400), 10);
            // A range of 200 lets the archer fire from 80 away.
            archer.hitRange = 200;
            archer.recoveryDuration = 5;
            archer.ProjectileEmitter = Make("Emitter", archer.transform.position, archer.transform);
            archer.Projectile = ArrowPrefab(true);
            AlertBox(Vector3.zero, 40, archer);
        });

        StepUntil(() => Object.FindObjectOfType<ArrowBehavior>() != null, 30);
        ArrowBehavior arrow = Object.FindObjectOfType<ArrowBehavior>();
        Assert.Same(archer.gameObject, arrow.firedFrom);
        Vector3 start = arrow.transform.position;
        Host.Step();
        Assert.True(arrow.transform.position.x < start.x - 4);
        // The precision argument 3 compares to three decimal places; the arrow flies level at y 0.
        Assert.Equal(0f, arrow.transform.position.y, 3);

        StepUntil(() => player.health < 20, 20);
        Assert.Equal(19, player.health);
        Host.Step();
        // Unity's null equality: the arrow is destroyed one frame after it hits.
        Assert.True(arrow == null);
    }

    [Fact]
    public void KnightWhosePlayerLeftItsNavAreaGoesToTheLastPlaceSeen()
    {
        WarriorController player = null;
        BasicKnight knight = null;
        NavMeshObject area = null;
        Host.Build(() =>
        {
            player = Warrior(Vector3.zero);
            area = Area(100);
            // The knight at (0, 40) starts inside the 100 wide area.
            knight = Enemy<BasicKnight>(new Vector3(0, 40, 0), area, 10);
            AlertBox(Vector3.zero, 40, knight);
        });

        Host.Step();
        Assert.True(area.playerInside);
        Host.Hold("a");
        StepUntil(() => !area.playerInside, 40);
        // Thirty more frames of "a" take the player well past the area edge.
        Host.Step(30);
        Host.Release("a");
        Vector2 lastSeen = area.playerLastSeenPos;
        Assert.InRange(lastSeen.x, -62f, -58f);

        Host.Step(100);
        Assert.True(knight.inPursuit);
        // Within about one unit of the last seen point, with the player still more than 40 to its
        // left.
        Assert.InRange(Vector2.Distance(knight.transform.position, lastSeen), 0f, 1.01f);
        Assert.True(knight.transform.position.x - player.transform.position.x > 40f);

        Host.Hold("w");
        Host.Step(20);
        Host.Release("w");
        Host.Hold("d");
        // The player goes up, then right until back inside the area.
        StepUntil(() => area.playerInside, 40);
        Host.Release("d");
        float gap = Vector2.Distance(knight.transform.position, player.transform.position);
        Host.Step(5);
        Assert.False(knight.inPursuit);
        // Once the player is back inside, pursuit ends and the gap closes by more than 4 in 5
        // frames.
        Assert.True(Vector2.Distance(knight.transform.position, player.transform.position) < gap - 4);
    }
}
