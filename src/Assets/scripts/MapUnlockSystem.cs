/*
 * Tracks which of nine map areas are unlocked, shows the unlock panels, and charges in-game money
 * or hands off to in-app purchases. Awake builds an all-locked nine-entry list and the price
 * table. Start then overwrites the list from GameData, and CheckUnlockedAreas shows or hides each
 * area object and its button and reports achievements. The panel methods share currentAreaNumber:
 * UnlockArea or UnlockSpecialArea set it, the buy methods read it, and the exit methods reset it
 * to -1.
 */
using System.Collections.Generic;
using DG.Tweening;
using Reactor;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class MapUnlockSystem : MonoBehaviour
{
    public static MapUnlockSystem Instance;

    //Índices levados em consideração:

    //Index 0 -> Map 1-1
    //Index 1 -> Map 1-2
    //Index 2 -> Map 1-3
    //Index 3 -> Map 1-4
    //Index 4 -> Map 2-1
    //Index 5 -> Map 2-2
    //Index 6 -> Map 2-3
    //Index 7 -> Map 2-4
    //Index 8 -> Map 3

    //Índice 8 é uma exceção, sendo o Mapa 3 que é desbloqueado apenas por IAP.
    public List<int> unlockedAreas;

    /// <summary>
    /// Money price per area, indexed like unlockedAreas and filled by DefineUnlockPrices in Awake.
    /// </summary>
    private List<double> unlockPrices;

    //Lista sequencial com todas as ilhas
    public List<GameObject> areas;
    public List<GameObject> unlockButtons;

    /// <summary>
    /// -1 means no panel targets an area; UnlockAreaByMoney indexes unlockPrices with it, so
    /// UnlockArea must set it first.
    /// </summary>
    int currentAreaNumber = -1;

    public GameObject unlockPanel;
    public GameObject unlockSpecialPanel;

    public TextMeshProUGUI unlockPriceText;
    public Text mapIAPPriceText;

    public Animator specialMPanelAnim;
    public Animator mapPanelAnim;

    void Awake()
    {
        Instance = this;

        //Recebendo componente de animação de cada painel.
        specialMPanelAnim = this.unlockSpecialPanel.GetComponent<Animator>();
        mapPanelAnim = this.unlockPanel.GetComponent<Animator>();

        // Nine zero entries exist from Awake on, so indices 0 to 8 can be read before Start loads
        // saved values.
        unlockedAreas = new List<int>();

        for (var i = 0; i < 9; i++)
            unlockedAreas.Add(0);

        DefineUnlockPrices();
    }

    void Start()
    {
        Load();
    }

    public void Save()
    {
        for (var i = 0; i < 9; i++)
            GameData.data.unlockedAreas[i] = unlockedAreas[i];

        GameData.data.NewSave();
    }

    void Load()
    {
        for (var i = 0; i < 9; i++)
        {
            // GameData.data.unlockedAreas must hold at least nine entries.
            unlockedAreas[i] = GameData.data.unlockedAreas[i];
        }

        CheckUnlockedAreas();
    }

    #region UI Panel Logic

    //Método para desbloquear mapa por dinheiro.
    public void UnlockArea(int areaNumber)
    {
        this.currentAreaNumber = areaNumber;
        this.mapPanelAnim.SetTrigger("Show");
        // Area 0 uses the bare id and other areas append their index, so area 5 gives
        // "MapPurchase5".
        var prize = FindObjectOfType<MyIAPManager>().LocalizedPrize(areaNumber > 0 ? "MapPurchase" + areaNumber : "MapPurchase");
        // An empty localized price makes the IAP label show the money price; right-to-left
        // languages get the price reshaped by FixTMProText.
        if (prize != System.String.Empty)
        {
            mapIAPPriceText.text = StatsManager.languageManager.CurrentlyLoadedCulture.isRightToLeft ? FixTMProText.Fix(prize) : prize;
        }
        else
        {
            mapIAPPriceText.text = Reactor.GUI.Instance.IntegerSystem(unlockPrices[currentAreaNumber], true);
        }
        this.unlockPriceText.text = Reactor.GUI.Instance.IntegerSystem(unlockPrices[currentAreaNumber], true);
    }

    public void UnlockAreaByIAP()
    {
        MyIAPManager.Instance.Buy_MapPurchase(currentAreaNumber);
    }


    //Método para desbloquear mapa especial por IAP.
    public void UnlockSpecialArea()
    {
        this.currentAreaNumber = 8;
        this.specialMPanelAnim.SetTrigger("Show");
    }

    public void UnlockSpecialAreaIAP()
    {
        MyIAPManager.Instance.Buy_SpecialMap();
        // The index is cleared right after the purchase starts; the special panel itself is not
        // hidden here.
        currentAreaNumber = -1;
    }


    public void UnlockAreaByMoney()
    {
        // Example: with area 0 priced at 1,000,000, a balance of 1,200,000 leaves 200,000 and
        // marks the area 1.
        if (StatsManager.Instance.money >= this.unlockPrices[this.currentAreaNumber])
        {
            StatsManager.Instance.money -= this.unlockPrices[this.currentAreaNumber];
            this.unlockedAreas[this.currentAreaNumber] = 1;
            // Must follow the writes above because it resets currentAreaNumber to -1; the refresh
            // then hides the area and its button before the state is saved.
            this.ExitUnlockAreaPanel();
            this.CheckUnlockedAreas();
            this.Save();
        }
        else
        {
            StartCoroutine(Reactor.GUI.Instance.ShowMessage(StatsManager.languageManager.GetTextValue("STRING_MESSAGES_NOTENOUGHMONEY").ToUpper()));
        }
    }


    public void ExitUnlockAreaPanel()
    {
        this.currentAreaNumber = -1;
        this.mapPanelAnim.SetTrigger("Hide");
    }

    public void ExitSpecialAreaPanel()
    {
        this.currentAreaNumber = -1;
        this.specialMPanelAnim.SetTrigger("Hide");
    }

    #endregion

    #region Unlock Areas Setup

    void DefineUnlockPrices()
    {
        unlockPrices = new List<double>();

        unlockPrices.Add(1000000);
        unlockPrices.Add(100000000000);
        unlockPrices.Add(100000000000000);
        unlockPrices.Add(1000000000000000);
        unlockPrices.Add(60000000000000000);
        unlockPrices.Add(1500000000000000000);
        // Values past the 64-bit integer range need the d suffix to compile as double literals.
        unlockPrices.Add(20000000000000000000d);
        unlockPrices.Add(800000000000000000000d);
        unlockPrices.Add(5000000000000000000000000000000000000000000000000000000000000d);
    }

    public void CheckUnlockedAreas()
    {
        int areasUnlocked = 0;

        for (var index = 0; index < 9; index++)
        {
            // Only the value 1 counts as unlocked; any other value shows the area object and its
            // button again.
            if (unlockedAreas[index] == 1)
            {
                areasUnlocked++;

                //Desativando o mapa selecionado e seus botões.
                areas[index].SetActive(false);
                unlockButtons[index].SetActive(false);

                // Achievement Unlock Second Island
                SocialPlatforms.Instance.ReportAchievement(SocialPlatforms.Instance.ACHV_UNLOCK_SECOND_ISLAND);

                if (index == 8) // Achievement Unlock Special Island
                    SocialPlatforms.Instance.ReportAchievement(SocialPlatforms.Instance.ACHV_UNLOCK_SPECIAL_ISLAND);
            }
            else
            {
                //Ativando o mapa selecionado e seus botões.
                areas[index].SetActive(true);
                unlockButtons[index].SetActive(true);
            }
        }

        // Counts all nine indices, the special map included, so any eight unlocked areas qualify.
        if (areasUnlocked >= 8) // Achievement Unlock 8 Islands
        {
            SocialPlatforms.Instance.ReportAchievement(SocialPlatforms.Instance.ACHV_UNLOCK_ALL_ISLANDS);
        }
    }

    #endregion

}
