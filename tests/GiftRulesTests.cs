using Xunit;
using GameGUI = Reactor.GUI;

namespace ReactorTests
{
    // The gift pays 150 to 300 money to a small earner, else 20 to 100 seconds of the best money gain.
    public class GiftRulesTests : GameTest
    {
        [Fact]
        public void Gift_PrizeFollowsBestMoneyGain()
        {
            Start();
            Do("wait 1", "click TutorialOK", "wait 125");
            // With a best gain of 50, a prize of 20 to 100 seconds of it pays 1000 to 5000.
            GiftSystem.Instance.maxGain = 50;
            ClickIcon("Gift");
            Do("click Gift", "wait 1");
            Assert.InRange(Stats.money, 1000, 5000);
            Assert.EndsWith(GameGUI.Instance.IntegerSystem(Stats.money, true), Text("Prize"));
        }
    }
}
