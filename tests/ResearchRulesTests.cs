/*
 * Checks that a tech unlock the player cannot afford plays the wrong sound and changes nothing.
 * Tech 1 fails with 99 money despite plenty of points, and tech 2 fails with 499 points despite
 * plenty of money. Afterwards the tech is still locked and its button is still listed.
 */
using Xunit;

namespace ReactorTests
{
    // Research: tech 1 is paid with money, every other tech with research points.
    public class ResearchRulesTests : GameTest
    {
        [Theory]
        [InlineData(1, 99, 1e6)]
        [InlineData(2, 1e6, 499)]
        public void UnlockTech_WithoutEnoughSoundsWrongAndChangesNothing(int tech, double money, double points)
        {
            Start();
            Do("wait 1", "click TutorialOK", "click ResearchPanel");
            Stats.money = money;
            Stats.researchPoints = points;
            Assert.Contains("Sound: wrongClip", Do("click UnlockTech" + tech));
            Assert.Equal(0, ResearchGUI.Instance.unlockedTech[tech]);
            Assert.Equal(money, Stats.money);
            Assert.Equal(points, Stats.researchPoints);
            Assert.Contains("UnlockTech" + tech + ",", Seen("buttons"));
        }
    }
}
