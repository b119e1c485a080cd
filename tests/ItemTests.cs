using UnityEngine;
using Xunit;

public class ItemTests : LevelTests
{
    [Fact]
    public void StepOnItemPutsItIntoTheInventoryAndHidesIt()
    {
        Items(Item("Key", usable: true, collectable: true));
        PlayerControl player = Player(Vector3.zero);
        WorldItem key = Lying("Key", new Vector3(10, 0, 0));
        Host.RunFrames();
        Assert.Equal(0u, Count(player, "Key"));

        Walk(player, new Vector3(10, 0, 0));

        Assert.Equal(1u, Count(player, "Key"));
        Assert.False(key.gameObject.activeSelf);
    }
}
