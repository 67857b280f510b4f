/*
 * Writes player prefs as an earlier session would leave them, then starts with a given time away
 * and checks the money, research and power that loading paid. The new_income pref sets the offline
 * rate, and a restart long after a reboot must take its time from the saved date. A short pause
 * during play must pay nothing.
 */
using System;
using Xunit;

namespace ReactorTests
{
    // Offline income: what StatsManager.LoadData pays for the time the phone was away.
    public class IncomeRulesTests : GameTest
    {
        // a session that earned 10 money and 2 research points a second and had 5 money, 200 capacity
        void EarnedBefore(bool newIncome, double powerGain, string lastUptime = "1000", long date = 0)
        {
            Saved(("DateString", date == 0 ? DateTime.Now.ToBinary().ToString() : date.ToString()), ("LastSavedUptime", lastUptime), ("Money", "5"),
                ("MoneyGain", "10"), ("ResearchGain", "2"), ("PowerGain", powerGain.ToString("R")), ("PwrCapacitance", "200"));
            if (newIncome)
                Saved(("new_income", 0.19f));
        }

        /// <summary>
        /// With new_income the rate is 0.19 of the saved gains, without it 0.25. So 5 + 10 × 3600 ×
        /// 0.19 = 6845 money, 2 × 3600 × 0.19 = 1368 research and 0.01 × 3600 × 0.19 = 6.84 power,
        /// and 5 + 10 × 3600 × 0.25 = 9005. At 200000 s, money and research use the 86400-second
        /// cap (5 + 10 × 86400 × 0.19 = 164165), and power stops at the 200 capacity.
        /// </summary>
        [Theory]
        [InlineData(3600, true, 0.01, 6845, 1368, 6.84)]
        [InlineData(200000, true, 0.01, 164165, 32832, 200)]
        [InlineData(3600, false, 0.01, 9005, 1800, 9)]
        public void OfflineIncome_PaysGainForTimeAwayCappedAt24HoursAndPowerAtCapacity(double away, bool newIncome, double powerGain, double money, double research, double power)
        {
            EarnedBefore(newIncome, powerGain);
            Start(awaySeconds: away);
            // secondsDifference keeps the full time away even when the pay is capped.
            Assert.Equal((float)away, Stats.secondsDifference);
            Assert.Equal(money, Stats.money, 6);
            Assert.Equal(research, Stats.researchPoints, 6);
            Assert.Equal(power, Stats.power, 6);
            Assert.Contains("ChronoPanel", Seen("open"));
            // Two seconds of play must leave the power that loading set.
            Do("wait 2");
            Assert.Equal(power, Stats.power, 6);
        }

        [Fact]
        public void OfflineIncome_AfterRebootTimeAwayComesFromTheSavedDate()
        {
            // A LastSavedUptime of 999999 with a date one hour back makes the game take the time
            // away from that date, about 3600 s, and pay about 6845.
            EarnedBefore(true, 0, "999999", DateTime.Now.AddHours(-1).ToBinary());
            Start();
            Assert.InRange(Stats.secondsDifference, 3600, 3610);
            Assert.InRange(Stats.money, 6845, 6865);
        }

        [Fact]
        public void OfflineIncome_NotAfterShortPause()
        {
            Start();
            // A 30-second pause after a minute of play shows no ChronoPanel, and money stays at
            // the starting 1.
            Do("wait 1", "click TutorialOK", "wait 61", "pause 30");
            Assert.DoesNotContain("ChronoPanel", Seen("open"));
            Assert.Equal(1, Stats.money);
        }
    }
}
