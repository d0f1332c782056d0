/*
 * Exercises the player controller through the warrior from WarriorTests: doors between rooms,
 * losing health and the bar that shows it, and death with respawn at a save point. SavePoint, Room
 * and Door build the scene pieces. TwoRooms joins an upper and a lower room by a pair of doors
 * that name each other, lists the knight as the upper room's enemy and starts the game with
 * ActivateGame. The tests hold keys and use StepUntil to wait for a state, then check positions,
 * the health bar drawn at GUI y 14 and what DataInfoHolder recorded.
 */
using Assets.YomiAssets.Scripts.Data;
using UnityEngine;
using Xunit;

/// <summary>
/// PlayerController through the warrior: hits, death and respawn, doors.
/// </summary>
public class PlayerTests : GameTest
{
    /// <summary>A save point beside its spawn point, with its room.</summary>
    static GameSaveObject SavePoint(string name, Vector3 spawn)
    {
        // The save object stands 40 to the left of the spawn point it respawns the player at.
        var save = Make(name, spawn + new Vector3(-40, 0, 0), null, "SavePoint").AddComponent<GameSaveObject>();
        Box(save.gameObject, 20, 20, false);
        save.SavePointName = name;
        save.SpawnPoint = Make("Spawn Point", spawn);
        save.SpawnTile = Room("Save Room");
        return save;
    }

    static TileData Room(string name, params GameObject[] enemies)
    {
        var room = Make(name, Vector3.zero).AddComponent<TileData>();
        room.EnemyList = enemies;
        room.ToggleTiles = new GameObject[0];
        return room;
    }

    static DoorBehavior Door(Vector3 at, string direction, TileData to, TileData from)
    {
        var door = Make("Door " + direction, at).AddComponent<DoorBehavior>();
        Box(door.gameObject, 40, 10);
        door.direction = direction;
        door.borderThickness = 10;
        door.tilePointedTo = to;
        door.tileLeaving = from;
        return door;
    }

    /// <summary>Two rooms joined by a locked door, a knight waiting in the upper one; the game started at the save point.</summary>
    static (WarriorController, DoorBehavior, BasicKnight) TwoRooms()
    {
        WarriorController warrior = null;
        BasicKnight knight = null;
        DoorBehavior door = null;
        Host.Build(() =>
        {
            warrior = WarriorTests.Warrior(new Vector3(0, 0, 0));
            SavePoint("Blacksmith", Vector3.zero);
            knight = WarriorTests.Knight(new Vector3(0, 320, 0));
            TileData lower = Room("Lower Room"), upper = Room("Upper Room", knight.gameObject);
            // The lower door at y 40 leads up and the upper one at 260 leads down; each names the
            // other as oppositeDoor, so the link runs both ways.
            door = Door(new Vector3(0, 40, 0), "up", upper, lower);
            door.oppositeDoor = Door(new Vector3(0, 260, 0), "down", lower, upper);
            door.oppositeDoor.oppositeDoor = door;
            // Only the lower door is locked.
            door.locked = true;
        });
        Host.Step();
        Object.FindObjectOfType<MainCameraBehavior>().ActivateGame(true, 0);
        return (warrior, door, knight);
    }

    [Fact]
    public void LockedDoorWithAKeyLeadsIntoTheNextRoomWhoseEnemiesWakeOnTheCamerasArrival()
    {
        var (warrior, door, knight) = TwoRooms();
        var camera = Object.FindObjectOfType<MainCameraBehavior>();
        // One key: passing the locked door should spend it and unlock the door.
        warrior.regKeys = 1;
        Host.Hold("w");
        // Walking up into the door disables controls during the room change; by then the warrior
        // is already at y 290, 30 above the upper door, and the knight is still inactive.
        WarriorTests.StepUntil(() => warrior.controlsDisabled, 40);
        Assert.Equal(0, warrior.regKeys);
        Assert.False(door.locked);
        Assert.Equal(new Vector3(0, 290, 0), warrior.transform.position);
        Assert.False(knight.gameObject.activeSelf);

        // Once controls return, the camera has moved up to about 210 and the knight is awake; the
        // still-held w then moves the warrior from 290 to 291.
        WarriorTests.StepUntil(() => !warrior.controlsDisabled, 60);
        Assert.InRange(camera.transform.position.y, 209.9f, 210);
        Assert.True(knight.gameObject.activeSelf);
        Host.Step();
        Assert.Equal(291, warrior.transform.position.y);
    }

    [Fact]
    public void LockedDoorWithoutAKeyStaysShut()
    {
        var (warrior, door, knight) = TwoRooms();
        Host.Hold("w");
        Host.Step(40);
        Assert.True(door.locked);
        Assert.False(warrior.controlsDisabled);
        // Without a key the warrior is stopped below the door at y 40 instead of passing through
        // it.
        Assert.InRange(warrior.transform.position.y, 28, 40);
    }

    [Fact]
    public void EnemyHitLowersHealthOnceAndTheBarFollows()
    {
        var (warrior, knight) = WarriorTests.Scene(new Vector3(30, 0, 0));
        Host.Step();
        Assert.Equal(245, WarriorTests.Bar("Texture", 14));

        // The knight's strike overlaps the warrior on several steps; only the first one counts.
        WarriorTests.StepUntil(() => knight.attacking);
        WarriorTests.StepUntil(() => !knight.attacking);
        Assert.Equal(8, warrior.health);
        Assert.Equal(198, WarriorTests.Bar("Texture", 14));
    }

    [Fact]
    public void DeathFadesOutAndBringsThePlayerBackAtItsSavePoint()
    {
        WarriorController warrior = null;
        Host.Build(() =>
        {
            warrior = WarriorTests.Warrior(new Vector3(0, -100, 0), 2);
            WarriorTests.Knight(new Vector3(0, 60, 0));
            SavePoint("Blacksmith", Vector3.zero);
        });
        Host.Step();
        // Starting the game moves the warrior from where it was built, y -100, to the save point's
        // spawn at the origin.
        Object.FindObjectOfType<MainCameraBehavior>().ActivateGame(true, 0);
        Assert.Equal(Vector3.zero, warrior.transform.position);
        Host.Hold("w");
        // 15 steps of w walk it to y 15 toward the knight at 60, and it stays there while dying.
        Host.Step(15);
        Host.Release("w");
        WarriorTests.StepUntil(() => warrior.health == 0, 60);
        SpriteRenderer card = Object.FindObjectOfType<FadeMaterial>().GetComponent<SpriteRenderer>();
        Host.Step(30);
        // 30 steps after death the fade card is partly opaque and the bar is empty.
        Assert.InRange(card.color.a, 0.3f, 0.6f);
        Assert.Equal(15, warrior.transform.position.y);
        Assert.Equal(0, WarriorTests.Bar("Texture", 14));

        // Respawn restores health 2 at the spawn point with a full bar, and Knight is on top of
        // the death tracking.
        WarriorTests.StepUntil(() => warrior.health == 2, 60);
        Host.Step();
        Assert.Equal(Vector3.zero, warrior.transform.position);
        Assert.Equal(245, WarriorTests.Bar("Texture", 14));
        Assert.Equal("Knight", DataInfoHolder.Instance.DeathTracking.peek().getValue());
        // After the respawn the card fades back out.
        float solid = card.color.a;
        Host.Step(10);
        Assert.True(card.color.a < solid - 0.1f);
    }
}
