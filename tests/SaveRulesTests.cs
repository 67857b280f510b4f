/*
 * Checks two save rules: a stored tech list shorter than 42 entries is padded with zeros when the
 * game starts, and SaveData.FromBytes throws when a BinaryFormatter stream names a type from
 * outside the game.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using Xunit;

namespace ReactorTests
{
    // Saved data: old tech lists grow to today's, and cloud save data takes only the game's own types.
    public class SaveRulesTests : GameTest
    {
        [Serializable]
        public class Foreign
        {
            public int value = 1;
        }

        // writes any object under the name of System.IO.FileInfo
        class AsFileInfo : SerializationBinder
        {
            public override Type BindToType(string assemblyName, string typeName)
            {
                return null;
            }

            public override void BindToName(Type serializedType, out string assemblyName, out string typeName)
            {
                // The stream records FileInfo's assembly and name while its body holds Foreign's
                // field.
                assemblyName = typeof(FileInfo).Assembly.FullName;
                typeName = typeof(FileInfo).FullName;
            }
        }

        [Theory]
        [InlineData(27)]
        [InlineData(32)]
        public void OldSave_TechListGrowsTo42KeepingResearchedTechs(int length)
        {
            var techs = new int[length];
            // This marks the first, second and last old entries as researched, so any padded zeros
            // come after them.
            techs[0] = techs[1] = techs[length - 1] = 1;
            Saved();
            PrefsSerializer.Serializer.SavetoPlayerPrefs(GameData.NEW_SAVE_KEY, new NewPlayerData { unlockedTechs = techs });
            PlayerPrefs.Save();
            Start();
            Do("wait 1");
            // For length 32, ten zeros are appended, giving 42 entries.
            Assert.Equal(techs.Concat(new int[42 - length]), GameData.data.unlockedTechs);
            Assert.Equal(techs.Concat(new int[42 - length]), ResearchGUI.Instance.unlockedTech);
            // The last old tech is already unlocked, so clicking it is refused.
            Assert.Contains("cannot be clicked", Do("click ResearchPanel", "click UnlockTech" + (length - 1)));
        }

        [Theory]
        [InlineData("file")]
        [InlineData("test")]
        public void SaveData_FromBytesRefusesTypesFromElsewhere(string kind)
        {
            var stream = new MemoryStream();
            // "file" writes Foreign under FileInfo's name, while "test" records Foreign's own
            // name.
            new BinaryFormatter { Binder = kind == "file" ? new AsFileInfo() : null }.Serialize(stream, new Foreign());
            var refused = Assert.Throws<SerializationException>(() => SaveData.FromBytes(stream.ToArray()));
            // The expected type is whichever name the stream recorded.
            Assert.StartsWith("Unexpected type in save data: " + (kind == "file" ? typeof(FileInfo) : typeof(Foreign)).FullName, refused.Message);
        }
    }
}
