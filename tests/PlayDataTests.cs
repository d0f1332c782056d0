using System.Collections.Generic;
using System.Linq;
using Assets.YomiAssets.Scripts.Data;
using UnityEngine;
using Xunit;

public class PlayDataTests : GameTest
{
    [Fact]
    public void QueueKeepsHighestCountOnTopAndCountsRepeatsOnce()
    {
        var queue = new AdaptablePriorityQueue<string>();
        queue.add("sword");
        queue.add("arrow");
        // A repeated value raises its bucket's count instead of adding a bucket, so three distinct
        // values give size 3 and arrow ends with count 2.
        queue.add("arrow");
        // An explicit count of 5 puts shield above arrow.
        queue.add("shield", 5);

        Assert.Equal(3, queue.getSize());
        Assert.Equal("shield", queue.remove().getValue());
        Bucket<string> next = queue.remove();
        Assert.Equal("arrow", next.getValue());
        Assert.Equal(2, next.getData());
    }

    [Fact]
    public void ClassifyPlayerNamesTheLeadingWeaponOrBalanced()
    {
        DataInfoHolder data = DataInfoHolder.Instance;
        // No weapon used yet: nothing to classify.
        data.classifyPlayer();
        Assert.True(data.GamePlanInference.isEmpty());

        data.updateWeaponPreference("arrow", 3);
        data.classifyPlayer();
        Assert.Equal("arrow", data.GamePlanInference.peek().getValue());

        data.updateWeaponPreference("sword", 10);
        data.classifyPlayer();
        Assert.Equal("sword", data.GamePlanInference.peek().getValue());

        // After this update sword no longer leads on its own, and the top inference becomes
        // balanced.
        data.updateWeaponPreference("arrow", 9);
        data.classifyPlayer();
        Assert.Equal("balanced", data.GamePlanInference.peek().getValue());
    }

    static GUIText Text(string name)
    {
        return Make(name, Vector3.zero).AddComponent<GUIText>();
    }

    [Fact]
    public void DebugDataShowsTheTopsAndLightsYomiAsTheTotalPasses50_100_150_200()
    {
        DataInfoHolder data = DataInfoHolder.Instance;
        DebugData debug = null;
        Host.Build(() =>
        {
            debug = Make("DebugData", Vector3.zero).AddComponent<DebugData>();
            debug.WeaponPref = Text("WeaponPref"); debug.WeaponVal = Text("WeaponVal");
            debug.GamePlanPref = Text("GamePlanPref"); debug.GamePlanVal = Text("GamePlanVal");
            debug.DeathTrackingPref = Text("DeathPref"); debug.DeathTrackingVal = Text("DeathVal");
            debug.SkilledDefensePref = Text("DefensePref"); debug.SkilledDefenseVal = Text("DefenseVal");
            debug.AccuracyPref = Text("AccuracyPref"); debug.AccuracyVal = Text("AccuracyVal");
            debug.DamageRPref = Text("DamagePref"); debug.DamageRVal = Text("DamageVal");
            debug.Y = Text("Y"); debug.O = Text("O"); debug.M = Text("M"); debug.I = Text("I");
            // The four letters start inactive, so a letter shows only once DebugData activates it.
            foreach (GUIText letter in new[] { debug.Y, debug.O, debug.M, debug.I }) letter.gameObject.SetActive(false);
        });
        // Only the letter objects have one-character names, so this joins the shown letters in
        // order, e.g. "YO".
        System.Func<string> lit = () => string.Concat(Host.ShownTexts().Select(t => t.name).Where(n => n.Length == 1));

        data.updateWeaponPreference("sword", 10);
        data.updateWeaponPreference("arrow", 4);
        data.updateGamePlanInference("mash", 9);
        data.updateDeathTracking(new List<string> { "Knight" });
        data.updateSkilledDefense("parry", 5);
        data.DefensiveAccuracy.add("hit", 4);
        data.updateDamageRatio("Knight", 20);
        Host.Step();
        // Each Pref text holds the top value of its queue and each Val text that value's count;
        // the single Knight death reads 1.
        Assert.Equal(new[] { "sword", "10", "mash", "9", "Knight", "1", "parry", "5", "hit", "4", "Knight", "20" },
            new[] { debug.WeaponPref, debug.WeaponVal, debug.GamePlanPref, debug.GamePlanVal, debug.DeathTrackingPref, debug.DeathTrackingVal,
                debug.SkilledDefensePref, debug.SkilledDefenseVal, debug.AccuracyPref, debug.AccuracyVal, debug.DamageRPref, debug.DamageRVal }
                .Select(t => t.text));
        Assert.Equal("", lit());

        // Each further update lights one more letter, in the order Y, O, M, I.
        data.updateWeaponPreference("sword");
        Host.Step();
        Assert.Equal("Y", lit());
        data.updateDamageRatio("Knight", 50);
        Host.Step();
        Assert.Equal("YO", lit());
        data.updateDamageRatio("Knight", 51);
        Host.Step();
        Assert.Equal("YOM", lit());
        data.updateDamageRatio("Knight", 50);
        Host.Step();
        Assert.Equal("YOMI", lit());
    }
}
