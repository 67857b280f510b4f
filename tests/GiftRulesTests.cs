using Xunit;
using GameGUI = Reactor.GUI;

namespace ReactorTests
{
    // The gift pays 150 to 300 money to a small earner, else 20 to 100 seconds of the best money gain.
    public class GiftRulesTests : GameTest
    {
        [Theory]
        [InlineData(0, 150, 300)]
        [InlineData(50, 1000, 5000)]
        public void Gift_PrizeFollowsBestMoneyGain(double bestGain, double least, double most)
        {
            Start();
            Do("wait 1", "click TutorialOK", "wait 125");
            GiftSystem.Instance.maxGain = bestGain;
            ClickIcon("Gift");
            Do("click Gift", "wait 1");
            Assert.InRange(Stats.money, least, most);
            Assert.EndsWith(GameGUI.Instance.IntegerSystem(Stats.money, true), Text("Prize"));
        }
    }
}
