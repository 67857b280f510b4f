/*
 * Drives the game with scripted clicks, waits and taps, then checks live game state, saved game
 * data and the log that each action returns. Every test calls Begin before its own actions. Island
 * tests check the unlock in the map system and in saved data. The banner test checks that the
 * dragon offer becomes unclickable and that the bottom banner no longer appears.
 */
using Xunit;

namespace ReactorTests
{
    // Islands and the banner: bought for money or in the store (Billing.Store.MarkPaid stands for a paid purchase).
    public class PurchaseRulesTests : GameTest
    {
        /// <summary>
        /// Every test here goes through this one-second wait and the tutorial dismissal before its
        /// own clicks.
        /// </summary>
        void Begin()
        {
            Start();
            Do("wait 1", "click TutorialOK");
        }

        /// <summary>
        /// Boundary case: 999999 leaves island 0 locked with money untouched, while 1000000 unlocks
        /// it and leaves exactly 0, so the full price is spent.
        /// </summary>
        [Theory]
        [InlineData(999999, 0)]
        [InlineData(1000000, 1)]
        public void Island_UnlocksOnlyForItsWholePrice(double money, int unlocked)
        {
            Begin();
            Stats.money = money;
            Do("click UnlockArea0", "click UnlockAreaByMoney");
            Assert.Equal(unlocked, MapUnlockSystem.Instance.unlockedAreas[0]);
            Assert.Equal(unlocked == 1 ? 0 : money, Stats.money);
            Assert.Equal(unlocked, GameData.data.unlockedAreas[0]);
        }

        [Theory]
        [InlineData(0, "UnlockArea0", "UnlockAreaByIAP", "MapPurchase")]
        [InlineData(3, "UnlockArea3", "UnlockAreaByIAP", "MapPurchase3")]
        [InlineData(8, "UnlockSpecialArea", "UnlockSpecialAreaIAP", "SpecialMapPurchase")]
        public void Island_PaidPurchaseUnlocksAndIsRemembered(int area, string open, string buy, string product)
        {
            // The product is marked paid before the game starts, so the later buy click logs it as
            // paid.
            Billing.Store.MarkPaid(product);
            Begin();
            Do("click " + open);
            Assert.Contains("Store: purchase of " + product + " paid", Do("click " + buy));
            Assert.Equal(1, MapUnlockSystem.Instance.unlockedAreas[area]);
            Assert.Equal("-", Seen("open"));
            // After the purchase, the opening button no longer takes clicks.
            Assert.Contains("cannot be clicked", Do("click " + open));
            // The unlock is also in the "maps" array saved to PlayerPrefs, indexed by area; the
            // special island uses index 8.
            Assert.Equal(1, PrefsSerializer.Serializer.LoadfromPlayerPrefs<int[]>("maps")[area]);
        }

        [Fact]
        public void Banner_PaidRemovalHidesItAndDragonShowsBubbleInstead()
        {
            Billing.Store.MarkPaid("RemoveBanner");
            Begin();
            Do("click DragonOffer");
            Assert.Contains("Store: purchase of RemoveBanner paid", Do("click DragonIAP", "wait 1"));
            Assert.False(GameData.data.bannerShow);
            Assert.Contains("cannot be clicked", Do("click DragonOffer"));
            // The expected "ZZZ..." bubble clears within three seconds of the tap.
            Do("tap -112 208");
            Assert.Equal("ZZZ...", Text("DragonBubbleText"));
            Do("wait 3");
            Assert.Null(Text("DragonBubbleText"));
            Assert.DoesNotContain("Ads: bottom banner shown", Do("click HelpPanel", "click CloseHelpPanel"));
        }
    }
}
