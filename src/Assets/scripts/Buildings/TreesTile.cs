/*
 * Ties a trees obstacle tile to its cell in RemoveObstaclesWindow's obstaclesPos use counts. A
 * still, unmoved tap on its own collider outside build and delete modes opens the trees window.
 * One frame after start, a cell with 4 or more uses is swapped for a grass tile; a lower count
 * sets the life bar.
 */
using System.Collections;
using Reactor;
using UnityEngine;

public class TreesTile : MonoBehaviour
{
    public GameObject lifeBar;

    private Collider2D myCollider;

    private int cellX;
    private int cellY;

    private void Awake()
    {
        myCollider = GetComponent<Collider2D>();
        // Cells are 32 units wide and centred on multiples of 32, offset by 60 so negative
        // positions index the array: x 64 gives floor(2.5) + 60 = 62, x -17 gives -1 + 60 = 59.
        cellX = (int) Mathf.Floor((transform.position.x + 16) / 32) + 60;
        cellY = (int) Mathf.Floor((transform.position.y + 16) / 32) + 60;
        TouchEvents.OnTouch += OnTouch;
    }

    private void OnDestroy()
    {
        // Unsubscribing keeps the static event from calling a destroyed tile.
        TouchEvents.OnTouch -= OnTouch;
    }

    // after one frame the obstacles window has loaded the saved uses
    private IEnumerator Start()
    {
        yield return null;

        if (RemoveObstaclesWindow.Instance.obstaclesPos[cellX, cellY] >= 4)
        {
            Instantiate(Resources.Load("Grass_Tile"), transform.position, Quaternion.identity);
            // The cell goes back into grid coordinates by removing the 60 offset.
            Grid.Instance.map.Add(new Vector2(cellX - 60, cellY - 60));
            Destroy(gameObject);
        }
        else
        {
            UpdateLifeBar();
        }
    }

    private void OnTouch(Touch touch, Collider2D hit, bool touchMoved, bool canTouch)
    {
        if (touch.phase == TouchPhase.Ended && canTouch && hit && hit == myCollider && !touchMoved
            && !Reactor.GUI.Instance.buildMode && !Reactor.GUI.Instance.deleteMode)
        {
            // -1 marks a cell without an obstacle: this one has no use yet
            if (RemoveObstaclesWindow.Instance.obstaclesPos[cellX, cellY] < 0)
            {
                RemoveObstaclesWindow.Instance.obstaclesPos[cellX, cellY] = 0;
            }
            ShowWindow();
        }
    }

    protected virtual void ShowWindow()
    {
        RemoveObstaclesWindow.Instance.ShowTreesWindow(transform.position, gameObject, transform.position);
    }

    public void UpdateLifeBar()
    {
        // Clamp keeps -1 and counts above 4 in range; 1 use gives left 0.75, a bar scaled to 0.75
        // wide and moved to x -3.125.
        float left = 1f - Mathf.Clamp(RemoveObstaclesWindow.Instance.obstaclesPos[cellX, cellY], 0, 4) / 4f;
        lifeBar.transform.localPosition = Vector2.Lerp(new Vector2(-12.5f, -12.8f), new Vector2(0f, -12.8f), left);
        lifeBar.transform.localScale = Vector2.Lerp(Vector2.up, Vector2.one, left);
    }
}
