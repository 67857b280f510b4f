/// <summary>
/// A TreesTile whose tap window is the mountains removal window, given this tile's position and
/// object.
/// </summary>
public class MountainsTile : TreesTile
{
    protected override void ShowWindow()
    {
        RemoveObstaclesWindow.Instance.ShowMountainsWindow(transform.position, gameObject, transform.position);
    }
}
