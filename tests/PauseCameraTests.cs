/*
 * Checks the pause menu and the camera in the ninja scene built by NinjaTests. Click picks the nth
 * Button in the recorded GUI calls and clicks its centre; the tests treat button 0 as Continue and
 * 2 as Quit. MenuShown looks for the pause background texture. The pause test checks that a held
 * key and an alerted knight make no progress and that animators are off while paused, and that all
 * of this resumes after Continue. The camera test walks the ninja past sensors and a border and
 * reads the camera position.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class PauseCameraTests : GameTest
{
    static void Click(int button)
    {
        Rect r = Host.GuiCalls.Where(c => c.kind == "Button").ElementAt(button).rect;
        // Clicks the rectangle's centre, e.g. a button at x 100 with width 200 is clicked at x
        // 200.
        Host.Click(r.x + r.width / 2, r.y + r.height / 2);
        Host.Step();
    }

    static bool MenuShown() { return Host.GuiCalls.Any(c => c.kind == "Texture" && c.text == "pause_bg"); }

    [Fact]
    public void EscapePausesPlayerAndEnemiesContinueResumesAndQuitReturnsToTheTitle()
    {
        BasicKnight knight = null;
        Host.RegisterScene(0, () => Make("Title", Vector3.zero));
        var ninja = NinjaTests.Scene(() =>
        {
            knight = NinjaTests.Knight(new Vector3(0, 200, 0));
            var alertBox = Make("AlertBox", Vector3.zero);
            Box(alertBox, 100, 100);
            // The alert box at the origin covers the ninja and lists the knight, which then moves
            // down from y 200, as the assert after three steps checks.
            alertBox.AddComponent<EnemyAlertBox>().parentEntityList = new BaseEnemy[] { knight };
        });
        Animator ninjaAnimator = ninja.GetComponentInChildren<Animator>(), knightAnimator = knight.GetComponentInChildren<Animator>();
        Host.Step(3);
        Assert.True(knight.transform.position.y < 200);

        NinjaTests.Press("escape");
        Assert.True(MenuShown());
        Vector3 knightAt = knight.transform.position;
        // d is held through the pause and released only after Continue, so the ninja moving right
        // afterwards shows that input resumes.
        Host.Hold("d");
        Host.Step(5);
        Assert.Equal(knightAt, knight.transform.position);
        Assert.Equal(0, ninja.transform.position.x);
        Assert.False(ninjaAnimator.enabled || knightAnimator.enabled);

        Click(0);
        Host.Step(5);
        Host.Release("d");
        Assert.False(MenuShown());
        Assert.True(knight.transform.position.y < knightAt.y);
        Assert.True(ninja.transform.position.x > 0);
        Assert.True(ninjaAnimator.enabled && knightAnimator.enabled);

        // The next Escape pauses again, and Quit leaves for the title scene.
        NinjaTests.Press("escape");
        Assert.True(MenuShown());
        Click(2);
        Assert.Equal(0, Application.loadedLevel);
        Assert.True(ninja == null);
        Assert.NotNull(GameObject.Find("Title"));
    }

    [Fact]
    public void CameraFollowsOnUnlockedAxesBorderLocksAndSensorUnlocks()
    {
        var ninja = NinjaTests.Scene(() =>
        {
            var cam = GameObject.Find("Main Camera").transform;
            Box(Make("PlayerCamera", Vector3.zero, GameObject.Find("Ninja").transform, "PlayerCamera"), 10, 10);
            foreach (var side in new[] { "North", "South" })
            {
                var sensor = Make(side + "Sensor", new Vector3(0, side == "North" ? 60 : -60, 0), cam);
                Box(sensor, 200, 10);
                sensor.AddComponent<CameraSensor>().sensorLabel = side;
            }
            Box(Make("CameraSensorNW", new Vector3(-100, 80, 0), cam, "Camera"), 10, 10);
            var border = Make("Border", new Vector3(0, 200, 0));
            Box(border, 1000, 10);
            border.AddComponent<LockCameraDetection>().AxisLabel = "Y";
        });
        var camera = Object.FindObjectOfType<MainCameraBehavior>().transform;
        camera.GetComponent<MainCameraBehavior>().gameActive = true;
        // At 5 per step, 10 held steps move the ninja 50; the release step adds nothing.
        ninja.acceleration = 5;
        Host.Step();

        // X starts unlocked and Y locked.
        NinjaTests.Press("d", 10);
        Assert.Equal(new Vector3(50, 0, -10), camera.position);
        // Y starts locked, so the camera stays at 0 while the ninja climbs to 50.
        NinjaTests.Press("w", 10);
        Assert.Equal(0, camera.position.y);

        // The north sensor unlocks Y, until the camera's corner meets the border.
        NinjaTests.Press("w", 10);
        // The ninja reaches 100, inside the north sensor 60 above the camera, and the camera now
        // follows on Y.
        Assert.Equal(100, camera.position.y);
        NinjaTests.Press("w", 30);
        Assert.Equal(250, ninja.transform.position.y);
        // The ninja goes on to 250 but the camera stops at 115, where the corner sensor 80 above
        // it sits at 195, the lower edge of the 10-high border centred at 200.
        Assert.Equal(115, camera.position.y);

        // Back down, the south sensor unlocks it again.
        NinjaTests.Press("s", 40);
        // 40 steps down take the ninja to 50, and the camera follows it back to 50.
        Assert.Equal(new Vector3(50, 50, -10), camera.position);
    }
}
