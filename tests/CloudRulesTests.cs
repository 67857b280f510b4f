/*
 * Writes a cloud backup by hand and then signs in to see which way the game goes. The backup is a
 * meta file whose first line is the seconds played and a save holding 4242 money. The first test
 * checks that the game refuses to save to the cloud before it has read it.
 */
using System.IO;
using Xunit;

namespace ReactorTests
{
    // Cloud backup guards: play time decides between saving to the cloud and offering its backup.
    public class CloudRulesTests : GameTest
    {
        [Fact]
        public void CloudSave_NotBeforeTheCloudWasRead()
        {
            Start();
            // Thirty-one seconds pass the 30-second autosave, but nothing signed in, so no cloud
            // folder is created.
            string printed = Do("wait 31");
            Assert.Contains("You have to load cloud save before saving.", printed);
            Assert.False(Directory.Exists(Cloud));
        }

        [Theory]
        [InlineData(8, false)]
        [InlineData(100, true)]
        public void CloudBackup_OfferedOnlyWithOver5sMorePlayTimeAndThenNotOverwritten(int cloudSeconds, bool offered)
        {
            Directory.CreateDirectory(Cloud);
            File.WriteAllLines(Path.Combine(Cloud, "MySaveGame.meta"), new[] { cloudSeconds.ToString(), "" });
            File.WriteAllBytes(Path.Combine(Cloud, "MySaveGame.save"), SaveData.ToBytes(new SaveData { money = 4242 }));
            Start();
            // Signing in reads the cloud. A backup with 8 seconds of play does not lead this
            // session by enough, and one with 100 seconds does.
            Do("wait 1", "click TutorialOK", "click MorePanel", "click SignIn", "click CloseMorePanel", "wait 2");
            Assert.Equal(offered, Seen("open").Contains("CloudSavePanel"));
            // 4242 written with rounding is 4.24k, so the panel's text names the backup's money.
            Assert.Equal(offered, Text("containingText") != null && Text("containingText").Contains("4.24k"));
            // After the offer, the 30-second save is skipped so it does not overwrite the longer
            // cloud game. Without an offer the save is written.
            string printed = Do("wait 30");
            Assert.Equal(offered, printed.Contains("Not saving, because there is a save with longer time played in cloud"));
            Assert.Equal(!offered, printed.Contains("Play Games: saved game MySaveGame written"));
        }
    }
}
