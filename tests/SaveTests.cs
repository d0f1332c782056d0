/*
 * Tests the save-file flow: the slot menu that reads an XML save file, clearing a slot and naming
 * a new player, choosing a class, continuing a saved slot, saving at a save point, and the back
 * button. BuildSaveMenuScene writes a three-slot file to SaveFile. It then builds the camera, the
 * save points, a hidden warrior, a hidden class menu and three slot buttons, which share one
 * collider array and the two class icons; the fields keep these objects for the tests. Clicks are
 * given relative to the screen centre, and written saves are read back through SavedSlots and
 * compared slot by slot with Content.
 */
using System.IO;
using System.Linq;
using System.Xml;
using Assets.MelsalioAssets.Scripts.Data;
using Assets.YomiAssets.Scripts.Data;
using UnityEngine;
using Xunit;

public class SaveTests : GameTest
{
    GameObject saveMenu, classMenu, saveIcon;
    /// <summary>
    /// One SaveGameSelection per slot, filled by BuildSaveMenuScene in slot order.
    /// </summary>
    readonly SaveGameSelection[] slots = new SaveGameSelection[3];
    WarriorController warrior;
    MainCameraBehavior mainCamera;
    TileData room;

    static string Slot(string name, string playerClass, string location, string data)
    {
        // A slot with null data gets no data element, as slot 1 in the scene's file; otherwise the
        // name, class, location and data all sit under one savefile element.
        return "<savefile><playername>" + name + "</playername><playerclass>" + playerClass + "</playerclass><location>"
            + location + "</location>" + (data == null ? "" : "<data>" + data + "</data>") + "</savefile>";
    }

    /// <summary>A hidden warrior as the save menu's scene holds it, with its bars, sprite and arrow.</summary>
    static WarriorController MakeWarrior()
    {
        GameObject go = Make("Warrior", Vector3.zero);
        var warrior = go.AddComponent<WarriorController>();
        warrior.health = warrior.maxHealth = 10;
        warrior.acceleration = 4;
        GameObject arrow = Make("Arrow", Vector3.zero);
        warrior.Arrow = arrow.AddComponent<ProjectileBehavior>();
        Host.MakePrefab(arrow);
        warrior.ArrowEmitter = Make("ArrowEmitter", Vector3.zero, go.transform);
        GameObject sprite = Make("Sprite", Vector3.zero, go.transform);
        sprite.AddComponent<Animator>();
        sprite.AddComponent<SpriteRenderer>();
        sprite.AddComponent<EntitySpriteControlBehavior>();
        var bars = go.AddComponent<WarriorRefresh>();
        bars.wc = warrior;
        bars.swordIcon = new Texture2D(60, 60);
        go.AddComponent<PlayerHealth>().pc = warrior;
        // Inactive until a slot starts the game; the tests check that it becomes active then.
        go.SetActive(false);
        return warrior;
    }

    /// <summary>A save point with its spawn point 40 below it.</summary>
    void SavePoint(string name, Vector3 position)
    {
        GameObject go = Make(name, position, null, "SavePoint");
        Box(go, 20, 20, false);
        var point = go.AddComponent<GameSaveObject>();
        point.SavePointName = name;
        point.SpawnTile = room;
        // The spawn sits 40 below the point: Blacksmith at (300, 300) spawns at (300, 260).
        point.SpawnPoint = Make(name + "Spawn", position + new Vector3(0, -40, 0));
    }

    CharacterSelctionIcon ClassIcon(string name, Vector3 position)
    {
        // Icons are MenuButton-tagged children of the class menu, each with a 100x100 box to be
        // clicked.
        GameObject go = Make(name, position, classMenu.transform, "MenuButton");
        Box(go, 100, 100, false);
        go.AddComponent<Animator>();
        var icon = go.AddComponent<CharacterSelctionIcon>();
        icon.parentMenu = classMenu;
        icon.Tooltip = Make(name + "Tooltip", position, go.transform);
        return icon;
    }

    /// <summary>
    /// Save file: slot 0 Ayla the Warrior at the Bridge, slot 1 empty with no data, slot 2 Bo the Ninja. The camera sits
    /// at the origin; slots are at y 100, 0, -100 with their Clear buttons at x 150; class icons at
    /// x -100 (Warrior) and 100 (Ninja).
    /// </summary>
    void BuildSaveMenuScene()
    {
        // Three savefile elements in slot order; slot 1 has empty texts and no data element.
        File.WriteAllText(SaveFile, "<savefiles>" + Slot("Ayla", "Warrior", "Bridge", "<weapon><sword>7</sword><arrow>2</arrow></weapon>")
            + Slot("", "", "", null) + Slot("Bo", "Ninja", "Blacksmith", "<weapon><sword>1</sword></weapon>") + "</savefiles>");
        Host.Build(() =>
        {
            GameObject camera = MenuTests.MakeSoundAndCamera();
            camera.AddComponent<Camera>();
            camera.AddComponent<MouseControl>();
            mainCamera = camera.AddComponent<MainCameraBehavior>();
            mainCamera.mCamControlSensors = new CameraSensor[0];
            mainCamera.SaveIcon = saveIcon = Make("SaveIcon", Vector3.zero);
            saveIcon.SetActive(false);
            GameObject util = Make("Util", Vector3.zero);
            util.AddComponent<Util>();
            // Blacksmith is the starting point for a new player, as the first test checks.
            util.AddComponent<SavePointManager>().defaultStartingPoint = "Blacksmith";
            room = Make("Room", Vector3.zero).AddComponent<TileData>();
            room.EnemyList = room.ToggleTiles = new GameObject[0];
            SavePoint("Blacksmith", new Vector3(300, 300, 0));
            SavePoint("Bridge", new Vector3(-300, 300, 0));
            warrior = MakeWarrior();
            classMenu = Make("ClassMenu", Vector3.zero);
            CharacterSelctionIcon warriorIcon = ClassIcon("WarriorIcon", new Vector3(-100, 0, 0));
            warriorIcon.player = warrior;
            CharacterSelctionIcon ninjaIcon = ClassIcon("NinjaIcon", new Vector3(100, 0, 0));
            // The class menu starts hidden and is shown once a new slot has been named.
            classMenu.SetActive(false);
            saveMenu = Make("SaveMenu", Vector3.zero);
            // All three slots get the same array, which holds every slot's collider.
            var colliders = new Collider2D[3];
            for (int i = 0; i < 3; i++)
            {
                // Slots stand at y 100, 0 and -100.
                GameObject slot = Make("Slot" + i, new Vector3(0, 100 - 100 * i, 0), saveMenu.transform, "MenuButton");
                colliders[i] = Box(slot, 200, 60, false);
                slots[i] = slot.AddComponent<SaveGameSelection>();
                slots[i].savefileID = i;
                slots[i].parentMenu = saveMenu;
                slots[i].MenuColliders = colliders;
                slots[i].WarriorSelect = warriorIcon;
                slots[i].NinjaSelect = ninjaIcon;
                slots[i].warrior = warrior;
                Make("Highlight", slot.transform.position, slot.transform).AddComponent<GUITexture>();
                foreach (string tag in new[] { "PlayerNameText", "ClassNameText", "LocationNameText" })
                    Make(tag, slot.transform.position, slot.transform, tag).AddComponent<GUIText>();
                GameObject clear = Make("Clear", slot.transform.position + new Vector3(150, 0, 0), slot.transform, "MenuButton");
                Box(clear, 40, 40, false);
                clear.AddComponent<ClearData>();
            }
        });
        Host.Step();
    }

    static void ClickAt(float x, float y)
    {
        // Turns a position relative to the centre, with y up, into screen coordinates at one unit
        // per pixel: (150, 100) clicks at centre x plus 150 and centre y minus 100, which is slot
        // 0's Clear.
        Host.Click(Screen.width / 2 + x, Screen.height / 2 - y);
        Host.Step();
    }

    string[] Texts(int slot) { return slots[slot].GetComponentsInChildren<GUIText>().Select(t => t.text).ToArray(); }

    static XmlNodeList SavedSlots()
    {
        var file = new XmlDocument();
        // Reads the written data back from Resources/SaveData.txt under Application.dataPath.
        file.Load(new StringReader(File.ReadAllText(Path.Combine(Application.dataPath, "Resources", "SaveData.txt"))));
        return file.GetElementsByTagName("savefile");
    }

    /// <summary>A slot's elements with their texts, whichever way empty elements are written.</summary>
    static string Content(XmlNode slot)
    {
        // Joins every descendant element as name=text, so an empty element written as <a/> or as
        // <a></a> gives the same string.
        return string.Join(" ", slot.SelectNodes(".//*").Cast<XmlNode>().Select(e => e.Name + "=" + e.InnerText));
    }

    [Fact]
    public void SlotsShowTheFileAndAClearedSlotAsksANameThenTheWarriorStartsAtTheDefaultPoint()
    {
        BuildSaveMenuScene();
        Assert.Equal(new[] { "Ayla", "Warrior", "Bridge" }, Texts(0));
        Assert.Equal(new[] { "Bo", "Ninja", "Blacksmith" }, Texts(2));
        Assert.Equal(new[] { "", "", "" }, Texts(1));

        // Clearing slot 0 empties it, and its name text then reads "empty save file".
        ClickAt(150, 100);
        Assert.Equal(new[] { "empty save file", "", "" }, Texts(0));
        ClickAt(0, 100);
        // The backspace removes the x, leaving Kai; the newline then confirms the name.
        Host.Type("Kaix\b");
        Host.Step();
        Assert.Equal("Kai", Texts(0)[0]);
        Host.Type("\n");
        Host.Step();
        Assert.False(saveMenu.activeSelf);
        Assert.True(classMenu.activeSelf);

        Host.Step();
        // The warrior icon at x -100 starts a new game at the default Blacksmith spawn (300, 260),
        // with the camera over it at z -10.
        ClickAt(-100, 0);
        Host.Step();
        Assert.False(classMenu.activeSelf);
        Assert.True(warrior.gameObject.activeSelf);
        Assert.Equal("Kai", warrior.playerName);
        Assert.Equal(0, warrior.saveFileID);
        Assert.Equal(new Vector3(300, 260, 0), warrior.transform.position);
        Assert.True(mainCamera.gameActive);
        Assert.Equal(new Vector3(300, 260, -10), mainCamera.transform.position);
    }

    [Fact]
    public void ContinuingAUsedSlotLoadsItsPlayDataAndStartsAtItsSavedLocation()
    {
        BuildSaveMenuScene();
        // Clicking a used slot skips naming and the class menu: it loads the slot's data and
        // places Ayla at the Bridge spawn (-300, 260).
        ClickAt(0, 100);
        Host.Step();
        Assert.False(saveMenu.activeSelf);
        Assert.True(warrior.gameObject.activeSelf);
        Assert.Equal("Ayla", warrior.playerName);
        Assert.Equal(new Vector3(-300, 260, 0), warrior.transform.position);
        var weapons = DataInfoHolder.Instance.WeaponPreference;
        Assert.Equal(2, weapons.getSize());
        // With the loaded weapon counts, sword at 7 outranks arrow at 2.
        Assert.Equal("sword", weapons.peek().getValue());
        Assert.Equal(7, weapons.peek().getData());
    }

    [Fact]
    public void HoldingSpaceAtASavePointWritesTheSlotShowsTheSaveIconAndHeals()
    {
        BuildSaveMenuScene();
        // Slot contents before any save, kept to check later that the untouched slots are written
        // back unchanged.
        string[] before = SavedSlots().Cast<XmlNode>().Select(Content).ToArray();
        // The Well point at (-300, 220) lies 40 below the Bridge spawn where Ayla starts.
        SavePoint("Well", new Vector3(-300, 220, 0));
        ClickAt(0, 100);
        warrior.health = 3;
        // 10 steps at acceleration 4 move the warrior 40 down, from y 260 onto the Well at 220.
        Host.Hold("s");
        Host.Step(10);
        Host.Release("s");
        // After the 3 key the saved arrow count reads 3, one above the file's 2; nothing is saved
        // yet, so the icon stays hidden.
        Host.Hold("3");
        Host.Step();
        Host.Release("3");
        Assert.False(saveIcon.activeSelf);

        DataInfoHolder.Instance.updateDeathTracking(new System.Collections.Generic.List<string> { "Earth Boss" });
        // Space at the save point saves: the icon shows, health refills to 10 and slot 0 now names
        // the Well.
        Host.Hold("space");
        Host.Step();
        Host.Release("space");
        Assert.True(saveIcon.activeSelf);
        Assert.Equal(10, warrior.health);
        XmlNodeList saved = SavedSlots();
        Assert.Equal("Ayla", saved[0]["playername"].InnerText);
        Assert.Equal("Warrior", saved[0]["playerclass"].InnerText);
        Assert.Equal("Well", saved[0]["location"].InnerText);
        Assert.Equal("7", saved[0]["data"]["weapon"]["sword"].InnerText);
        Assert.Equal("3", saved[0]["data"]["weapon"]["arrow"].InnerText);
        Assert.Equal(before[1], Content(saved[1]));
        Assert.Equal(before[2], Content(saved[2]));
        // Saving leaves the weapon queue at two entries.
        Assert.Equal(2, DataInfoHolder.Instance.WeaponPreference.getSize());
        // Reloading slot 0 into a reset holder brings back the death recorded before the save.
        DataInfoHolder.Instance.ReInit();
        XMLReader.Instance.LoadPlayerData(0);
        Assert.Equal("Earth Boss", DataInfoHolder.Instance.DeathTracking.peek().getValue());

        // The icon stays up for 55 steps and is gone 10 steps later.
        Host.Step(55);
        Assert.True(saveIcon.activeSelf);
        Host.Step(10);
        Assert.False(saveIcon.activeSelf);

        // A later save to another slot keeps what the first one wrote.
        warrior.saveFileID = 2;
        Host.Hold("space");
        Host.Step();
        Host.Release("space");
        saved = SavedSlots();
        Assert.Equal("Well", saved[0]["location"].InnerText);
        Assert.Equal("3", saved[0]["data"]["weapon"]["arrow"].InnerText);
        Assert.Equal("Ayla", saved[2]["playername"].InnerText);
    }

    [Fact]
    public void BackOnTheSaveMenuDropsTheKeptSoundAndLoadsTheTitle()
    {
        BuildSaveMenuScene();
        GameObject back = Make("Back", new Vector3(0, -200, 0), saveMenu.transform, "MenuButton");
        Box(back, 100, 40, false);
        back.AddComponent<BackButton>();
        Sound kept = Sound.getInstance();
        // Scene 0 builds a fresh Sound object; after Back exactly one Sound remains, and it is not
        // the one kept from the save menu.
        Host.RegisterScene(0, () => MenuTests.MakeSoundAndCamera());
        ClickAt(0, -200);
        Assert.Equal(0, Application.loadedLevel);
        Sound[] sounds = Host.Objects.Select(o => o.GetComponent<Sound>()).Where(s => s != null).ToArray();
        Assert.Single(sounds);
        Assert.NotSame(kept, sounds[0]);
    }
}
