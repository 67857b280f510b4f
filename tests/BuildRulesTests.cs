/*
 * Builds one turbine at (0, 0), then tries a frame on each test cell and expects no frame sound,
 * an empty framesDict and no confirm panel. The cells are the new turbine's own cell, (12, 12) off
 * the map, the tree at (4, 2) that Job18 clears, and (7, 1) on the island that Job19 unlocks.
 */
using Xunit;

namespace ReactorTests
{
    // Build frames go only on free cells of the unlocked map.
    public class BuildRulesTests : GameTest
    {
        [Theory]
        [InlineData(0, 0)]
        [InlineData(12, 12)]
        [InlineData(4, 2)]
        [InlineData(7, 1)]
        public void Frame_NotOnBuildingOutsideMapObstacleOrLockedIsland(int x, int y)
        {
            Start();
            Do("wait 1", "click TutorialOK");
            Stats.money = 10;
            Build(0, (0, 0));
            // Tap turns a cell into the screen point (32x − 16, 32y − 16), so cell (12, 12) is
            // sent as "tap 368 368".
            string printed = Do("click BuildMode", "click ChooseBuilding0", Tap(x, y));
            Assert.DoesNotContain("Sound: placeFrameClip", printed);
            Assert.Empty(BuildingSystem.Instance.framesDict);
            Assert.DoesNotContain("ConfirmBuildPanel", Seen("open"));
        }
    }
}
