/*
 * Researches techs 1 to 7 with cheat money, then builds heat plants, with or without a generator,
 * and waits for explosions. Warnings are counted from the destroy panel animator's Show triggers.
 */
using System.Linq;
using Xunit;
using GameGUI = Reactor.GUI;

namespace ReactorTests
{
    // Heat plants and generators: what explodes and when the player is warned.
    public class HeatRulesTests : GameTest
    {
        /// <summary>
        /// AddMoney is the cheat that pays for the seven techs and for every build that follows.
        /// </summary>
        void Researched()
        {
            Start();
            Do("wait 1", "click TutorialOK", "click AddMoney");
            Research(Enumerable.Range(1, 7).ToArray());
        }

        int Warnings()
        {
            // Each warning shown adds one Show trigger to the destroy panel's animator, so the
            // count of Show triggers is the count of warnings.
            return GameGUI.Instance.destroyPanelAnim.triggers.Count(t => t == "Show");
        }

        [Fact]
        public void Generator_OverItsHeatCapacityExplodesAndLeavesItsPlantsToExplode()
        {
            Researched();
            Build(13, (1, 1));
            Build(21, (0, 1), (2, 1));
            Do("wait 5");
            Assert.Equal("Generator1 1,1, SolarPanel 0,1, SolarPanel 2,1", Buildings());
            // Between 5 and 15 seconds the generator passes its heat capacity. The generator and
            // both panels go, with three explosion sounds but only one warning.
            string printed = Do("wait 10");
            Assert.Equal("", Buildings());
            Assert.Equal(3, Count(printed, "Sound: explosionClip"));
            Assert.Equal(1, Warnings());
        }

        [Theory]
        [InlineData(21, 1)]
        [InlineData(10, 0)]
        public void HeatPlant_WithoutGeneratorExplodesAndOnlySolarWarnsOnce(int plant, int warnings)
        {
            Researched();
            Build(plant, (0, 0));
            Build(plant, (2, 2));
            Do("wait 2");
            Assert.Equal("", Buildings());
            Assert.Equal(warnings, Warnings());
            Assert.Equal(warnings == 1, Seen("open").Contains("DestroyWarningPanel"));
        }
    }
}
