using UnityEngine;
using Xunit;

namespace ReactorTests
{
    // The language at start: the saved choice, else the device's when shipped, else English.
    public class LanguageRulesTests : GameTest
    {
        /// <summary>
        /// A German device with nothing saved falls back to English, and a saved "ar" wins over an
        /// English device.
        /// </summary>
        [Theory]
        [InlineData(SystemLanguage.German, null, "en")]
        [InlineData(SystemLanguage.English, "ar", "ar")]
        public void Language_SavedChoiceElseShippedDeviceLanguageElseEnglish(SystemLanguage device, string saved, string language)
        {
            if (saved != null)
                Saved(("default_language", saved));
            Start(device);
            Assert.Equal(language, StatsManager.languageCode);
            // The chosen language is written back even when it came from the fallback.
            Assert.Equal(language, PlayerPrefs.GetString("default_language"));
        }
    }
}
