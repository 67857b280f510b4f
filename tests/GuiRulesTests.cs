/*
 * Checks the text IntegerSystem gives for numbers from below a thousand up past AZ, with and
 * without rounding. A game is started first because the method is reached through GUI.Instance.
 */
using Xunit;
using GameGUI = Reactor.GUI;

namespace ReactorTests
{
    // How the game writes numbers: a unit a thousandfold, two decimals when rounded, none otherwise.
    public class GuiRulesTests : GameTest
    {
        /// <summary>
        /// Units step by a thousand, and the part before the unit keeps two decimals when rounding.
        /// 999.994 becomes 999.99, not 1.00k, and 1e37 is 10 × 1e36, written 10.00AH. Without
        /// rounding, 1234 becomes 1k.
        /// </summary>
        [Theory]
        [InlineData(999.994, true, "999.99")]
        [InlineData(1000, true, "1.00k")]
        [InlineData(1234567, true, "1.23M")]
        [InlineData(2.5e9, true, "2.50B")]
        [InlineData(7e12, true, "7.00T")]
        [InlineData(1e15, true, "1.00AA")]
        [InlineData(1e18, true, "1.00AB")]
        [InlineData(3e21, true, "3.00AC")]
        [InlineData(4.5e24, true, "4.50AD")]
        [InlineData(1e27, true, "1.00AE")]
        [InlineData(1e30, true, "1.00AF")]
        [InlineData(1e33, true, "1.00AG")]
        [InlineData(1e37, true, "10.00AH")]
        [InlineData(1e39, true, "1.00AI")]
        [InlineData(1e60, true, "1.00AP")]
        [InlineData(1e89, true, "100.00AZ")]
        [InlineData(2e90, true, "2.00A?")]
        [InlineData(4, false, "4")]
        [InlineData(1234, false, "1k")]
        public void IntegerSystem_WritesUnitsAndRounding(double number, bool round, string text)
        {
            Start();
            Assert.Equal(text, GameGUI.Instance.IntegerSystem(number, round));
        }
    }
}
