#region Using Directives

using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using GUI = Reactor.GUI;
#endregion

public class BuildingSystem : MonoBehaviour
{
    #region Public Fields

    public static bool BUILDINGS_SYSTEM_LOADED = false;

    /// <summary>
    /// Переменные для расстановки построек
    /// </summary>
    public GameObject frame_prefab;
    public GameObject errorFrame_prefab;
    public GameObject deleteFrame_prefab;
    public GameObject confirmBuildPanel;
    public GameObject confirmDeletePanel;
    public GameObject exitBuildModeButton;
    public GameObject gridGO;

    [HideInInspector] public GameObject tutorialCanvas;

    public GameObject actionIcon;

    // Список со всеми префабами построек
    public List<GameObject> object_prefabs;

    // Лист с ценами на каждое здание
    private List<double> buildingsPrices;

    // Переменные, которые хранят значения х и у на карте, куда установится рамка
    private int actualBuildPositionX = 0;
    private int actualBuildPositionY = 0;

    // Текущий осматриваемый фрейм
    private GameObject frame;

    // Таблица с позициями построек на карте
    public Dictionary<Vector2, Building> buildingsPos;

    // Таблица с рамками
    public Dictionary<Vector2, GameObject> framesDict;

    // НОВАЯ СИСТЕМА ПОСТРОЙКИ
    public TextMeshProUGUI buildCostText;

    #endregion

    #region Private Fields

    private Vector3 cameraStartPoint;
    private Vector3 cameraEndPoint;

    // Переменная нужная для метода который добавит здание на поле
    private int goType;
    private double currentLifeTime;

    // Переменные отвечающие за цену и подсчет клеток
    private double buildCost;

    // Переменные для касания
    private bool firstFrame = true;
    private float touchTimer = 0f;
    private float touchTimerTime = 0.5f;
    private bool canTouch = false;

    // Анимации для панелей, которые окончательно подтвержают покупку
    private Animator confirmBuildPanelAnim;
    private Animator confirmDeletePanelAnim;

    // Бесконечная система строительства
    public bool eraseFrames;
    public bool addFrames;
    public bool blockCamera;
    private float touchDistance;

    public Sprite plusSprite;
    public Sprite minusSprite;

    private SpriteRenderer actionIconRender;

    private List<Vector2> keys;

    private string newstr;

    #endregion

    #region Public Properties

    public static BuildingSystem Instance = null;

    #endregion

    #region Private Methods

    private void Awake()
    {
        Instance = this;

        framesDict = new Dictionary<Vector2, GameObject>();

        buildingsPos = new Dictionary<Vector2, Building>();
        buildingsPrices = new List<double>();

        confirmBuildPanelAnim = confirmBuildPanel.GetComponent<Animator>();
        confirmDeletePanelAnim = confirmDeletePanel.GetComponent<Animator>();

        actionIconRender = actionIcon.GetComponent<SpriteRenderer>();
    }
    private void Start()
    {
        for (int i = -60; i < 60; i++)
        {
            for (int j = -60; j < 60; j++)
            {
                buildingsPos.Add(new Vector2(i, j), null);
            }
        }

        AddPricesToList();

        if (PlayerPrefs.HasKey(GameData.NEW_SAVE_KEY))
        {
            NewLoad();
        }
        else
        {
            Load();
        }
    }

    private void ChangeObjectLifeTime(string name, GameObject gobject, double currentLifeTime)
    {
        switch (name)
        {
            case "WindPlant_Tile":
                gobject.GetComponent<WindTurbine>().lifetime = currentLifeTime;
                gobject.GetComponent<WindTurbine>().UpdateLifeBar();
                break;
            case "CoalPlant_Tile":
                gobject.GetComponent<CoalBurner>().lifetime = currentLifeTime;
                break;
            case "GasPlant_Tile":
                gobject.GetComponent<GasBurner>().lifetime = currentLifeTime;
                break;
            case "NuclearReactor_Tile":
                gobject.GetComponent<NuclearReactor>().lifetime = currentLifeTime;
                break;
            case "ThermoNuclearReactor_Tile":
                gobject.GetComponent<ThermoNuclear>().lifetime = currentLifeTime;
                break;
            case "FusionReactor_Tile 1":
                gobject.GetComponent<FusionReactor>().lifetime = currentLifeTime;
                break;
            case "Tokamak_Tile":
                gobject.GetComponent<Tokamak>().lifetime = currentLifeTime;
                break;
            case "Stellarator_Tile":
                gobject.GetComponent<Stellerator>().lifetime = currentLifeTime;
                break;
            case "SolarPlant_Tile":
                gobject.GetComponent<SolarPanel>().lifetime = currentLifeTime;
                break;
        }
    }

    public void Save()
    {
        GameData.data.newData.buildingsSerializable.Clear();
        foreach (Building b in GameData.data.buildingsScripts)
        {
            GameData.data.newData.buildingsSerializable.Add(new BuildingSerializable
            {
                lifetime = b.lifetime,
                buildingType = b.buildingType,
                x = b.x,
                y = b.y
            });
        }
        GameData.data.NewSave();
    }

    public void Load()
    {
        List<Vector2> currentBuildingsPos = new List<Vector2>(buildingsPos.Keys);
        foreach (Vector2 key in currentBuildingsPos)
        {
            if (GameData.data.buildingPos[((int)key.x) + 60, ((int)key.y) + 60] >= 0)
            {
                Vector2 newBuildingPos = new Vector2((int)key.x * 32 - 16, (int)key.y * 32 - 16);
                GameObject go = Instantiate(object_prefabs[GameData.data.buildingPos[(int)key.x + 60, (int)key.y + 60]], newBuildingPos, Quaternion.identity);
                buildingsPos.Remove(key);
                Building b = go.GetComponent<Building>();
                b.x = (int)key.x;
                b.y = (int)key.y;
                buildingsPos.Add(key, b);

                GameData.data.buildingsScripts.Add(b);

                string name = go.name;
                name = name.Remove(name.Length - 7);

                ChangeObjectLifeTime(name, go, GameData.data.buildingLifeTime[(int)key.x + 60, (int)key.y + 60]);
            }
        }
        BUILDINGS_SYSTEM_LOADED = true;
    }
    public void NewLoad()
    {
        if (PlayerPrefs.HasKey(GameData.NEW_SAVE_KEY))
        {
            GameData.data.buildingsScripts.Clear();
            foreach (BuildingSerializable savedBuilding in GameData.data.newData.buildingsSerializable)
            {
                Vector2 newBuildingPos = new Vector2(savedBuilding.x * 32 - 16, savedBuilding.y * 32 - 16);
                GameObject go = Instantiate(object_prefabs[savedBuilding.buildingType], newBuildingPos, Quaternion.identity);
                Building b = go.GetComponent<Building>();
                b.SetUp(savedBuilding.lifetime, savedBuilding.buildingType, savedBuilding.x, savedBuilding.y);
                buildingsPos.Remove(new Vector2(savedBuilding.x, savedBuilding.y));
                buildingsPos.Add(new Vector2(savedBuilding.x, savedBuilding.y), b);
                GameData.data.buildingsScripts.Add(b);
            }
        }
        BUILDINGS_SYSTEM_LOADED = true;
    }

    private void Update()
    {
        if (!GUI.Instance.buildMode && !GUI.Instance.deleteMode) return;
        else if (GUI.Instance.buildMode)
        {
            PlaceFrame();
        }
        else if (GUI.Instance.deleteMode)
        {
            PlaceDeleteFrame();
        }

        buildCost = buildingsPrices[BuildGUI.Instance.buildingNumber] * framesDict.Count;
        if (buildCost > StatsManager.Instance.money + 0.01f)
        {
            buildCostText.color = Color.red;
        }
        else
        {
            buildCostText.color = Color.white;
        }
        buildCostText.text = string.Format("{0}: {1}", StatsManager.languageManager.GetTextValue("STRING_BUILD_BUILDCOST").ToUpper(), GUI.Instance.IntegerSystem(buildCost, true));
    }

    private void PlaceFrame()
    {
        #region Touch
        if (Input.touchCount > 0)
        {
            if (Input.GetTouch(0).phase == TouchPhase.Began)
            {
                if (GUI.Instance.buildMode)
                {
                    cameraStartPoint = Input.GetTouch(0).position;
                    if (EventSystem.current.IsPointerOverGameObject(Input.GetTouch(0).fingerId))
                    {
                        canTouch = false;
                    }
                    else
                    {
                        canTouch = true;
                    }

                    Vector2 mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                    Vector3 objectPos = new Vector3(Mathf.Floor(mousePos.x / 32) * 32 + 16, Mathf.Floor(mousePos.y / 32) * 32 + 16, 0);

                    actualBuildPositionX = ((int)objectPos.x + 16) / 32;
                    actualBuildPositionY = ((int)objectPos.y + 16) / 32;

                    if (!framesDict.ContainsKey(new Vector2(actualBuildPositionX, actualBuildPositionY)))
                    {
                        addFrames = true;
                        eraseFrames = false;
                    }
                    else
                    {
                        addFrames = false;
                        eraseFrames = true;
                    }
                }
            }
        }

        if (Input.touchCount > 0)
        {
            if (Input.GetTouch(0).phase == TouchPhase.Moved)
            {
                if (GUI.Instance.buildMode)
                {
                    if (canTouch && touchTimer >= touchTimerTime)
                    {
                        blockCamera = true;
                        cameraEndPoint = Input.GetTouch(0).position;
                        touchDistance = Vector3.Distance(cameraStartPoint, cameraEndPoint);
                        Vector2 mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                        Vector3 objectPos = new Vector3(Mathf.Floor(mousePos.x / 32) * 32 + 16, Mathf.Floor(mousePos.y / 32) * 32 + 16, 0);

                        actualBuildPositionX = ((int)objectPos.x + 16) / 32;
                        actualBuildPositionY = ((int)objectPos.y + 16) / 32;

                        actionIcon.SetActive(true);
                        actionIcon.transform.position = mousePos + new Vector2(-40, 20);

                        if (buildingsPos[new Vector2(actualBuildPositionX, actualBuildPositionY)] == null
                            && !framesDict.ContainsKey(new Vector2(actualBuildPositionX, actualBuildPositionY))
                            && Grid.Instance.map.Contains(new Vector2(actualBuildPositionX, actualBuildPositionY))
                            && addFrames)
                        {
                            if (!EventSystem.current.IsPointerOverGameObject(Input.GetTouch(0).fingerId))
                            {
                                {
                                    actionIconRender.sprite = plusSprite;

                                    frame = Instantiate(frame_prefab, objectPos, Quaternion.identity);
                                    framesDict.Add(new Vector2(actualBuildPositionX, actualBuildPositionY), frame);
                                    if (firstFrame)
                                    {
                                        confirmBuildPanelAnim.SetTrigger("Show");
                                        GUI.Instance.hudCanvasAnim.SetTrigger("HideCButton");
                                    }

                                    firstFrame = false;
                                    exitBuildModeButton.SetActive(false);
                                    Sound.Instance.PlaceFrameAndRenewSound();
                                    Debug.Log("Build Pos: " + new Vector2(actualBuildPositionX, actualBuildPositionY));
                                }
                            }
                        }
                        else if (framesDict.ContainsKey(new Vector2(actualBuildPositionX, actualBuildPositionY)) && eraseFrames)
                        {
                            if (!EventSystem.current.IsPointerOverGameObject(Input.GetTouch(0).fingerId))
                            {
                                {
                                    actionIconRender.sprite = minusSprite;

                                    Destroy(framesDict[new Vector2(actualBuildPositionX, actualBuildPositionY)]);
                                    framesDict.Remove(new Vector2(actualBuildPositionX, actualBuildPositionY));
                                    Sound.Instance.PlaceFrameAndRenewSound();
                                }
                            }
                        }
                    }
                    else if (touchDistance > Screen.width / 10)
                    {
                        touchTimer = 0;
                        blockCamera = false;
                        actionIcon.SetActive(false);
                    }
                }
            }
        }

        if (Input.touchCount > 0)
        {
            if (Input.GetTouch(0).phase == TouchPhase.Stationary)
            {
                if (canTouch)
                {
                    touchTimer += 0.1f;
                    if (touchTimer >= touchTimerTime)
                    {
                        actionIcon.SetActive(true);
                        actionIcon.transform.position = (Vector2)Camera.main.ScreenToWorldPoint(Input.mousePosition) + new Vector2(-40, 20); ;
                        if (addFrames)
                        {
                            actionIconRender.sprite = plusSprite;
                        }
                        else if (eraseFrames)
                        {
                            actionIconRender.sprite = minusSprite;
                        }
                    }
                }
            }
        }

        if (Input.touchCount > 0)
        {
            if (Input.GetTouch(0).phase == TouchPhase.Ended)
            {
                if (canTouch)
                {
                    cameraEndPoint = Input.GetTouch(0).position;
                    touchDistance = Vector3.Distance(cameraStartPoint, cameraEndPoint);
                    if (touchTimer >= touchTimerTime)
                    {
                        touchTimer = 0;
                        blockCamera = false;
                        actionIcon.SetActive(false);
                    }
                    else if (touchDistance < Screen.width / 10)
                    {
                        Vector2 mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                        Vector3 objectPos = new Vector3(Mathf.Floor(mousePos.x / 32) * 32 + 16, Mathf.Floor(mousePos.y / 32) * 32 + 16, 0);

                        actualBuildPositionX = ((int)objectPos.x + 16) / 32;
                        actualBuildPositionY = ((int)objectPos.y + 16) / 32;

                        touchTimer = 0;
                        if (buildingsPos[new Vector2(actualBuildPositionX, actualBuildPositionY)] == null
                            && !framesDict.ContainsKey(new Vector2(actualBuildPositionX, actualBuildPositionY))
                            && Grid.Instance.map.Contains(new Vector2(actualBuildPositionX, actualBuildPositionY))
                            && addFrames)
                        {
                            frame = Instantiate(frame_prefab, objectPos, Quaternion.identity);
                            framesDict.Add(new Vector2(actualBuildPositionX, actualBuildPositionY), frame);
                            if (firstFrame)
                            {
                                confirmBuildPanelAnim.SetTrigger("Show");
                                GUI.Instance.hudCanvasAnim.SetTrigger("HideCButton");
                            }
                            firstFrame = false;
                            exitBuildModeButton.SetActive(false);
                            Sound.Instance.PlaceFrameAndRenewSound();
                        }
                        else if (framesDict.ContainsKey(new Vector2(actualBuildPositionX, actualBuildPositionY)) && eraseFrames)
                        {
                            Destroy(framesDict[new Vector2(actualBuildPositionX, actualBuildPositionY)]);
                            framesDict.Remove(new Vector2(actualBuildPositionX, actualBuildPositionY));
                            Sound.Instance.PlaceFrameAndRenewSound();
                        }
                    }
                }
            }
        }
        #endregion

        #region Editor
#if UNITY_EDITOR || UNITY_STANDALONE_WIN

        if (Input.GetMouseButtonDown(0))
        {
            if (GUI.Instance.buildMode)
            {
                cameraStartPoint = Input.mousePosition;
            }

            Vector2 mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            Vector3 objectPos = new Vector3(Mathf.Floor(mousePos.x / 32) * 32 + 16, Mathf.Floor(mousePos.y / 32) * 32 + 16, 0);

            actualBuildPositionX = ((int)objectPos.x + 16) / 32;
            actualBuildPositionY = ((int)objectPos.y + 16) / 32;

            if (!framesDict.ContainsKey(new Vector2(actualBuildPositionX, actualBuildPositionY)))
            {
                addFrames = true;
                eraseFrames = false;
            }
            else
            {
                addFrames = false;
                eraseFrames = true;
            }
        }

        if (GUI.Instance.buildMode)
        {
            if (Input.GetMouseButton(0))
            {

                cameraEndPoint = Input.mousePosition;
                touchDistance = Vector3.Distance(cameraStartPoint, cameraEndPoint);
                Vector2 mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                Vector3 objectPos = new Vector3(Mathf.Floor(mousePos.x / 32) * 32 + 16, Mathf.Floor(mousePos.y / 32) * 32 + 16, 0);

                actualBuildPositionX = ((int)objectPos.x + 16) / 32;
                actualBuildPositionY = ((int)objectPos.y + 16) / 32;

                actionIcon.SetActive(true);
                actionIcon.transform.position = mousePos + new Vector2(-40, 20); ;

                if (buildingsPos[new Vector2(actualBuildPositionX, actualBuildPositionY)] == null
                    && !framesDict.ContainsKey(new Vector2(actualBuildPositionX, actualBuildPositionY))
                    && Grid.Instance.map.Contains(new Vector2(actualBuildPositionX, actualBuildPositionY))
                    && addFrames)
                {
                    if (!EventSystem.current.IsPointerOverGameObject())
                    {
                        {
                            actionIconRender.sprite = plusSprite;

                            frame = Instantiate(frame_prefab, objectPos, Quaternion.identity);
                            framesDict.Add(new Vector2(actualBuildPositionX, actualBuildPositionY), frame);
                            if (firstFrame)
                            {
                                confirmBuildPanelAnim.SetTrigger("Show");
                                GUI.Instance.hudCanvasAnim.SetTrigger("HideCButton");
                            }

                            firstFrame = false;
                            exitBuildModeButton.SetActive(false);
                            Sound.Instance.PlaceFrameAndRenewSound();
                            Debug.Log("Build Pos: " + new Vector2(actualBuildPositionX, actualBuildPositionY));
                        }
                    }
                }
                else if (framesDict.ContainsKey(new Vector2(actualBuildPositionX, actualBuildPositionY)) && eraseFrames)
                {
                    if (!EventSystem.current.IsPointerOverGameObject())
                    {
                        {
                            actionIconRender.sprite = minusSprite;

                            Destroy(framesDict[new Vector2(actualBuildPositionX, actualBuildPositionY)]);
                            framesDict.Remove(new Vector2(actualBuildPositionX, actualBuildPositionY));
                            Sound.Instance.PlaceFrameAndRenewSound();
                        }
                    }
                }
            }
            else
            {
                touchTimer = 0;
                blockCamera = false;
                actionIcon.SetActive(false);
            }
        }
#endif
        #endregion
    }

    private void PlaceDeleteFrame()
    {
        #region Touch
        if (Input.touchCount > 0)
        {
            if (Input.GetTouch(0).phase == TouchPhase.Began)
            {
                if (GUI.Instance.deleteMode)
                {
                    cameraStartPoint = Input.GetTouch(0).position;
                    if (EventSystem.current != null && EventSystem.current.currentSelectedGameObject != null && EventSystem.current.currentSelectedGameObject.GetComponent<Building>() == null)
                    {
                        canTouch = false;
                    }
                    else
                    {
                        canTouch = true;
                    }

                    Vector2 mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                    Vector3 objectPos = new Vector3(Mathf.Floor(mousePos.x / 32) * 32 + 16, Mathf.Floor(mousePos.y / 32) * 32 + 16, 0);

                    actualBuildPositionX = ((int)objectPos.x + 16) / 32;
                    actualBuildPositionY = ((int)objectPos.y + 16) / 32;

                    if (!framesDict.ContainsKey(new Vector2(actualBuildPositionX, actualBuildPositionY)))
                    {
                        addFrames = true;
                        eraseFrames = false;
                    }
                    else
                    {
                        addFrames = false;
                        eraseFrames = true;
                    }
                }
            }
        }

        if (Input.touchCount > 0)
        {
            if (Input.GetTouch(0).phase == TouchPhase.Moved)
            {
                if (GUI.Instance.deleteMode)
                {
                    if (touchTimer >= touchTimerTime)
                    {
                        blockCamera = true;
                        cameraEndPoint = Input.GetTouch(0).position;
                        touchDistance = Vector3.Distance(cameraStartPoint, cameraEndPoint);
                        Vector2 mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                        Vector3 objectPos = new Vector3(Mathf.Floor(mousePos.x / 32) * 32 + 16, Mathf.Floor(mousePos.y / 32) * 32 + 16, 0);

                        actualBuildPositionX = ((int)objectPos.x + 16) / 32;
                        actualBuildPositionY = ((int)objectPos.y + 16) / 32;

                        actionIcon.SetActive(true);
                        actionIcon.transform.position = mousePos + new Vector2(-40, 20);

                        if (framesDict.ContainsKey(new Vector2(actualBuildPositionX, actualBuildPositionY)) && eraseFrames)
                        {
                            actionIconRender.sprite = minusSprite;

                            Destroy(framesDict[new Vector2(actualBuildPositionX, actualBuildPositionY)]);
                            framesDict.Remove(new Vector2(actualBuildPositionX, actualBuildPositionY));
                            Sound.Instance.PlaceFrameAndRenewSound();
                        }
                        else if (buildingsPos[new Vector2(actualBuildPositionX, actualBuildPositionY)] != null
                             && !framesDict.ContainsKey(new Vector2(actualBuildPositionX, actualBuildPositionY))
                             && addFrames)
                        {
                            actionIconRender.sprite = plusSprite;

                            frame = Instantiate(deleteFrame_prefab, objectPos, Quaternion.identity);
                            framesDict.Add(new Vector2(actualBuildPositionX, actualBuildPositionY), frame);
                            if (firstFrame)
                            {
                                confirmDeletePanelAnim.SetTrigger("Show");
                                GUI.Instance.hudCanvasAnim.SetTrigger("HideCButton");
                            }

                            firstFrame = false;
                            Sound.Instance.PlaceFrameAndRenewSound();
                        }
                    }
                    else if (touchDistance > Screen.width / 10)
                    {
                        touchTimer = 0;
                        blockCamera = false;
                        actionIcon.SetActive(false);
                    }
                }
            }
        }

        if (Input.touchCount > 0)
        {
            if (Input.GetTouch(0).phase == TouchPhase.Stationary)
            {
                touchTimer += 0.1f;
                if (canTouch)
                {
                    if (touchTimer >= touchTimerTime)
                    {
                        actionIcon.SetActive(true);
                        actionIcon.transform.position = (Vector2)Camera.main.ScreenToWorldPoint(Input.mousePosition) + new Vector2(-40, 20); ;
                        if (addFrames)
                        {
                            actionIconRender.sprite = plusSprite;
                        }
                        else if (eraseFrames)
                        {
                            actionIconRender.sprite = minusSprite;
                        }
                    }
                }
            }
        }

        if (Input.touchCount > 0)
        {
            if (Input.GetTouch(0).phase == TouchPhase.Ended)
            {
                if (canTouch)
                {
                    cameraEndPoint = Input.GetTouch(0).position;
                    touchDistance = Vector3.Distance(cameraStartPoint, cameraEndPoint);
                    if (touchTimer >= touchTimerTime)
                    {
                        touchTimer = 0;
                        blockCamera = false;
                        actionIcon.SetActive(false);
                    }
                    else if (touchDistance < Screen.width / 10)
                    {
                        Vector2 mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                        Vector3 objectPos = new Vector3(Mathf.Floor(mousePos.x / 32) * 32 + 16, Mathf.Floor(mousePos.y / 32) * 32 + 16, 0);

                        actualBuildPositionX = ((int)objectPos.x + 16) / 32;
                        actualBuildPositionY = ((int)objectPos.y + 16) / 32;

                        touchTimer = 0;
                        if (framesDict.ContainsKey(new Vector2(actualBuildPositionX, actualBuildPositionY)) && eraseFrames)
                        {
                            Destroy(framesDict[new Vector2(actualBuildPositionX, actualBuildPositionY)]);
                            framesDict.Remove(new Vector2(actualBuildPositionX, actualBuildPositionY));
                            Sound.Instance.PlaceFrameAndRenewSound();
                        }
                        else if (buildingsPos[new Vector2(actualBuildPositionX, actualBuildPositionY)] != null
                            && !framesDict.ContainsKey(new Vector2(actualBuildPositionX, actualBuildPositionY))
                            && addFrames)
                        {
                            frame = Instantiate(deleteFrame_prefab, objectPos, Quaternion.identity);
                            framesDict.Add(new Vector2(actualBuildPositionX, actualBuildPositionY), frame);
                            if (firstFrame)
                            {
                                confirmDeletePanelAnim.SetTrigger("Show");
                                GUI.Instance.hudCanvasAnim.SetTrigger("HideCButton");
                            }
                            firstFrame = false;
                            Sound.Instance.PlaceFrameAndRenewSound();
                        }
                    }
                }
            }
        }

        #endregion

        #region Editor
#if UNITY_EDITOR || UNITY_STANDALONE_WIN
        if (Input.GetMouseButtonDown(0))
        {
            cameraStartPoint = Input.mousePosition;
            Vector2 mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            Vector3 objectPos = new Vector3(Mathf.Floor(mousePos.x / 32) * 32 + 16, Mathf.Floor(mousePos.y / 32) * 32 + 16, 0);

            actualBuildPositionX = ((int)objectPos.x + 16) / 32;
            actualBuildPositionY = ((int)objectPos.y + 16) / 32;

            if (!framesDict.ContainsKey(new Vector2(actualBuildPositionX, actualBuildPositionY)))
            {
                addFrames = true;
                eraseFrames = false;
            }
            else
            {
                addFrames = false;
                eraseFrames = true;
            }
        }

        if (GUI.Instance.deleteMode)
        {
            if (Input.GetMouseButton(0))
            {

                cameraEndPoint = Input.mousePosition;
                touchDistance = Vector3.Distance(cameraStartPoint, cameraEndPoint);
                Vector2 mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                Vector3 objectPos = new Vector3(Mathf.Floor(mousePos.x / 32) * 32 + 16, Mathf.Floor(mousePos.y / 32) * 32 + 16, 0);

                actualBuildPositionX = ((int)objectPos.x + 16) / 32;
                actualBuildPositionY = ((int)objectPos.y + 16) / 32;

                actionIcon.SetActive(true);
                actionIcon.transform.position = mousePos + new Vector2(-40, 20); ;

                if (framesDict.ContainsKey(new Vector2(actualBuildPositionX, actualBuildPositionY)) && eraseFrames)
                {
                    actionIconRender.sprite = minusSprite;

                    Destroy(framesDict[new Vector2(actualBuildPositionX, actualBuildPositionY)]);
                    framesDict.Remove(new Vector2(actualBuildPositionX, actualBuildPositionY));
                    Sound.Instance.PlaceFrameAndRenewSound();
                }
                else if (buildingsPos[new Vector2(actualBuildPositionX, actualBuildPositionY)] != null
                         && !framesDict.ContainsKey(new Vector2(actualBuildPositionX, actualBuildPositionY))
                         && addFrames)
                {
                    {
                        actionIconRender.sprite = plusSprite;

                        frame = Instantiate(deleteFrame_prefab, objectPos, Quaternion.identity);
                        framesDict.Add(new Vector2(actualBuildPositionX, actualBuildPositionY), frame);
                        if (firstFrame)
                        {
                            confirmDeletePanelAnim.SetTrigger("Show");
                            GUI.Instance.hudCanvasAnim.SetTrigger("HideCButton");
                        }
                        firstFrame = false;
                        Sound.Instance.PlaceFrameAndRenewSound();
                    }
                }
            }
            else
            {
                touchTimer = 0;
                blockCamera = false;
                actionIcon.SetActive(false);
            }
        }
#endif
        #endregion
    }

    public void DeleteBuildings()
    {
        foreach (Vector2 key in framesDict.Keys)
        {
            GameData.data.buildingsScripts.Remove(buildingsPos[new Vector2(key.x, key.y)]);
            Destroy(buildingsPos[new Vector2(key.x, key.y)].gameObject);
            buildingsPos[new Vector2(key.x, key.y)] = null;
        }
        foreach (GameObject go in framesDict.Values)
        {
            Destroy(go);
        }
        framesDict.Clear();
        GUI.Instance.deleteMode = false;
        GUI.Instance.ShowButtons();
        confirmDeletePanelAnim.SetTrigger("Hide");
        tutorialCanvas.SetActive(false);
        firstFrame = true;
        Sound.Instance.DeleteSound();
    }

    public void PlaceBuilding()
    {
        if (buildCost <= StatsManager.Instance.money + 0.01f)
        {
            foreach (Vector2 key in framesDict.Keys)
            {
                StatsManager.Instance.money -= buildingsPrices[BuildGUI.Instance.buildingNumber];
                GameObject go = Instantiate(object_prefabs[BuildGUI.Instance.buildingNumber], new Vector2(key.x * 32 - 16, key.y * 32 - 16), Quaternion.identity);
                AddBuildingToTable(go, (int)key.x, (int)key.y);
            }
            Sound.Instance.BuildSound();
            foreach (GameObject go in framesDict.Values)
            {
                Destroy(go);
            }
            framesDict.Clear();
            GUI.Instance.buildMode = false;
            GUI.Instance.ShowButtons();
            GUI.Instance.UpdateTexts("MoneyText");
            confirmBuildPanelAnim.SetTrigger("Hide");
            exitBuildModeButton.SetActive(false);
            tutorialCanvas.SetActive(false);
            firstFrame = true;
            blockCamera = false;
        }
        else
        {
            StartCoroutine(GUI.Instance.ShowMessage(StatsManager.languageManager.GetTextValue("STRING_MESSAGES_NOTENOUGHMONEY").ToUpper()));
        }
    }
    public void DeleteFramesIfExitBuildMode()
    {
        foreach (GameObject go in framesDict.Values)
        {
            Destroy(go);
        }
        framesDict.Clear();
        confirmBuildPanelAnim.SetTrigger("Hide");
        firstFrame = true;
        blockCamera = false;
    }
    public void DeleteFramesIfExitDeleteMode()
    {
        foreach (GameObject go in framesDict.Values)
        {
            Destroy(go);
        }
        framesDict.Clear();
        confirmDeletePanelAnim.SetTrigger("Hide");
        firstFrame = true;
    }

    /// <summary>
    /// Method for bonus "Reset all buildings"
    /// </summary>
    public void BonusResetBuildings()
    {
        for (int i = -60; i < 60; i++)
        {
            for (int j = -60; j < 60; j++)
            {
                if (buildingsPos[new Vector2(i, j)] != null)
                {
                    GameData.data.buildingsScripts.Remove(buildingsPos[new Vector2(i, j)]);
                    Destroy(buildingsPos[new Vector2(i, j)].gameObject);
                    buildingsPos[new Vector2(i, j)] = null;
                }
            }
        }
    }

    /// <summary>
    /// Method for add a building to table
    /// </summary>
    /// <param name="gObject"></param>
    /// <param name="positionX"></param>
    /// <param name="positionY"></param>
    private void AddBuildingToTable(GameObject gObject, int positionX, int positionY)
    {
        buildingsPos[new Vector2(positionX, positionY)] = gObject.GetComponent<Building>();
        gObject.GetComponent<Building>().x = positionX;
        gObject.GetComponent<Building>().y = positionY;
        GameData.data.buildingsScripts.Add(gObject.GetComponent<Building>());
    }

    /// <summary>
    /// Method for add all building prices to list
    /// </summary>
    private void AddPricesToList()
    {
        buildingsPrices.Add(StatsManager.Instance.windTurbine.price);                   // 0
        buildingsPrices.Add(StatsManager.Instance.office1.price);                       // 1
        buildingsPrices.Add(StatsManager.Instance.office2.price);                       // 2
        buildingsPrices.Add(StatsManager.Instance.office3.price);                       // 3
        buildingsPrices.Add(StatsManager.Instance.office4.price);                       // 4
        buildingsPrices.Add(StatsManager.Instance.office5.price);                       // 5
        buildingsPrices.Add(StatsManager.Instance.smallResearchCenter.price);           // 6
        buildingsPrices.Add(StatsManager.Instance.bigResearchCenter.price);             // 7
        buildingsPrices.Add(StatsManager.Instance.battery.price);                       // 8
        buildingsPrices.Add(StatsManager.Instance.coalMine.price);                      // 9
        buildingsPrices.Add(StatsManager.Instance.coalBurner.price);                    // 10
        buildingsPrices.Add(StatsManager.Instance.gasTank.price);                       // 11
        buildingsPrices.Add(StatsManager.Instance.gasBurner.price);                     // 12
        buildingsPrices.Add(StatsManager.Instance.smallGenerator.price);                // 13
        buildingsPrices.Add(StatsManager.Instance.mediumGenerator.price);               // 14
        buildingsPrices.Add(StatsManager.Instance.bigGenerator.price);                  // 15
        buildingsPrices.Add(StatsManager.Instance.nuclearReactor.price);                // 16
        buildingsPrices.Add(StatsManager.Instance.thermoNuclear.price);                 // 17
        buildingsPrices.Add(StatsManager.Instance.fusionReactor.price);                 // 18
        buildingsPrices.Add(StatsManager.Instance.tokamak.price);                       // 19
        buildingsPrices.Add(StatsManager.Instance.stellarator.price);                   // 20
        buildingsPrices.Add(StatsManager.Instance.solarPanel.price);                    // 21
        buildingsPrices.Add(StatsManager.Instance.office6.price);                       // 22
        buildingsPrices.Add(StatsManager.Instance.office7.price);                       // 23
        buildingsPrices.Add(StatsManager.Instance.theBiggestGenerator.price);           // 24
        buildingsPrices.Add(StatsManager.Instance.ufoReactor.price);                    // 25
        buildingsPrices.Add(StatsManager.Instance.arcReactor.price);                    // 26
        buildingsPrices.Add(StatsManager.Instance.theBiggestResearchCenter.price);      // 27
        buildingsPrices.Add(StatsManager.Instance.cosmicRadiationReactor.price);        // 28
        buildingsPrices.Add(StatsManager.Instance.geoThermalReactor.price);             // 29
        buildingsPrices.Add(StatsManager.Instance.teslaReactor.price);                  // 30
        buildingsPrices.Add(StatsManager.Instance.ultraGenerator.price);                // 31
        buildingsPrices.Add(StatsManager.Instance.office8.price);                       // 32
        buildingsPrices.Add(StatsManager.Instance.darkEnergyReactor.price);             // 33
    }

    private int AssignStringtoGO(string name)
    {
        switch (name)
        {
            case "WindPlant_Tile":
                goType = 0;
                break;
            case "Office1_Tile":
                goType = 1;
                break;
            case "Office2_Tile":
                goType = 2;
                break;
            case "Office3_Tile":
                goType = 3;
                break;
            case "Office4_Tile":
                goType = 4;
                break;
            case "Office5_Tile":
                goType = 5;
                break;
            case "ResearchCenter_Small_Tile":
                goType = 6;
                break;
            case "ResearchCenter_Tile":
                goType = 7;
                break;
            case "Battery_Tile":
                goType = 8;
                break;
            case "CoalMine_Tile":
                goType = 9;
                break;
            case "CoalPlant_Tile":
                goType = 10;
                break;
            case "GasTank_Tile":
                goType = 11;
                break;
            case "GasPlant_Tile":
                goType = 12;
                break;
            case "Generator1_Tile":
                goType = 13;
                break;
            case "Generator2_Tile":
                goType = 14;
                break;
            case "Generator3_Tile":
                goType = 15;
                break;
            case "NuclearReactor_Tile":
                goType = 16;
                break;
            case "ThermoNuclearReactor_Tile":
                goType = 17;
                break;
            case "FusionReactor_Tile 1":
                goType = 18;
                break;
            case "Tokamak_Tile":
                goType = 19;
                break;
            case "Stellarator_Tile":
                goType = 20;
                break;
            case "SolarPlant_Tile":
                goType = 21;
                break;
            case "Office6_Tile":
                goType = 22;
                break;
            case "Office7_Tile":
                goType = 23;
                break;
            case "Generator4_Tile":
                goType = 24;
                break;
            case "UFOReactor_Tile":
                goType = 25;
                break;
            case "ArcReactor_Tile":
                goType = 26;
                break;
            default:
                goType = -1;
                break;
        }

        return goType;
    }

    private double GetLifeTime(string name, Building building)
    {
        currentLifeTime = building.lifetime;
        return currentLifeTime;
    }
    
    #endregion
}
