// Stand-in for Google Play Games services (GooglePlayGames), the sign-in, saved-games, achievements
// and leaderboard service. Plain stand-in of a sign-in service: signing in always succeeds; saved
// games are files in a cloud folder (PlayGamesPlatform.CloudFolder, a setting) so that two data
// folders, two devices, can share one cloud; achievements and scores are recorded and printed.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesPlatform
    {
        static PlayGamesPlatform instance;

        public static PlayGamesPlatform Instance
        {
            get { return instance ?? (instance = new PlayGamesPlatform()); }
        }

        // the folder the saved games live in
        public static string CloudFolder = Path.Combine(Path.GetTempPath(), "reactor-cloud");

        readonly PlayGamesLocalUser user = new PlayGamesLocalUser();
        public readonly HashSet<string> unlockedAchievements = new HashSet<string>();
        public readonly Dictionary<string, long> bestScores = new Dictionary<string, long>();

        public ILocalUser localUser
        {
            get { return user; }
        }

        public ISavedGameClient SavedGame
        {
            get { return user.authenticated ? new CloudFolderSavedGameClient() : null; }
        }

        public void Authenticate(Action<bool> callback)
        {
            user.authenticated = true;
            Debug.Log("Play Games: signed in as " + user.userName);
            callback(true);
        }

        /// <summary>
        /// Only progress of 100 or more is recorded, and the callback always gets true; lower
        /// values, which the real platform uses to reveal achievements and count incremental steps,
        /// are dropped here.
        /// </summary>
        public void ReportProgress(string achievementId, double progress, Action<bool> callback)
        {
            if (progress >= 100 && unlockedAchievements.Add(achievementId))
                Debug.Log("Play Games: achievement unlocked " + achievementId);
            callback(true);
        }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            long best;
            if (!bestScores.TryGetValue(board, out best) || score > best)
            {
                bestScores[board] = score;
                Debug.Log("Play Games: new best score on " + board + ": " + score);
            }
            callback(true);
        }
    }

    class PlayGamesLocalUser : ILocalUser
    {
        public string userName
        {
            // The name is fixed in this stub; the real local user carries the name of the
            // signed-in account.
            get { return "Player"; }
        }

        public bool authenticated { get; set; }
    }

    // saved games kept as <name>.save (the data) and <name>.meta (seconds played, description)
    class CloudFolderSavedGameClient : ISavedGameClient
    {
        class Metadata : ISavedGameMetadata
        {
            public string Filename { get; set; }
            public TimeSpan TotalTimePlayed { get; set; }
            public string Description { get; set; }
        }

        static string PathOf(string filename, string extension)
        {
            Directory.CreateDirectory(PlayGamesPlatform.CloudFolder);
            return Path.Combine(PlayGamesPlatform.CloudFolder, filename + extension);
        }

        static Metadata Open(string filename)
        {
            string meta = PathOf(filename, ".meta");
            if (!File.Exists(meta))
            {
                File.WriteAllLines(meta, new[] { "0", "" });
                File.WriteAllBytes(PathOf(filename, ".save"), new byte[0]);
            }
            string[] lines = File.ReadAllLines(meta);
            return new Metadata
            {
                Filename = filename,
                TotalTimePlayed = TimeSpan.FromSeconds(double.Parse(lines[0], CultureInfo.InvariantCulture)),
                Description = lines.Length > 1 ? lines[1] : ""
            };
        }

        /// <summary>
        /// The source and resolutionStrategy arguments are ignored and the status is always
        /// Success; the real client reads according to the source and settles conflicting versions
        /// by the strategy.
        /// </summary>
        public void OpenWithAutomaticConflictResolution(string filename, DataSource source, ConflictResolutionStrategy resolutionStrategy, Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
        {
            callback(SavedGameRequestStatus.Success, Open(filename));
        }

        public void ReadBinaryData(ISavedGameMetadata metadata, Action<SavedGameRequestStatus, byte[]> completedCallback)
        {
            completedCallback(SavedGameRequestStatus.Success, File.ReadAllBytes(PathOf(((Metadata)metadata).Filename, ".save")));
        }

        public void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate updateForMetadata, byte[] updatedBinaryData, Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
        {
            var game = (Metadata)metadata;
            if (updateForMetadata.UpdatedPlayedTime.HasValue)
                game.TotalTimePlayed = updateForMetadata.UpdatedPlayedTime.Value;
            if (updateForMetadata.UpdatedDescription != null)
                game.Description = updateForMetadata.UpdatedDescription;
            File.WriteAllBytes(PathOf(game.Filename, ".save"), updatedBinaryData);
            File.WriteAllLines(PathOf(game.Filename, ".meta"), new[] { game.TotalTimePlayed.TotalSeconds.ToString(CultureInfo.InvariantCulture), game.Description });
            Debug.Log("Play Games: saved game " + game.Filename + " written (" + updatedBinaryData.Length + " bytes, " + game.TotalTimePlayed.TotalSeconds + " s played)");
            callback(SavedGameRequestStatus.Success, game);
        }

        // the picker lists the saves in the cloud folder; the stand-in picks the first one, or
        // creates a new save when there is none
        public void ShowSelectSavedGameUI(string uiTitle, uint maxDisplayedSavedGames, bool showCreateSaveUI, bool showDeleteSaveUI, Action<SelectUIStatus, ISavedGameMetadata> callback)
        {
            Directory.CreateDirectory(PlayGamesPlatform.CloudFolder);
            string[] saves = Directory.GetFiles(PlayGamesPlatform.CloudFolder, "*.meta");
            Debug.Log("Play Games: " + uiTitle + ": " + saves.Length + " saved game(s)");
            // The maximum count and both flags are ignored, and no status other than
            // SavedGameSelected is given. The first save is whatever Directory.GetFiles lists
            // first. A save named MySaveGame is created even when showCreateSaveUI is false.
            callback(SelectUIStatus.SavedGameSelected, Open(saves.Length > 0 ? Path.GetFileNameWithoutExtension(saves[0]) : "MySaveGame"));
        }
    }
}

namespace GooglePlayGames.BasicApi
{
    public enum DataSource { ReadCacheOrNetwork, ReadNetworkOnly }
}

namespace GooglePlayGames.BasicApi.SavedGame
{
    public enum ConflictResolutionStrategy { UseLongestPlaytime, UseOriginal, UseUnmerged }

    public enum SavedGameRequestStatus { Success, TimeoutError, InternalError, AuthenticationError, BadInputError }

    public enum SelectUIStatus { SavedGameSelected, UserClosedUI, InternalError, TimeoutError, AuthenticationError, BadInputError }

    public interface ISavedGameMetadata
    {
        TimeSpan TotalTimePlayed { get; }
    }

    public interface ISavedGameClient
    {
        void OpenWithAutomaticConflictResolution(string filename, DataSource source, ConflictResolutionStrategy resolutionStrategy, Action<SavedGameRequestStatus, ISavedGameMetadata> callback);
        void ReadBinaryData(ISavedGameMetadata metadata, Action<SavedGameRequestStatus, byte[]> completedCallback);
        void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate updateForMetadata, byte[] updatedBinaryData, Action<SavedGameRequestStatus, ISavedGameMetadata> callback);
        void ShowSelectSavedGameUI(string uiTitle, uint maxDisplayedSavedGames, bool showCreateSaveUI, bool showDeleteSaveUI, Action<SelectUIStatus, ISavedGameMetadata> callback);
    }

    public struct SavedGameMetadataUpdate
    {
        public TimeSpan? UpdatedPlayedTime { get; private set; }
        public string UpdatedDescription { get; private set; }

        public class Builder
        {
            TimeSpan? playedTime;
            string description;

            public Builder WithUpdatedPlayedTime(TimeSpan newPlayedTime)
            {
                playedTime = newPlayedTime;
                return this;
            }

            public Builder WithUpdatedDescription(string newDescription)
            {
                description = newDescription;
                return this;
            }

            public SavedGameMetadataUpdate Build()
            {
                return new SavedGameMetadataUpdate { UpdatedPlayedTime = playedTime, UpdatedDescription = description };
            }
        }
    }
}
