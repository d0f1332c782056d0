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
        queue.add("arrow");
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
        data.updateWeaponPreference("sword", 10);
        data.updateWeaponPreference("arrow", 3);
        data.classifyPlayer();
        Assert.Equal("sword", data.GamePlanInference.peek().getValue());

        data.updateWeaponPreference("arrow", 9);
        data.classifyPlayer();
        Assert.Equal("balanced", data.GamePlanInference.peek().getValue());
    }
}
