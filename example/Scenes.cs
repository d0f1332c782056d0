// The two scenes, built in code as Unity would load them: game objects with the game's scripts and
// each inspector field set. Art, clips and animations are blank placeholders with names. One world
// unit is one screen pixel; a room is one screen, 1024 by 768, rooms 64 apart along x; the start room
// is two screens high, so the camera follows the player up and down in it.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

static class Scenes
{
    /// <summary>
    /// Each room's centre lies 1088 units right of the previous one: a 1024-wide screen plus a
    /// 64-unit gap. Room 2 is centred at x 1088 and room 3 at x 2176.
    /// </summary>
    const float RoomStep = 1024 + 64;

    // ---- title (0) ----

    public static void Title()
    {
        // The Sound lists are parallel. Index i of sfxClips, sfxVolumes, sfxVariations and
        // sfxGroups all describe one effect, so the four Adds must stay together. Each SoundEffect
        // value gets one entry, in enum order.
        var sound = new GameObject("Sound").AddComponent<Sound>();
        foreach (SoundEffect e in Enum.GetValues(typeof(SoundEffect)))
        {
            sound.sfxClips.Add(new AudioClip(e.ToString().ToLowerInvariant(), 0.5f));
            sound.sfxVolumes.Add(0.8f);
            sound.sfxVariations.Add(true);
            sound.sfxGroups.Add(e);
        }
        // The music lists are parallel in the same way. musicGroups records which Music value each
        // index holds, because NONE is skipped and list positions drift from enum positions.
        foreach (Music m in Enum.GetValues(typeof(Music)))
        {
            if (m == Music.NONE) continue;
            sound.bgmClips.Add(new AudioClip(m.ToString().ToLowerInvariant(), 90));
            sound.bgmVolumes.Add(0.8f);
            // Only DEATH and BOSS_EARTH_END are set not to loop; every other track loops.
            sound.loop.Add(m != Music.DEATH && m != Music.BOSS_EARTH_END);
            sound.musicGroups.Add(m);
        }
        sound.pitchVariation = 0.1f;
        sound.volumeVariation = 0.1f;

        GameObject cam = Camera(0, 0);
        // The frame rate is fixed at 50 here, on the camera object of the title scene.
        cam.AddComponent<FrameRateManager>().frameRate = 50;
        var menu = new GameObject("MainMenu").AddComponent<MainMenuGUI>();
        // The fade card is made as a child of the camera, so it stays over the view wherever the
        // camera goes.
        menu.FadeOut = FadeCard(cam);
        menu.bg = Tex("bg", 512, 256);
        menu.controlsBG = Tex("controlsBG", 800, 500);
        // Art runs after bg and controlsBG are set, because it fills only null texture fields. The
        // two sized backgrounds keep their sizes, and every other texture field gets a 256 by 64
        // blank.
        Art(menu);
        menu.myGUISKIN = new GUISkin { name = "MenuSkin" };
        menu.slideshow = new Texture[] { Tex("slide1", 1024, 768), Tex("slide2", 1024, 768), Tex("slide3", 1024, 768) };
        GameObject roll = Obj("CreditsRoll", 0, 0);
        Sprite(roll);
        // At speed 40 and CreditsRoll's default duration of 10 seconds, the roll climbs 400 units
        // before destroying itself. That is the distance from the spawner at y -400 up to the
        // origin.
        roll.AddComponent<CreditsRoll>().speed = 40;
        // MakePrefab comes after the CreditsRoll component is added, so the prefab carries it, and
        // menu.cred refers to the component on that prefab.
        Host.MakePrefab(roll);
        menu.cred = roll.GetComponent<CreditsRoll>();
        menu.CreditsSpawner = Obj("CreditsSpawner", 0, -400);
    }

    // ---- game (1) ----

    public static void Game()
    {
        // The camera starts on the save menu, above the rooms; SpawnHere moves it to the player.
        GameObject cam = Camera(0, 2000);
        var main = cam.AddComponent<MainCameraBehavior>();
        // Width and height match the 1024 by 768 screen that one room fills.
        main.width = 1024;
        main.height = 768;
        main.fadingcard = FadeCard(cam);
        cam.AddComponent<Util>();
        // The default starting point names the Blacksmith save point built in the start room, so
        // the two strings must match.
        cam.AddComponent<SavePointManager>().defaultStartingPoint = "Blacksmith";
        var pause = cam.AddComponent<PauseScript>();
        pause.pause_bg = Tex("pause_bg", 400, 300);
        pause.controlsBG = Tex("controlsBG", 800, 500);
        // The pause screen's remaining texture fields get 200 by 50 blanks; pause_bg and
        // controlsBG were set first and are left alone.
        Art(pause, 200, 50);
        cam.AddComponent<MouseControl>();
        // One sensor sits at each corner of the screen around the camera's start. The second
        // letter picks x and the first picks y, so "SW" lands at x -512, y 1616. They are parented
        // to the camera and tagged "Camera".
        foreach (string c in new[] { "NW", "NE", "SW", "SE" })
            Box(Obj("CameraSensor" + c, c[1] == 'W' ? -512 : 512, 2000 + (c[0] == 'N' ? 384 : -384), cam.transform, "Camera"), 2, 2);
        main.SaveIcon = Obj("SaveIcon", 0, 2000, cam.transform);
        main.SaveIcon.AddComponent<GUITexture>().texture = Tex("SaveIcon");
        // The save icon is a child of the camera and starts switched off.
        main.SaveIcon.SetActive(false);

        // Prefabs shared by the players and enemies.
        GameObject spark = Prefab("HitSpark", 0.2f, g => g.AddComponent<DestroyAnimation>());
        // Both effect prefabs are made once and passed to the players and the enemies, so every
        // hit spark and death explosion comes from the same prefab.
        GameObject explosion = Prefab("DeathExplosion", 0.5f, g => g.AddComponent<DestroyAnimation>());

        // The players are built before the menus because the save slots and class icons need
        // references to them.
        WarriorController warrior = Warrior(spark);
        NinjaController ninja = Ninja(spark);
        Menus(warrior, ninja);

        // Rooms: start room, enemy room, boss room.
        var sensors = new List<CameraSensor>();
        // The start room's top of 1152 makes it span y -384 to 1152, 1536 units or two screens.
        // The other rooms keep the default top of 384, one screen.
        TileData r1 = Room(0, sensors, 1152), r2 = Room(1, sensors), r3 = Room(2, sensors);
        // The sensor list is filled room by room: West, East, North and South for room 1, then
        // West and East for rooms 2 and 3, eight sensors in all.
        main.mCamControlSensors = sensors.ToArray();
        // Each door sits 480 from a room centre, just inside the east or west wall at ±502. For
        // example, RoomStep - 480 = 608 is room 2's west door.
        DoorBehavior d1 = Door("Door1E", 480, r1, r2, "right"), d2 = Door("Door2W", RoomStep - 480, r2, r1, "left");
        DoorBehavior d3 = Door("Door2E", RoomStep + 480, r2, r3, "right"), d4 = Door("Door3W", 2 * RoomStep - 480, r3, r2, "left");
        // The doors are linked in both directions so that each pair refers to the other.
        d1.oppositeDoor = d2; d2.oppositeDoor = d1; d3.oppositeDoor = d4; d4.oppositeDoor = d3;
        d1.locked = true;
        // The door from the enemy room into the boss room gets both bossDoor and bossLocked; the
        // first door is only locked.
        d3.bossDoor = d3.bossLocked = true;

        // 1. the start room
        SavePoint("Blacksmith", -250, 200, 0, 0, r1);
        GameObject key = Obj("RegKey", 0, -200);
        Sprite(key);
        // The key's 20 by 20 box is a trigger, so the player passes through it.
        Box(key, 20, 20);
        key.AddComponent<RegKey>();
        GameObject message = Obj("TutorialMessage", 0, 0);
        message.AddComponent<GUIText>().text = "Find the key to open the door. Keys: WASD move, J sword, K shield, L bow, Space save, Esc pause";
        // The tutorial message starts switched off; the zone below holds it as the object it
        // toggles.
        message.SetActive(false);
        GameObject tutorial = Obj("TutorialZone", 0, 0);
        Box(tutorial, 200, 200);
        tutorial.AddComponent<TutorialText>().DisappearingObject = message;
        GameObject wall = Obj("IllusoryWall", -400, -250, null, "Neutral");
        Sprite(wall);
        // The illusory wall's box is solid, not a trigger, and is tagged Neutral like the room
        // walls.
        Box(wall, 40, 120, false);
        wall.AddComponent<IllusoryWall>();
        GameObject dark = Obj("Blackout", -400, 250);
        GameObject blot = Obj("BlotOutZone", -400, 250);
        Box(blot, 150, 150);
        // The blackout sprite is made fully transparent (alpha 0) at the same spot as its zone,
        // and becomes the zone's BlackoutBox.
        blot.AddComponent<BlotOut>().BlackoutBox = Sprite(dark, 0);
        var layer = Obj("BridgeLayer", 250, -10).AddComponent<SwitchLayerCollider>();
        // No collider is added for the bridge layer; its width and height are plain fields of
        // SwitchLayerCollider.
        layer.layerName = "Foreground"; layer.layerOrderNum = 5; layer.width = 60; layer.height = 40;

        // 2. the enemy room
        float x2 = RoomStep;
        GameObject nav = Obj("NavArea2", x2, 0, null, "Navigation");
        // The navigation area covers 980 by 720 of the 1024 by 768 room, inside the 20-thick
        // walls.
        Box(nav, 980, 720);
        var area = nav.AddComponent<NavMeshObject>();
        // Enemy sets shared defaults; the lines after it override some of them per enemy.
        var knight = Enemy<BasicKnight>("Knight", x2 + 100, 150, area, explosion, 3, 20);
        var deprived = Enemy<Deprived>("Deprived", x2 + 250, -150, area, explosion, 3, 20);
        deprived.speed = 1.5f; deprived.telegraphDuration = 25; deprived.attackDuration = 6; deprived.recoveryDuration = 120;
        var archer = Enemy<Archer>("Archer", x2 + 380, 200, area, explosion, 2, 20);
        archer.hitRange = 250; archer.telegraphDuration = 30; archer.recoveryDuration = 100;
        // The emitter is a child placed at the archer's own position.
        archer.ProjectileEmitter = Obj("ArcherEmitter", x2 + 380, 200, archer.transform);
        GameObject arrow = Obj("EnemyArrow", 0, 0);
        Sprite(arrow);
        archer.Projectile = Arrow(arrow, true, 6);
        // The enemy arrow becomes a prefab after ArrowBehavior is added, with enemy set to true
        // and speed 6.
        Host.MakePrefab(arrow);
        GameObject alert = Obj("AlertBox2", x2, 0);
        Box(alert, 980, 720);
        // The alert box matches the navigation area's size and lists all three enemies of the
        // room.
        alert.AddComponent<EnemyAlertBox>().parentEntityList = new BaseEnemy[] { knight, deprived, archer };
        r2.EnemyList = new[] { knight.gameObject, deprived.gameObject, archer.gameObject };
        // The Armory save point stands at (x2 - 300, -250) but spawns the player at the room
        // centre (x2, 0).
        SavePoint("Armory", x2 - 300, -250, x2, 0, r2);

        // 3. the boss room
        Boss(2 * RoomStep, r3, explosion);

        GameObject debug = Obj("DebugData", 0, 0);
        var data = debug.AddComponent<DebugData>();
        // A text for each field; the letters Y, O, M, I show their letter and start switched off.
        foreach (FieldInfo f in typeof(DebugData).GetFields())
        {
            // Only GUIText fields of DebugData are filled; other fields are skipped.
            if (f.FieldType != typeof(GUIText)) continue;
            // A field whose name is one letter shows that letter; longer names start with empty
            // text.
            GUIText t = Text(f.Name, debug, f.Name.Length == 1 ? f.Name : "");
            f.SetValue(data, t);
            // One-letter texts are switched off and all others left on. A field named "Y" would
            // get text "Y" and start inactive.
            t.gameObject.SetActive(f.Name.Length > 1);
        }
        Obj("SaveLoadScene", 0, 0).AddComponent<SaveLoadScene>();
        GameObject placeholder = Obj("PauseScreen", 0, 0);
        // The pause screen's sprite exists but its renderer starts disabled.
        Sprite(placeholder).enabled = false;
        placeholder.AddComponent<PlaceholderUI>();
    }

    // The save menu (three slots, a clear button, a back button) and the class menu, switched off.
    static void Menus(WarriorController warrior, NinjaController ninja)
    {
        // Both menus sit at y 2000, where the game camera starts, so the save menu is in view when
        // the scene loads.
        GameObject saveMenu = Obj("SaveMenu", 0, 2000), classMenu = Obj("ClassMenu", 0, 2000);
        var buttons = new List<Collider2D>();
        var slots = new List<SaveGameSelection>();
        for (int i = 0; i < 3; i++)
        {
            // Slots are spaced 150 apart downward: y 2150, 2000 and 1850 for i = 0, 1, 2.
            GameObject slot = Obj("Slot" + i, 0, 2150 - 150 * i, saveMenu.transform, "MenuButton");
            // The buttons list gathers every clickable menu collider: three slots, the clear
            // button and the back button, five in all.
            buttons.Add(Box(slot, 500, 100));
            Anim(slot, ("SlotIdle", 1));
            var s = slot.AddComponent<SaveGameSelection>();
            s.savefileID = i; s.parentMenu = saveMenu; s.warrior = warrior; s.ninja = ninja;
            slots.Add(s);
            var h = Obj("Slot" + i + "Highlight", 0, slot.transform.position.y, slot.transform).AddComponent<GUITexture>();
            h.texture = Tex("slot_highlight", 500, 100);
            // Each slot's highlight starts hidden.
            h.enabled = false;
            // Each slot gets three empty texts, tagged by role, as children of the slot.
            Text("Slot" + i + "Name", slot, "", "PlayerNameText");
            Text("Slot" + i + "Class", slot, "", "ClassNameText");
            Text("Slot" + i + "Location", slot, "", "LocationNameText");
            // Only slot 0 gets a clear-data button, placed 350 to its right.
            if (i == 0)
            {
                GameObject clear = Obj("ClearData", 350, slot.transform.position.y, slot.transform, "MenuButton");
                buttons.Add(Box(clear, 120, 60));
                clear.AddComponent<ClearData>();
            }
        }
        GameObject back = Obj("BackButton", 0, 1700, saveMenu.transform, "MenuButton");
        buttons.Add(Box(back, 200, 60));
        back.AddComponent<BackButton>();

        CharacterSelctionIcon warriorIcon = Icon("WarriorIcon", -150, classMenu, warrior, "Warrior: sword, shield and bow");
        CharacterSelctionIcon ninjaIcon = Icon("NinjaIcon", 150, classMenu, ninja, "Ninja: blade, shadow step and shuriken");
        // The shared collider array and icons are handed out only after all buttons exist, so
        // every slot sees the complete set of five.
        foreach (SaveGameSelection s in slots)
        {
            s.MenuColliders = buttons.ToArray(); s.WarriorSelect = warriorIcon; s.NinjaSelect = ninjaIcon;
        }
        // Switching off the class menu also makes its icon children inactive in the hierarchy.
        classMenu.SetActive(false);
    }

    static CharacterSelctionIcon Icon(string name, float x, GameObject menu, PlayerController player, string tip)
    {
        GameObject go = Obj(name, x, 2000, menu.transform, "MenuButton");
        Box(go, 128, 128);
        Anim(go, (name + "Idle", 1));
        var icon = go.AddComponent<CharacterSelctionIcon>();
        icon.player = player; icon.parentMenu = menu;
        icon.Tooltip = Text(name + "Tooltip", go, tip).gameObject;
        // The tooltip text is a child of the icon and starts hidden.
        icon.Tooltip.SetActive(false);
        return icon;
    }

    // ---- players ----

    static WarriorController Warrior(GameObject spark)
    {
        GameObject go = Obj("Warrior", 0, 0);
        // The sprite child is made before the controller so the shield can be given its animator
        // script below.
        EntitySpriteControlBehavior sprite = SpriteChild(go, "WarriorSprite");
        var w = go.AddComponent<WarriorController>();
        Player(w, "Warrior", spark, 10, 4);
        // Damage values in this file are negative numbers: -1 for player weapons and most enemy
        // attacks, -2 for the boss.
        w.swordDamage = -1;
        w.arrowDamage = -1;
        w.SwordHurtBox = Weapon(go, "WarriorSword");
        w.ShieldHitbox = Obj("WarriorShield", 0, 0, go.transform);
        w.ShieldHitbox.AddComponent<WarriorShield>().anim = sprite;
        // The shield hitbox starts switched off, as the weapon hitboxes do.
        w.ShieldHitbox.SetActive(false);
        w.ArrowEmitter = Obj("ArrowEmitter", 0, 0, go.transform);
        GameObject arrow = Obj("Arrow", 0, 0);
        Sprite(arrow);
        w.Arrow = Arrow(arrow, false, 10);
        Host.MakePrefab(arrow);
        // The warrior's refresh display gets 96 by 96 blanks for its texture fields and a
        // reference back to the controller.
        Art(go.AddComponent<WarriorRefresh>(), 96, 96).wc = w;
        // Both player objects start inactive; the save slots and class icons hold references to
        // them.
        go.SetActive(false);
        return w;
    }

    static NinjaController Ninja(GameObject spark)
    {
        GameObject go = Obj("Ninja", 0, 0);
        SpriteChild(go, "NinjaSprite");
        var n = go.AddComponent<NinjaController>();
        Player(n, "Ninja", spark, 8, 5);
        n.SwordHurtBox = Weapon(go, "NinjaBlade");
        n.CloneGraphicUp = AfterImage("AfterImageUp"); n.CloneGraphicDown = AfterImage("AfterImageDown");
        n.CloneGraphicLeft = AfterImage("AfterImageLeft"); n.CloneGraphicRight = AfterImage("AfterImageRight");
        n.ShurikenEmitter = Obj("ShurikenEmitter", 0, 0, go.transform);
        GameObject star = Obj("Shuriken", 0, 0);
        Sprite(star);
        var s = star.AddComponent<ShurikenBehavior>();
        // The shuriken moves at 12, is an 8 by 8 box, lives 1.5 seconds and is set to cause
        // bleeding.
        s.SpeedMagnitude = 12; s.height = 8; s.width = 8; s.timeOutDuration = 1.5f; s.damage = -1; s.causesBleeding = true;
        Host.MakePrefab(star);
        n.Shuriken = s;
        Art(go.AddComponent<NinjaRefresh>(), 96, 96).nc = n;
        go.SetActive(false);
        return n;
    }

    // What both players carry: stats, hit spark, hitbox, camera box, health bar and key counter.
    static void Player(PlayerController p, string name, GameObject spark, int health, float speed)
    {
        GameObject go = p.gameObject;
        // Health starts at maximum, acceleration equals speed, and the player faces "S".
        p.health = p.maxHealth = health; p.speed = p.acceleration = speed; p.direction = "S";
        p.Buffs = new List<string>();
        p.HitSpark = spark;
        p.HitSparkEmitter = Obj(name + "SparkEmitter", 0, 10, go.transform).transform;
        // The hitbox is a separate child tagged Player, whose handler points back to the
        // controller and its object.
        GameObject hit = Obj(name + "Hitbox", 0, 0, go.transform, "Player");
        p.mainHitbox = Box(hit, 20, 20);
        var handler = hit.AddComponent<PlayerHitboxHandler>();
        handler.parent = p; handler.parentID = go;
        // The 20-high camera box is tagged PlayerCamera; this is the box the room sensors and
        // borders are sized against.
        Box(Obj(name + "CameraBox", 0, 0, go.transform, "PlayerCamera"), 20, 20);
        // The health bar gets 256 by 32 blanks and the pickups display 64 by 64.
        Art(go.AddComponent<PlayerHealth>(), 256, 32).pc = p;
        Art(go.AddComponent<Pickups>(), 64, 64).playerController = p;
    }

    static GameObject Weapon(GameObject owner, string name)
    {
        GameObject go = Obj(name, 0, 0, owner.transform, "FriendlyWeapon");
        Box(go, 60, 60);
        // The weapon hitbox is a 60 by 60 trigger tagged FriendlyWeapon, switched off until used.
        go.SetActive(false);
        return go;
    }

    static GameObject AfterImage(string name)
    {
        GameObject go = Obj(name, 0, 0);
        Sprite(go, 0.5f);
        // The after-image is half transparent and lives 0.15 seconds.
        go.AddComponent<AfterImageBehavior>().LifeDuration = 0.15f;
        Host.MakePrefab(go);
        return go;
    }

    static ArrowBehavior Arrow(GameObject go, bool enemy, float speed)
    {
        var a = go.AddComponent<ArrowBehavior>();
        // Every arrow is 4 wide and 10 high and times out after 3 seconds; only side and speed
        // differ between callers.
        a.enemy = enemy; a.SpeedMagnitude = speed; a.height = 10; a.width = 4; a.timeOutDuration = 3; a.damage = -1;
        return a;
    }

    // ---- enemies ----

    static T Enemy<T>(string name, float x, float y, NavMeshObject area, GameObject explosion, int health, float size) where T : BaseEnemy
    {
        GameObject go = Obj(name, x, y);
        EntitySpriteControlBehavior sprite = SpriteChild(go, name + "Sprite");
        var e = go.AddComponent<T>();
        e.animScript = sprite;
        e.mySpriteRenderer = sprite.GetComponent<SpriteRenderer>();
        e.health = e.maxHealth = health; e.direction = "S"; e.Buffs = new List<string>();
        e.speed = 2; e.damage = -1; e.hitRange = 30; e.hitStunDuration = 10;
        e.telegraphDuration = 20; e.attackDuration = 10; e.recoveryDuration = 60;
        e.myNavMeshArea = area; e.DeathExplosion = explosion;
        // The hitbox sits at the enemy's position, tagged Enemy, with a handler pointing back to
        // the enemy.
        GameObject hit = Obj(name + "Hitbox", x, y, go.transform, "Enemy");
        e.mainHitbox = Box(hit, size, size);
        var handler = hit.AddComponent<EnemyHitbox>();
        handler.parent = e; handler.parentID = go;
        // Each side strip is centred 2 units beyond the hitbox edge. For size 20, h is 12, so a
        // 4-thick strip spans 10 to 14 and touches the hitbox from outside. It is 16 long along
        // that side.
        float h = size / 2 + 2;
        e.NeutralColliderNorth = Side(e, "North", 0, h, size - 4, 4);
        e.NeutralColliderSouth = Side(e, "South", 0, -h, size - 4, 4);
        e.NeutralColliderEast = Side(e, "East", h, 0, 4, size - 4);
        e.NeutralColliderWest = Side(e, "West", -h, 0, 4, size - 4);
        return e;
    }

    static Collider2D Side(BaseEnemy e, string side, float dx, float dy, float w, float h)
    {
        Vector3 p = e.transform.position;
        // A side is placed relative to the enemy's current position and parented to it.
        GameObject go = Obj(e.name + side, p.x + dx, p.y + dy, e.transform, "Enemy");
        var n = go.AddComponent<EntityNeutralHitbox>();
        n.parentEntity = e;
        n.parentID = e.gameObject;
        // Exactly one direction flag is true, the one that matches the side's name.
        n.North = side == "North"; n.South = side == "South"; n.East = side == "East"; n.West = side == "West";
        return Box(go, w, h);
    }

    static void Boss(float x, TileData room, GameObject explosion)
    {
        GameObject nav = Obj("NavArea3", x, 0, null, "Navigation");
        Box(nav, 980, 720);
        // The boss is a 60-unit enemy with 20 health, so its side strips sit 32 from its centre
        // and are 56 long.
        var boss = Enemy<BigBoss>("BigBoss", x + 200, 0, nav.AddComponent<NavMeshObject>(), explosion, 20, 60);
        boss.speed = 1.5f; boss.damage = -2; boss.hitRange = 40; boss.meleeDist = 40; boss.rangedDist = 160;
        boss.RecheckValuesCooldownTimer = 150; boss.telegraphDuration = 30; boss.attackDuration = 95; boss.recoveryDuration = 80;
        boss.GraphicalParent = Obj("BossGraphics", x + 200, 0, boss.transform);
        // The sprite child made by Enemy is moved under BossGraphics, so it hangs from that object
        // rather than directly from the boss.
        boss.animScript.transform.parent = boss.GraphicalParent.transform;
        boss.GroundSlamEmitter = Obj("GroundSlamEmitter", x + 200, -20, boss.transform);
        boss.RockEmitter = Obj("RockEmitter", x + 200, 40, boss.transform);
        boss.RockShadowEmitter = Obj("RockShadowEmitter", x + 200, -10, boss.transform);
        GameObject dust = Prefab("GroundSlamDust", 0.6f, null);
        var slam = dust.AddComponent<AOE>();
        // The slam hits an 80 by 80 area for -2 after a delay of 5.
        slam.width = slam.height = 80; slam.damage = -2; slam.delayDuration = 5;
        boss.GroundSlamDust = slam;
        GameObject rock = Prefab("Rock", 1.5f, null);
        var thrown = rock.AddComponent<AOE_Projectile>();
        thrown.width = thrown.height = 40; thrown.damage = -1;
        // The rock carries its own dust prefab, which the rock holds as AssistantEffects.
        thrown.AssistantEffects = Prefab("RockDust", 0.3f, g => g.AddComponent<DestroyAnimation>());
        boss.Rock = thrown;
        GameObject shadow = Obj("RockShadow", 0, 0);
        Sprite(shadow, 0.5f);
        boss.rockShadow = shadow.AddComponent<MovingShadow>();
        Host.MakePrefab(shadow);
        // The defeat animation carries its own fade card, as a prefab can't point into the scene.
        GameObject defeat = Obj("DefeatAnimation", 0, 0);
        var growing = defeat.AddComponent<GrowingText>();
        var words = defeat.AddComponent<GUIText>();
        words.text = "VICTORY"; words.fontSize = 20;
        GameObject card = Obj("DefeatFade", 0, 0, defeat.transform);
        // The card starts at alpha 0, transparent until it fades.
        Sprite(card, 0);
        growing.FadeOut = card.AddComponent<FadeMaterial>();
        Host.MakePrefab(defeat);
        boss.DefeatAnimation = defeat;
        boss.DefeatedText = Text("DefeatedText", null, "The guardian of the earth has fallen");
        // The defeated text is a root object and starts switched off.
        boss.DefeatedText.gameObject.SetActive(false);
        // The boss health bar gets 256 by 32 blanks and points at the boss.
        Art(boss.gameObject.AddComponent<BossHealth>(), 256, 32).pc = boss;
        GameObject alert = Obj("AlertBox3", x, 0);
        Box(alert, 980, 720);
        alert.AddComponent<EnemyAlertBox>().parentEntityList = new BaseEnemy[] { boss };
        // The boss room is flagged as such and lists the boss as its only enemy.
        room.bossRoom = true;
        room.EnemyList = new[] { boss.gameObject };
    }

    // ---- rooms ----

    // Walls, camera borders and sensors, and a floor that the room switches on when loaded. A room
    // reaches from y -384 up to top. One taller than the screen gets two thin bands across it, North
    // and South, that the player's 20-high camera box touches when at the camera's bottom and top
    // locks (the corner sensors touch the borders below camera y 11 and above top - 395), so walking
    // away from a lock unlocks Y and the camera follows the player between them.
    static TileData Room(int i, List<CameraSensor> sensors, float top = 384)
    {
        // y is the room's vertical centre and h its height. The default top gives y 0 and h 768;
        // top 1152 gives y 384 and h 1536.
        float x = i * RoomStep, y = (top - 384) / 2, h = top + 384;
        string n = (i + 1).ToString();
        GameObject go = Obj("Room" + n, x, 0);
        var room = go.AddComponent<TileData>();
        room.EnemyList = new GameObject[0];
        GameObject floor = Obj("Floor" + n, x, y, go.transform);
        Sprite(floor);
        room.ToggleTiles = new[] { floor };
        // The walls are solid 20-thick strips along the room's inner edge. North spans top - 20 to
        // top, south -384 to -364, and the sides 492 to 512 from the centre.
        Box(Obj("WallN" + n, x, top - 10, go.transform, "Neutral"), 1024, 20, false);
        Box(Obj("WallS" + n, x, -374, go.transform, "Neutral"), 1024, 20, false);
        Box(Obj("WallW" + n, x - 502, y, go.transform, "Neutral"), 20, h, false);
        Box(Obj("WallE" + n, x + 502, y, go.transform, "Neutral"), 20, h, false);
        // Borders are triggers on the room edges. West and east lock the camera's X axis; north
        // and south lock Y.
        foreach (var b in new[] { ("W", -512f, y, "X"), ("E", 512f, y, "X"), ("N", 0f, top, "Y"), ("S", 0f, -384f, "Y") })
        {
            GameObject border = Obj("Border" + b.Item1 + n, x + b.Item2, b.Item3, go.transform);
            Box(border, b.Item4 == "X" ? 20 : 1024, b.Item4 == "X" ? h : 20);
            border.AddComponent<LockCameraDetection>().AxisLabel = b.Item4;
        }
        var sides = new List<(string, float, float, float, float)> { ("West", -420, 0, 20, 200), ("East", 420, 0, 20, 200) };
        // Only rooms taller than one screen get the north and south bands. For the start room,
        // north sits at y 23 and south at 745.
        if (top > 384) { sides.Add(("North", 0, 23, 1000, 4)); sides.Add(("South", 0, top - 407, 1000, 4)); }
        foreach (var s in sides)
        {
            GameObject sensor = Obj("Sensor" + s.Item1 + n, x + s.Item2, s.Item3, go.transform);
            Box(sensor, s.Item4, s.Item5);
            var c = sensor.AddComponent<CameraSensor>();
            c.sensorLabel = s.Item1;
            sensors.Add(c);
            // Every sensor starts switched off; the camera keeps them all in mCamControlSensors.
            sensor.SetActive(false);
        }
        return room;
    }

    static DoorBehavior Door(string name, float x, TileData from, TileData to, string direction)
    {
        GameObject go = Obj(name, x, 0);
        Sprite(go);
        Box(go, 20, 80);
        var d = go.AddComponent<DoorBehavior>();
        // borderThickness of 64 equals the gap between rooms, RoomStep minus 1024.
        d.direction = direction; d.borderThickness = 64; d.tileLeaving = from; d.tilePointedTo = to; d.transition = true;
        return d;
    }

    static void SavePoint(string name, float x, float y, float spawnX, float spawnY, TileData room)
    {
        GameObject go = Obj(name, x, y, null, "SavePoint");
        Sprite(go);
        // The save point's box is solid, so the player can't walk through it.
        Box(go, 40, 40, false);
        var s = go.AddComponent<GameSaveObject>();
        s.SavePointName = name; s.SpawnTile = room;
        // The spawn point is a child placed at the given spawn coordinates, which can differ from
        // the save point's own position.
        s.SpawnPoint = Obj(name + "Spawn", spawnX, spawnY, go.transform);
        GameObject glow = Obj(name + "Glow", x, y, go.transform);
        Sprite(glow, 0.6f);
        s.glow = glow.AddComponent<SphereGlow>();
    }

    // ---- small makers ----

    static GameObject Camera(float x, float y)
    {
        GameObject go = Obj("Main Camera", x, y);
        // The camera is pushed to z -10, in front of every object made at z 0.
        go.transform.position += new Vector3(0, 0, -10);
        go.AddComponent<UnityEngine.Camera>();
        go.AddComponent<AudioListener>();
        return go;
    }

    // A screen-sized card in front of the camera, transparent until a fade.
    static FadeMaterial FadeCard(GameObject cam)
    {
        Vector3 p = cam.transform.position;
        GameObject go = Obj("FadeCard", p.x, p.y, cam.transform);
        Sprite(go, 0);
        return go.AddComponent<FadeMaterial>();
    }

    static GameObject Obj(string name, float x, float y, Transform parent = null, string tag = null)
    {
        var go = new GameObject(name);
        // The parent is set before the position, so the x and y given are world coordinates. That
        // is why callers pass absolute values such as x2 + 380.
        if (parent != null) go.transform.parent = parent;
        go.transform.position = new Vector3(x, y, 0);
        if (tag != null) go.tag = tag;
        return go;
    }

    static BoxCollider2D Box(GameObject go, float w, float h, bool trigger = true)
    {
        // Boxes are triggers by default; only walls, the illusory wall and save points pass false.
        var box = go.AddComponent<BoxCollider2D>();
        box.size = new Vector2(w, h); box.isTrigger = trigger;
        return box;
    }

    static Texture2D Tex(string name, int w = 256, int h = 64)
    {
        return new Texture2D(w, h) { name = name };
    }

    // Every texture field still empty gets a blank placeholder named after the field.
    static T Art<T>(T c, int w = 256, int h = 64) where T : Component
    {
        // Art reflects over the public fields of T. Only texture fields that are still null are
        // filled, so fields set beforehand keep their own size.
        foreach (FieldInfo f in typeof(T).GetFields())
            if (typeof(Texture).IsAssignableFrom(f.FieldType) && f.GetValue(c) == null) f.SetValue(c, Tex(f.Name, w, h));
        return c;
    }

    static SpriteRenderer Sprite(GameObject go, float alpha = 1)
    {
        var r = go.AddComponent<SpriteRenderer>();
        r.color = new Color(1, 1, 1, alpha);
        return r;
    }

    static Animator Anim(GameObject go, params (string name, float length)[] clips)
    {
        var a = go.AddComponent<Animator>();
        // Clips are added in the order given, so a prefab's own clip comes before "Invisible".
        foreach (var c in clips) a.clips.Add(new AnimationClip(c.name, c.length));
        return a;
    }

    static EntitySpriteControlBehavior SpriteChild(GameObject owner, string name)
    {
        Vector3 p = owner.transform.position;
        // The sprite child starts at its owner's position with a one-second idle clip.
        GameObject go = Obj(name, p.x, p.y, owner.transform);
        Sprite(go);
        Anim(go, (name + "Idle", 1));
        return go.AddComponent<EntitySpriteControlBehavior>();
    }

    // A short-lived effect: a sprite whose animation ends in "Invisible".
    static GameObject Prefab(string name, float length, Action<GameObject> add)
    {
        GameObject go = Obj(name, 0, 0);
        Sprite(go);
        Anim(go, (name, length), ("Invisible", 1));
        // The extra components are added before MakePrefab, so the prefab includes them.
        if (add != null) add(go);
        Host.MakePrefab(go);
        return go;
    }

    static GUIText Text(string name, GameObject parent, string text = "", string tag = null)
    {
        // A null parent makes the text a root object.
        GameObject go = Obj(name, 0, 0, parent == null ? null : parent.transform, tag);
        var t = go.AddComponent<GUIText>();
        t.text = text;
        return t;
    }
}
