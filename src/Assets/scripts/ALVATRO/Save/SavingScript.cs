/*
 * Persists game state to PlayerPrefs and wraps PlayerPrefs access for vectors, dates and doubles.
 * A static Instance is set in Awake, and Start launches an autosave loop. Quitting, pausing and
 * each autosave tick all go through SaveAllData, which asks each subsystem to save and then
 * flushes PlayerPrefs. Resuming from pause can open the offline-earnings panel. The
 * PrefsSerializer.Serializer class stores any BinaryFormatter-serializable object either in a file
 * or as a Base64 string in PlayerPrefs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;

public class SavingScript : MonoBehaviour
{

    public static SavingScript Instance;

    void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// Setting timeScale to 0 freezes scaled time while the game is hidden, which also stalls the
    /// autosave loop's WaitForSeconds until timeScale returns to 1.
    /// </summary>
    void OnHideUnity(bool isGameShown)
    {
        if (!isGameShown)
        {
            Time.timeScale = 0;
        }
        else
        {
            Time.timeScale = 1;
        }
    }

    void Start()
    {
        StartCoroutine(SavingCoroutine());
    }

    void OnApplicationQuit()
    {
        SaveAllData();
    }



    private void OnApplicationPause(bool pauseStatus)
    {
        if (pauseStatus)
        {
            SaveAllData();
        }
        else
        {
            // Only resumes after more than 60 real seconds since startup are considered, and only
            // an absence longer than 60 seconds opens the panel. The panel stays closed while
            // DoubleIncome is active.
            if (Time.realtimeSinceStartup > 60)
            {
                StatsManager.Instance.LoadTime();
                if (StatsManager.Instance.secondsDifference > 60 && !ADS_Manager.Instance.DoubleIncome)
                {
                    Debug.Log("Time Load Pause");
                    StatsManager.Instance.LoadData();
                    StatsManager.Instance.chronoPanel.SetActive(true);
                    ADS_Manager.Instance.HideBottomBanner();
                    StatsManager.Instance.chronoPanelAnim.SetTrigger("Open");
                    StatsManager.Instance.chronoPanelOpen = true;
                    Reactor.GUI.Instance.UpdateChronoPanelTexts();
                    StatsManager.Instance.chronoPanelOpen = true;
                }
            }
        }
    }

    public void SaveAllData(bool usePastDate = false)
    {
        // Returns without writing anything until both subsystems report loaded, so defaults are
        // never written over saved data.
        if (!StatsManager.STATS_LOADED || !BuildingSystem.BUILDINGS_SYSTEM_LOADED) return;
        if (PlayerPrefs.GetInt("prestidge_load") == 1)
        {
            PlayerPrefs.SetInt("prestidge_load", 0);
        }
        PlayerPrefs.SetString("DateString", System.DateTime.Now.ToBinary().ToString());
        if (usePastDate)
        {
            // Overwrites the current-time DateString just set above with the cloud save's date,
            // stored in the same ToBinary form.
            PlayerPrefs.SetString("DateString", FindObjectOfType<CloudSaver>().data.saveDate.ToBinary().ToString());
        }

        ResearchGUI.Instance.Save();
        RemoveObstaclesWindow.Instance.Save();
        BuildingSystem.Instance.Save();
        StatsManager.Instance.SaveData();
        Notifications.Instance.RequestNotifications();
        SocialPlatforms.Instance.PostScoreToLeaderBoard();
        PlayerPrefs.SetString("LastSavedUptime", IdleTimer.GetElapsedTime().ToString());
        // Flushes everything the subsystem saves above wrote, so it must stay last.
        PlayerPrefs.Save();
    }

    public IEnumerator SavingCoroutine()
    {
        while (!StatsManager.STATS_LOADED || !BuildingSystem.BUILDINGS_SYSTEM_LOADED) yield return new WaitForSeconds(1);
        Notifications.Instance.RequestNotifications();
        bool firstTime = true;
        while (true)
        {
            if (firstTime)
            {
                firstTime = false;
                yield return new WaitForSeconds(5);
            }
            else
            {
                yield return new WaitForSeconds(30);
            }

            if (GameData.dataLoaded)
            {
                Debug.Log("AUTOSAVE");
                SaveAllData();
            }
        }
    }


    /// <summary>
    /// Splits the vector into three float keys, for example "pos" into "posX", "posY" and "posZ". A
    /// Vector2 saved under the same name shares the X and Y keys.
    /// </summary>
    public void SaveVector3(string Name, Vector3 Value)
    {
        PlayerPrefs.SetFloat(Name + "X", Value.x);
        PlayerPrefs.SetFloat(Name + "Y", Value.y);
        PlayerPrefs.SetFloat(Name + "Z", Value.z);
    }

    /// <summary>
    /// Absent keys read as 0, so an unsaved vector loads as zero.
    /// </summary>
    public Vector3 LoadVector3(string Name)
    {
        Vector3 vectorpos;
        {
            vectorpos.x = PlayerPrefs.GetFloat(Name + "X");
            vectorpos.y = PlayerPrefs.GetFloat(Name + "Y");
            vectorpos.z = PlayerPrefs.GetFloat(Name + "Z");
        }
        return vectorpos;
    }

    public void SaveVector2(string Name, Vector2 Value)
    {
        PlayerPrefs.SetFloat(Name + "X", Value.x);
        PlayerPrefs.SetFloat(Name + "Y", Value.y);
    }

    public Vector2 LoadVector2(string Name)
    {
        Vector2 vectorpos;
        {
            vectorpos.x = PlayerPrefs.GetFloat(Name + "X");
            vectorpos.y = PlayerPrefs.GetFloat(Name + "Y");

        }
        return vectorpos;
    }


    public string LoadNamewithoutVector2(string name)
    {
        return PlayerPrefs.GetString(name);
    }


    public void SaveDateTime(string Name, DateTime Value)
    {
        PlayerPrefs.SetString(Name, Value.ToString());
    }

    /// <summary>
    /// Parses the culture-dependent text written by SaveDateTime and falls back to the current time
    /// when it cannot be parsed.
    /// </summary>
    public DateTime LoadDateTime(string Name)
    {
        try
        {
            return Convert.ToDateTime(PlayerPrefs.GetString(Name));
        }
        catch (FormatException)
        {
            return System.DateTime.Now;
        }
    }

    public void SaveFloat(string Name, float Value)
    {
        PlayerPrefs.SetFloat(Name, Value);
    }

    public float LoadFloat(string Name)
    {
        return PlayerPrefs.GetFloat(Name);
    }

    public void SaveString(string Name, string Value)
    {
        PlayerPrefs.SetString(Name, Value);
    }

    public string LoadString(string Name)
    {
        return PlayerPrefs.GetString(Name);
    }

    public void SaveInt(string Name, int Value)
    {
        PlayerPrefs.SetInt(Name, Value);
    }

    public int LoadInt(string Name)
    {
        return PlayerPrefs.GetInt(Name);
    }

    public void SaveDouble(string Name, double Value)
    {
        // PlayerPrefs has no double type, so the value is kept as a round-trip "R" string to keep
        // full precision.
        PlayerPrefs.SetString(Name, Value.ToString("R"));
    }

    public double LoadDouble(string Name)
    {
        double number;
        // A failed parse leaves number at 0.
        double.TryParse(PlayerPrefs.GetString(Name), out number);
        return number;
    }
}


namespace PrefsSerializer
{
    public class Serializer
    {

        /// <summary>
        /// One BinaryFormatter instance is shared by every method below.
        /// </summary>
        public static BinaryFormatter bf = new BinaryFormatter();


        /// <summary>
        /// Returns null when the file is missing, when deserialization throws (the message is
        /// logged), or when the stored object is not a T.
        /// </summary>
        public static T LoadfromFile<T>(string filename) where T : class
        {
            if (File.Exists(filename))
            {
                try
                {
                    using (Stream openfile = File.OpenRead(filename))
                    {

                        return bf.Deserialize(openfile) as T;
                    }
                }
                catch (Exception e)
                {
                    Debug.Log(e.Message);
                }
            }
            return null;
        }

        public static void SavetoFile<T>(string filename, T data) where T : class
        {
            using (Stream savefile = File.OpenWrite(filename))
            {
                bf.Serialize(savefile, data);

            }
        }

        public static void SavetoPlayerPrefs<T>(string prefKey, T serializableObject)
        {
            MemoryStream memStream = new MemoryStream();
            bf.Serialize(memStream, serializableObject);
            // Base64 turns the serialized bytes into text that PlayerPrefs can store as a string.
            string prefsString = System.Convert.ToBase64String(memStream.ToArray());
            PlayerPrefs.SetString(prefKey, prefsString);
        }

        public static T LoadfromPlayerPrefs<T>(string prefKey)
        {
            // A missing key gives default(T). Unlike the file loader, a stored object of the wrong
            // type throws on the cast.
            if (!PlayerPrefs.HasKey(prefKey))
                return default(T);

            string prefsBinary = PlayerPrefs.GetString(prefKey);
            byte[] prefBytes = System.Convert.FromBase64String(prefsBinary);
            MemoryStream memStream = new MemoryStream(prefBytes);
            T deserializedObject = (T)bf.Deserialize(memStream);
            return deserializedObject;
        }
    }
}
