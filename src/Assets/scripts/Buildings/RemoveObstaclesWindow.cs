/*
 * Drives the popup for clearing a tree or mountain tile. A Show method maps the tile's world
 * position to a cell of the 120 by 120 obstaclesPos grid, shows that cell's use count out of 4 and
 * enables the use button only when the matching cooldown is zero. UseButton adds one use, restarts
 * that cooldown at 3600 and starts its countdown coroutine. The use that brings the count to 4 or
 * more swaps the tile for a grass tile, adds the cell to Grid.Instance.map and saves the grid into
 * GameData. The two cooldowns are shared by all tiles of a kind, while use counts are kept per
 * cell.
 */
using System.Collections;
using Reactor;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class RemoveObstaclesWindow : MonoBehaviour
{
    public static int obstaclesCount;

    /// <summary>
    /// Set in Awake; other scripts reach the most recently awakened window through it.
    /// </summary>
    public static RemoveObstaclesWindow Instance;

    public GameObject removeObstaclesWindowCanvas;
    public GameObject iconWindow;
    public GameObject iconButton;
    private Image iconWindowImg;
    private Image iconButtonImg;

    public GameObject mountainsTitleText;
    public GameObject treesTitleText;

    /// <summary>
    /// Cooldown in seconds. Start begins counting down from this value, so with the default 3600
    /// the use button stays disabled for the first hour after the scene starts.
    /// </summary>
    public int dynamiteTimer = 3600;
    public int axeTimer = 3600;
    public TextMeshProUGUI usageTxt;
    public TextMeshProUGUI axeTimeTxt;
    public TextMeshProUGUI dynamiteTimeTxt;
    public TextMeshProUGUI useTxt;

    public Sprite dynamiteSprite;
    public Sprite axeSprite;

    /// <summary>
    /// Use count per cell, indexed by tile position plus 60 on each axis, so tile positions -60 to
    /// 59 fit. Awake fills it with -1 and Load then copies the saved values over every cell.
    /// </summary>
    public int[,] obstaclesPos = new int[120, 120];

    public Button useButton;

    /// <summary>
    /// Position and tile from the last Show call; UseButton acts on these, so a Show call must come
    /// before it.
    /// </summary>
    private Vector2 currentCoordinates;
    private GameObject currentTile;

    /// <summary>
    /// Chooses the axe branch (true) or the dynamite branch (false) in UseButton.
    /// </summary>
    private bool treesWindow;

    /// <summary>
    /// Grid indices of the current tile, already shifted by 60.
    /// </summary>
    private int actualInstPositionX;
    private int actualInstPositionY;


    private void Awake()
    {
        Instance = this;
        iconWindowImg = iconWindow.GetComponent<Image>();
        iconButtonImg = iconButton.GetComponent<Image>();

        for (var x = 0; x < 120; x++)
        {
            for (var y = 0; y < 120; y++)
            {
                obstaclesPos[x, y] = -1;
            }
        }
    }

    private void Start()
    {
        Load();

        // Each coroutine ends once its timer reaches zero; UseButton starts a new one after
        // resetting the timer.
        StartCoroutine(AxeCounter());
        StartCoroutine(DynamiteCounter());
    }
    /// <summary>
    /// Copies the whole grid into GameData.data, which must be at least 120 by 120; here it runs
    /// each time an obstacle is cleared.
    /// </summary>
    public void Save()
    {
        for (var x = 0; x < 120; x++)
        {
            for (var y = 0; y < 120; y++)
            {
                GameData.data.obstaclesPositions[x, y] = obstaclesPos[x, y];
            }
        }
    }

    private void Load()
    {
        for (var x = 0; x < 120; x++)
        {
            for (var y = 0; y < 120; y++)
            {
                obstaclesPos[x, y] = GameData.data.obstaclesPositions[x, y];
            }
        }
    }
    

    public void ShowMountainsWindow(Vector2 coordinates, GameObject tile, Vector2 windowPosition)
    {
        currentCoordinates = coordinates;
        // World position to cell index: shift by half a 32-unit tile, divide by 32, floor, then
        // add 60. Example: x = 64 gives floor(80 / 32) = 2, so index 62; x = -16 gives 0, so index
        // 60. Tiles outside -60..59 index past the array and throw.
        actualInstPositionX = (int) Mathf.Floor((currentCoordinates.x + 16) / 32);
        actualInstPositionY = (int) Mathf.Floor((currentCoordinates.y + 16) / 32);
        actualInstPositionX += 60;
        actualInstPositionY += 60;
        treesWindow = false;

        currentTile = tile;

        usageTxt.text = obstaclesPos[actualInstPositionX, actualInstPositionY] + "/4";

        mountainsTitleText.SetActive(true);
        treesTitleText.SetActive(false);

        iconWindowImg.sprite = dynamiteSprite;
        iconButtonImg.sprite = dynamiteSprite;

        // While the shared dynamite cooldown runs, only its countdown is shown and the button
        // stays disabled.
        if (dynamiteTimer > 0)
        {
            useButton.interactable = false;
            useTxt.gameObject.SetActive(false);
            axeTimeTxt.gameObject.SetActive(false);
            dynamiteTimeTxt.gameObject.SetActive(true);
        }
        else
        {
            // Clamped to zero and the hidden label preset to 60:00, so it reads full time until
            // the next countdown's first tick.
            dynamiteTimer = 0;
            dynamiteTimeTxt.text = "60:00";
            useButton.interactable = true;
            useTxt.gameObject.SetActive(true);
            axeTimeTxt.gameObject.SetActive(false);
            dynamiteTimeTxt.gameObject.SetActive(false);
        }

        // The canvas is placed 60 units above the given window position.
        removeObstaclesWindowCanvas.transform.position = new Vector2(windowPosition.x, windowPosition.y + 60);
        removeObstaclesWindowCanvas.SetActive(true);

    }

    public void ShowTreesWindow(Vector2 coordinates, GameObject tile, Vector2 windowPosition)
    {
        currentCoordinates = coordinates;
        actualInstPositionX = (int) Mathf.Floor((currentCoordinates.x + 16) / 32);
        actualInstPositionY = (int) Mathf.Floor((currentCoordinates.y + 16) / 32);
        actualInstPositionX += 60;
        actualInstPositionY += 60;
        treesWindow = true;

        currentTile = tile;

        usageTxt.text = obstaclesPos[actualInstPositionX, actualInstPositionY] + "/4";

        mountainsTitleText.SetActive(false);
        treesTitleText.SetActive(true);

        iconWindowImg.sprite = axeSprite;
        iconButtonImg.sprite = axeSprite;

        if (axeTimer > 0)
        {
            useButton.interactable = false;
            useTxt.gameObject.SetActive(false);
            axeTimeTxt.gameObject.SetActive(true);
            dynamiteTimeTxt.gameObject.SetActive(false);
        }
        else
        {
            axeTimer = 0;
            axeTimeTxt.text = "60:00";
            useButton.interactable = true;
            useTxt.gameObject.SetActive(true);
            axeTimeTxt.gameObject.SetActive(false);
            dynamiteTimeTxt.gameObject.SetActive(false);
        }
        removeObstaclesWindowCanvas.transform.position = new Vector2(windowPosition.x, windowPosition.y + 60);
        removeObstaclesWindowCanvas.SetActive(true);

    }

    public void UseButton()
    {
        // The use is counted before the threshold check, so the click that reaches 4 clears the
        // tile.
        obstaclesPos[actualInstPositionX, actualInstPositionY] += 1;
        if (treesWindow)
        {
            if (obstaclesPos[actualInstPositionX, actualInstPositionY] >= 4)
            {
                // Clearing: a Grass_Tile from Resources is placed at the same world position, the
                // cell's tile position (index minus 60) is added to the grid map, the obstacle is
                // destroyed and the grid saved.
                HideWindow();

                Instantiate(Resources.Load("Grass_Tile"), currentCoordinates, Quaternion.identity);

                Grid.Instance.map.Add(new Vector2(actualInstPositionX - 60, actualInstPositionY - 60));
                Destroy(currentTile);
                Save();
            }
            usageTxt.text = obstaclesPos[actualInstPositionX, actualInstPositionY] + "/4";
            useTxt.gameObject.SetActive(false);
            axeTimeTxt.gameObject.SetActive(true);
            // Restarts the shared axe cooldown. A new AxeCounter is needed because the previous
            // one ended when the timer reached zero.
            axeTimer = 3600;

            useButton.interactable = false;
            StartCoroutine(AxeCounter());
            

            // Unity destroys objects at the end of the frame, so on the clearing use currentTile
            // still answers GetComponent here.
            currentTile.GetComponent<TreesTile>().UpdateLifeBar();
        }
        else
        {
            if (obstaclesPos[actualInstPositionX, actualInstPositionY] >= 4)
            {
                HideWindow();

                Instantiate(Resources.Load("Grass_Tile"), currentCoordinates, Quaternion.identity);

                Grid.Instance.map.Add(new Vector2(actualInstPositionX - 60, actualInstPositionY - 60));
                Destroy(currentTile);
                Save();
            }
            usageTxt.text = obstaclesPos[actualInstPositionX, actualInstPositionY] + "/4";
            useTxt.gameObject.SetActive(false);
            dynamiteTimeTxt.gameObject.SetActive(true);
            dynamiteTimer = 3600;

            useButton.interactable = false;
            StartCoroutine(DynamiteCounter());
            currentTile.GetComponent<MountainsTile>().UpdateLifeBar();
        }
    }

    public void HideWindow()
    {
        removeObstaclesWindowCanvas.SetActive(false);
    }

    /// <summary>
    /// Ticks once per second: decrements, then shows the rest as mm:ss. Example: 3599 gives 59
    /// minutes and 59 seconds, shown as 59:59. At zero it re-enables the button and the use label,
    /// and the loop ends.
    /// </summary>
    IEnumerator DynamiteCounter()
    {
        while (dynamiteTimer > 0)
        {
            yield return new WaitForSeconds(1.0f);
            dynamiteTimer--;

            // dynamiteTimer / 60 is already integer division, so Floor leaves the value unchanged.
            float minutes = Mathf.Floor(dynamiteTimer / 60);
            float seconds = dynamiteTimer % 60;

            dynamiteTimeTxt.text = minutes.ToString("00") + ":" + seconds.ToString("00");
            if (dynamiteTimer <= 0)
            {
                useButton.interactable = true;
                useTxt.gameObject.SetActive(true);
                dynamiteTimeTxt.gameObject.SetActive(false);
            }
            
        }

    }

    /// <summary>
    /// Same per-second countdown for the axe; at zero it also clamps axeTimer to 0.
    /// </summary>
    IEnumerator AxeCounter()
    {
        while (axeTimer > 0)
        {
            yield return new WaitForSeconds(1.0f);
            axeTimer--;

            float minutes = Mathf.Floor(axeTimer / 60);
            float seconds = axeTimer % 60;

            axeTimeTxt.text = minutes.ToString("00") + ":" + seconds.ToString("00");
            if (axeTimer <= 0)
            {
                axeTimer = 0;
                useButton.interactable = true;
                useTxt.gameObject.SetActive(true);
                axeTimeTxt.gameObject.SetActive(false);
            }
        }
    }
}
