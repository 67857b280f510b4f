/*
 * Backs game progress up to a Google Play Games saved game under one fixed name, and restores it.
 * Sign-in triggers LoadGame, which opens the cloud save and fetches its bytes only when the cloud
 * play time beats the local counter by more than five seconds. The fetched SaveData then goes to
 * CloudSavePanel. A coroutine calls SaveGame every 30 seconds, but SaveGame does nothing until an
 * open has succeeded, and also when the cloud holds more play time. Saving gathers state from the
 * game singletons into SaveData, serializes it and commits it onto the opened save. Restoring
 * pushes that state back and reloads scene 0.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using GooglePlayGames;
using UnityEngine.SocialPlatforms;
using GooglePlayGames.BasicApi.SavedGame;
using GooglePlayGames.BasicApi;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
using System.Linq;

/// <summary>
/// Snapshot of progress for the cloud. Field initializers run only when an instance is constructed;
/// BinaryFormatter fills fields without running them.
/// </summary>
[Serializable]
public class SaveData
{
    /// <summary>
    /// Reset to the current time by both PrepareSaveDataForWrite and ApplyLoadedData.
    /// </summary>
    public DateTime saveDate = DateTime.Now;

    public int prestige;
    public int[] purchasedMaps;
    /// <summary>
    /// Replaced by GameData's array whenever data is prepared for a write.
    /// </summary>
    public int[] unlockedAreas = new int[9];
    public double power;
    public double money;
    public double researchPoints;
    public double pwrCapacitance;
    public double currentMoneyGain, currentPowerGain, currentResearchGain;
    public List<StatsManager.PowerPlant> plants;
    public List<StatsManager.Generator> generators;
    public List<StatsManager.Office> offices;
    public StatsManager.ResearchCenter smallResearchCenter;
    public StatsManager.ResearchCenter bigResearchCenter;
    public StatsManager.ResearchCenter theBiggestResearchCenter;
    public StatsManager.Battery battery;
    //Gift System PanelsOpened
    public float moreProductionTimer;
    public float moneyCoef;
    public float teslaTimer;
    public float octopusBonus;
    public float bannerBonus;
    public bool autoReplacing;
    public bool soundMuted;
    public bool bannerShow = true;
    public float giftSystem_timer;
    public float octopus_octTimer;
    public int octopusLvl;
    public List<BuildingSerializable> buildings_serializable;
    public List<int> unlockedTech;
    public int offersInt;

    /// <summary>
    /// Serializes the whole object graph, so every referenced type, such as the StatsManager lists
    /// and BuildingSerializable, must be serializable or Serialize throws.
    /// </summary>
    public static byte[] ToBytes(SaveData data)
    {
        BinaryFormatter bf = new BinaryFormatter();
        using (var ms = new MemoryStream())
        {
            bf.Serialize(ms, data);
            return ms.ToArray();
        }
    }

    /// <summary>
    /// Copies the bytes into a stream and rewinds to position 0 so Deserialize reads from the
    /// start. Types are filtered through SaveDataBinder, and a rejected type throws
    /// SerializationException.
    /// </summary>
    public static SaveData FromBytes(byte[] data)
    {
        using (var memStream = new MemoryStream())
        {
            BinaryFormatter bf = new BinaryFormatter();
            bf.Binder = new SaveDataBinder();
            memStream.Write(data, 0, data.Length);
            memStream.Seek(0, SeekOrigin.Begin);
            return (SaveData)bf.Deserialize(memStream);
        }
    }

    /// <summary>
    /// Accepts a type name only if it resolves in this build and passes IsAllowed. Unresolvable
    /// names throw too, so a save that names a type this build lacks cannot load.
    /// </summary>
    sealed class SaveDataBinder : SerializationBinder
    {
        public override Type BindToType(string assemblyName, string typeName)
        {
            Type type = Type.GetType(typeName + ", " + assemblyName);
            if (type == null || !IsAllowed(type))
                throw new SerializationException("Unexpected type in save data: " + typeName);
            return type;
        }

        /// <summary>
        /// Arrays are judged by their innermost element type, for example int[][] by int. Delegates
        /// are refused. Types from the game's own assembly pass, and core-library types pass only
        /// from System and System.Collections.Generic, excluding DelegateSerializationHolder. So
        /// List&lt;int&gt; and DateTime pass, while System.IO types fail.
        /// </summary>
        static bool IsAllowed(Type type)
        {
            while (type.IsArray)
                type = type.GetElementType();
            if (typeof(Delegate).IsAssignableFrom(type))
                return false;
            if (type.Assembly == typeof(SaveData).Assembly)
                return true;
            return type.Assembly == typeof(object).Assembly
                && (type.Namespace == "System" || type.Namespace == "System.Collections.Generic")
                && type.Name != "DelegateSerializationHolder";
        }
    }
}

public class CloudSaver : MonoBehaviour
{
    /// <summary>
    /// Set by the first Awake; that object survives scene loads.
    /// </summary>
    public static CloudSaver Instance;

    /// <summary>
    /// PlayerPrefs key under which the local play-time seconds persist.
    /// </summary>
    private String timePlayed_key = "time_played";
    int timePlayed;

    /// <summary>
    /// MinValue means no save has been issued this session; CloudSaveButton shows a dash for it.
    /// </summary>
    public DateTime lastSaveDate = DateTime.MinValue;

    [HideInInspector]
    public SaveData data = new SaveData();
    /// <summary>
    /// Set only in AuthenticatedCallback and never cleared here. Every read and write path checks
    /// it first.
    /// </summary>
    public bool userSignedIn; //znaci, da je userot logiran na playGames
    /// <summary>
    /// Metadata from the last successful open. It is null until LoadGame's open succeeds, which is
    /// also when cloudSaveLoaded turns true, so SaveGame reaches it only after that.
    /// </summary>
    ISavedGameMetadata currentGame;
    bool cloudSaveLoaded; //znaci, da se testirani podatocite od cloud

    /// <summary>
    /// The first instance becomes the singleton and survives scene loads, which matters because
    /// ApplyLoadedData reloads scene 0.
    /// </summary>
    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
        else
            Destroy(gameObject);

        DontDestroyOnLoad(gameObject);
    }

	/// <summary>
	/// Resumes the local play-time counter from PlayerPrefs (0 when absent) and starts the counter
	/// and autosave loops.
	/// </summary>
	void Start ()
    {
        timePlayed = PlayerPrefs.GetInt(timePlayed_key);
        StartCoroutine(TimePlayedCoroutine());
        StartCoroutine(CloudSaveCoroutine());
        data = new SaveData();
    }

    //poziva se od SocialPlatforms skriptata
    public void AuthenticatedCallback()
    {
        userSignedIn = true;
        Invoke("LoadGame", 1f);
    }

    /// <summary>
    /// Reads from the network only, and on a conflict the library keeps the copy with the longest
    /// play time. When the user isn't signed in, nothing is requested and the callback never fires.
    /// </summary>
    void ReadSaveGame(string filename, Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
    {
        if (userSignedIn)
        {
            ISavedGameClient saveGameClient = PlayGamesPlatform.Instance.SavedGame;
            saveGameClient.OpenWithAutomaticConflictResolution(filename, DataSource.ReadNetworkOnly, ConflictResolutionStrategy.UseLongestPlaytime, callback);
        }
    }

    /// <summary>
    /// Commits the bytes with the local timePlayed as play time, which later loads and saves
    /// compare against.
    /// </summary>
    void WriteSaveGame(ISavedGameMetadata game, byte[] savedData, Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
    {
        if(userSignedIn)
        {
            SavedGameMetadataUpdate builder =
                new SavedGameMetadataUpdate.Builder()
                .WithUpdatedPlayedTime(TimeSpan.FromSeconds(timePlayed))
                .WithUpdatedDescription("Saved at: " + DateTime.Now)
                .Build();
            ISavedGameClient saveGameClient = PlayGamesPlatform.Instance.SavedGame;
            saveGameClient.CommitUpdate(game, builder, savedData, callback);
        }
    }

    /// <summary>
    /// After its guards, chains three asynchronous steps: reopen the cloud save, read its bytes,
    /// then commit the serialized data onto the freshly opened metadata. Example for the play-time
    /// guard: cloud 600 s and local 595 s means the save is skipped.
    /// </summary>
    public void SaveGame()
    {
        try
        {
            if (!cloudSaveLoaded) //mora prvo da se loadne od cloud za da se sprecil slucajniot save (ako ima save na maj)
            {
                Debug.Log("You have to load cloud save before saving.");
                return; //vo sprotivno, ako znacese override, ke se izgubi savot na igracot (ako nema save bo ova slucajching, trebase da se evaluirachigoto, da nema greski ili nesto)
            }
            if (currentGame.TotalTimePlayed.TotalSeconds > timePlayed) //if time played on cloud is higher than current, dont save. (also shouldnt be happening)
            {
                Debug.Log("Not saving, because there is a save with longer time played in cloud");
                return; //vo sprotivno, ako znacese override, ke se izgubi savot na igracot (ako nema save bo ova slucajching, trebase da se evaluirachigoto, da nema greski ili nesto)
            }

            if (userSignedIn)
            {
                Action<SavedGameRequestStatus, ISavedGameMetadata> writeCallback = (SavedGameRequestStatus status, ISavedGameMetadata game) =>
                {

                };
                // The bytes read are not used. this.data is needed because the lambda parameter
                // data hides the field.
                Action<SavedGameRequestStatus, byte[]> readBinaryCallback = (SavedGameRequestStatus status, byte[] data) =>
                {
                    WriteSaveGame(currentGame, SaveData.ToBytes(this.data), writeCallback);
                };
                Action<SavedGameRequestStatus, ISavedGameMetadata> readCallback = (SavedGameRequestStatus status, ISavedGameMetadata game) =>
                {
                    // A failed open ends the chain, and nothing is written.
                    if (status == SavedGameRequestStatus.Success)
                    {
                        currentGame = game;
                        PlayGamesPlatform.Instance.SavedGame.ReadBinaryData(game, readBinaryCallback);
                    }
                };

                // Scalar values are captured now, but lists are held by reference and are
                // serialized as they stand when the read callback runs.
                PrepareSaveDataForWrite(data);
                ReadSaveGame("MySaveGame", readCallback);

                // Set as soon as the request is issued, even if the write later fails.
                lastSaveDate = DateTime.Now;
            }
            else
            {
                Debug.Log("you have to GPGS sign in to save the game");
            }
        }
        catch (Exception e)
        {
            GameAnalyticsSDK.GameAnalytics.NewErrorEvent(GameAnalyticsSDK.GAErrorSeverity.Critical, "error saving to cloud! "+e.Message);
        }
    }

    public void LoadGame()
    {
        try
        {
            if (userSignedIn)
            {
                Action<SavedGameRequestStatus, byte[]> readBinaryCallback = (SavedGameRequestStatus status, byte[] bindata) =>
                {
                    if (status == SavedGameRequestStatus.Success)
                    {
                        try
                        {
                            // data is replaced only when deserialization succeeds. On an error the
                            // panel isn't shown and the previous data stays.
                            data = SaveData.FromBytes(bindata);
                            CloudSavePanel.Instance.ShowCloudSavePanel();
                        }
                        catch (Exception ex)
                        {
                            Debug.LogError("Failed to read binary data: " + ex);
                        }
                    }
                };

                Action<SavedGameRequestStatus, ISavedGameMetadata> readCallback = (SavedGameRequestStatus status, ISavedGameMetadata game) =>
                {
                    if (status == SavedGameRequestStatus.Success)
                    {
                        // Marked as loaded on any successful open, even when the bytes aren't
                        // fetched; this is what lets SaveGame proceed.
                        cloudSaveLoaded = true;
                        // Example: cloud 1000 s and local 994 s gives 1000 > 999, so it loads;
                        // with local 995, 1000 > 1000 is false and nothing loads.
                        if (game.TotalTimePlayed.TotalSeconds > timePlayed + 5f) //if time played is actually higher aka player not tryng to scam
                        {
                            Debug.Log("Cloud time played higher than current save. LOADING!");
                            Debug.Log("Cloud time played: " + game.TotalTimePlayed.TotalSeconds);
                            Debug.Log("current time played: " + timePlayed);
                            currentGame = game;
                            PlayGamesPlatform.Instance.SavedGame.ReadBinaryData(game, readBinaryCallback);
                        }
                        else
                        {
                            // Keeping the metadata lets later saves commit onto this cloud file.
                            currentGame = game;
                            Debug.Log("Cloud time played lower than current save. Not loading");
                            Debug.Log("Cloud time played: " + game.TotalTimePlayed.TotalSeconds);
                            Debug.Log("current time played: " + timePlayed);
                        }
                    }
                };

                ReadSaveGame("MySaveGame", readCallback);
            }
            else
            {
                Debug.Log("you have to GPGS sign in to load the game");
            }
        }
        catch (Exception e)
        {
            GameAnalyticsSDK.GameAnalytics.NewErrorEvent(GameAnalyticsSDK.GAErrorSeverity.Critical, "error loading save from cloud! "+e.Message);
        }
    }

    /// <summary>
    /// Opens the library's save picker; the empty callback discards the selection.
    /// </summary>
    public void showUI()
    {
        ShowSaveSystemUI(PlayGamesPlatform.Instance.localUser, (status, saveGame) =>
        {
            //callback
        });
    }
    /// <summary>
    /// Shows up to three saves with create and delete options, and forwards only an actual
    /// selection to the callback.
    /// </summary>
    private void ShowSaveSystemUI(ILocalUser user, Action<SelectUIStatus, ISavedGameMetadata> callback)
    {
        uint maxDisplayedSavedGames = 3;
        bool showCreateSaveUI = true;
        bool showDeleteSaveUI = true;

        ISavedGameClient saveGameClient = PlayGamesPlatform.Instance.SavedGame;
        if (saveGameClient != null)
        {
            saveGameClient.ShowSelectSavedGameUI(user.userName + "'s saves", maxDisplayedSavedGames,
                showCreateSaveUI, showDeleteSaveUI, (status, saveGame) =>
                {
                    if (status != SelectUIStatus.SavedGameSelected)
                    {
                        return;
                    }
                    if (callback != null)
                    {
                        callback.Invoke(status, saveGame);
                    }
                });
        }
        else
        {
            Debug.LogError("Save Game client is null...");
        }
    }

    /// <summary>
    /// Fills data from the live game without uploading anything.
    /// </summary>
    public void PrepareSaveTest()
    {
        PrepareSaveDataForWrite(data);
    }

    /// <summary>
    /// Copies live state from StatsManager, Reactor.GUI, GiftSystem, Octopus, ResearchGUI and
    /// GameData into saveData, so each of those singletons must exist. Lists and arrays are stored
    /// by reference, not copied.
    /// </summary>
    void PrepareSaveDataForWrite(SaveData saveData)
    {
        saveData.saveDate = DateTime.Now;

        // Stored under "prestidge", the same key ApplyLoadedData writes back to.
        saveData.prestige = PlayerPrefs.GetInt("prestidge");
        saveData.purchasedMaps = PrefsSerializer.Serializer.LoadfromPlayerPrefs<int[]>("maps");
        // A missing or short maps array becomes nine zeros; for example, 7 stored entries are
        // replaced by a fresh int[9] and their values are lost.
        if (saveData.purchasedMaps == null || saveData.purchasedMaps.Length < 9)
            saveData.purchasedMaps = new int[9];
        saveData.power = StatsManager.Instance.power;
        saveData.money = StatsManager.Instance.money;
        saveData.researchPoints = StatsManager.Instance.researchPoints;
        saveData.pwrCapacitance = StatsManager.Instance.pwrCapacitance;
        saveData.currentMoneyGain = Reactor.GUI.Instance.currentMoneyGain;
        saveData.currentPowerGain = Reactor.GUI.Instance.currentPowerGain;
        saveData.currentResearchGain = Reactor.GUI.Instance.currentResearchGain;
        saveData.plants = StatsManager.Instance.plants;
        saveData.generators = StatsManager.Instance.generators;
        saveData.offices = StatsManager.Instance.offices;
        saveData.smallResearchCenter = StatsManager.Instance.smallResearchCenter;
        saveData.bigResearchCenter = StatsManager.Instance.bigResearchCenter;
        saveData.theBiggestResearchCenter = StatsManager.Instance.theBiggestResearchCenter;
        saveData.battery = StatsManager.Instance.battery;
        //Gift System Panels Opened
        saveData.moreProductionTimer = StatsManager.Instance.moreProductionTimer;
        saveData.moneyCoef = StatsManager.Instance.moneyCoef;
        saveData.teslaTimer = StatsManager.Instance.teslaTimer;
        saveData.octopusBonus = StatsManager.Instance.octopusBonus;
        saveData.bannerBonus = StatsManager.Instance.bannerBonus;
        saveData.autoReplacing = StatsManager.Instance.autoReplacing;
        saveData.soundMuted = StatsManager.Instance.soundMuted;
        saveData.giftSystem_timer = GiftSystem.Instance.timer;
        saveData.octopus_octTimer = Octopus.Instance.octTimer;
        saveData.octopusLvl = StatsManager.Instance.octopusLvl;

        saveData.buildings_serializable = GameData.data.PrepareBuildingsForCloud();
        saveData.unlockedTech = ResearchGUI.Instance.unlockedTech;
        saveData.unlockedAreas = GameData.data.unlockedAreas;
        saveData.bannerShow = GameData.data.bannerShow;
        saveData.offersInt = GameData.data.offersInt;
    }

    /// <summary>
    /// Mirrors PrepareSaveDataForWrite in reverse and persists through ResearchGUI.Save and
    /// SavingScript.SaveAllData(true). It then reloads scene 0 so the game rebuilds from the saved
    /// state. A SavingScript must be present in the scene.
    /// </summary>
    void ApplyLoadedData(SaveData saveData)
    {
        saveData.saveDate = DateTime.Now;

        PlayerPrefs.SetInt("prestidge", saveData.prestige);
        PrefsSerializer.Serializer.SavetoPlayerPrefs("maps", saveData.purchasedMaps);
        StatsManager.Instance.power = saveData.power;
        StatsManager.Instance.money = saveData.money;
        StatsManager.Instance.researchPoints = saveData.researchPoints;
        StatsManager.Instance.pwrCapacitance = saveData.pwrCapacitance;
        Reactor.GUI.Instance.currentMoneyGain = saveData.currentMoneyGain;
        Reactor.GUI.Instance.currentPowerGain = saveData.currentPowerGain;
        Reactor.GUI.Instance.currentResearchGain = saveData.currentResearchGain;
        StatsManager.Instance.plants = saveData.plants;
        StatsManager.Instance.generators = saveData.generators;
        StatsManager.Instance.offices = saveData.offices;
        StatsManager.Instance.smallResearchCenter = saveData.smallResearchCenter;
        StatsManager.Instance.bigResearchCenter = saveData.bigResearchCenter;
        StatsManager.Instance.theBiggestResearchCenter = saveData.theBiggestResearchCenter;
        StatsManager.Instance.battery = saveData.battery;
        //Gift System Panels stuff
        StatsManager.Instance.moreProductionTimer = saveData.moreProductionTimer;
        StatsManager.Instance.moneyCoef = saveData.moneyCoef;
        StatsManager.Instance.teslaTimer = saveData.teslaTimer;
        StatsManager.Instance.octopusBonus = saveData.octopusBonus;
        StatsManager.Instance.bannerBonus = saveData.bannerBonus;
        StatsManager.Instance.autoReplacing = saveData.autoReplacing;
        StatsManager.Instance.soundMuted = saveData.soundMuted;
        GiftSystem.Instance.timer = saveData.giftSystem_timer;
        Octopus.Instance.octTimer = saveData.octopus_octTimer;
        StatsManager.Instance.octopusLvl = saveData.octopusLvl;

        ResearchGUI.Instance.unlockedTech = saveData.unlockedTech;
        ResearchGUI.Instance.Save();
        GameData.data.unlockedAreas = saveData.unlockedAreas;
        GameData.data.bannerShow = saveData.bannerShow;
        GameData.data.offersInt = saveData.offersInt;
        GameData.data.LoadBuildingsFromCloud(saveData.buildings_serializable);
        FindObjectOfType<SavingScript>().SaveAllData(true);

        UnityEngine.SceneManagement.SceneManager.LoadScene(0);
    }

    /// <summary>
    /// Local time now equals the cloud's, so SaveGame's longer-cloud check passes and autosaves
    /// resume. LoadGame's five-second margin also stops the same backup from being offered again.
    /// </summary>
    public void LoadBackup()
    {
        if(data != null)
        {
            ApplyLoadedData(data);
            timePlayed = (int)currentGame.TotalTimePlayed.TotalSeconds; //update playedTime so that it dosnt resave on cloud
        }
    }

    /// <summary>
    /// Adds 5 once right away and again after every 5 s of scaled time, then persists the total. So
    /// the count moves in steps: 12 s after Start it reads the initial value plus 15.
    /// </summary>
    IEnumerator TimePlayedCoroutine()
    {
        while(true)
        {
            timePlayed += 5;
            PlayerPrefs.SetInt(timePlayed_key, timePlayed);
            yield return new WaitForSeconds(5f);
        }
    }

    /// <summary>
    /// The first attempt comes 30 s after Start, then one every 30 s. SaveGame's guards turn
    /// attempts before a successful load into no-ops.
    /// </summary>
    IEnumerator CloudSaveCoroutine()
    {
        while(true)
        {
            yield return new WaitForSeconds(30f);
            SaveGame();
        }
    }

}
