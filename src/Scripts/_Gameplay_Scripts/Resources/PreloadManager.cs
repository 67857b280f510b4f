using UnityEngine;
using UnityEngine.SceneManagement;

public class PreloadManager : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {
        // Loads the scene at build index 1 as soon as this starts.
        SceneManager.LoadScene(1);

    }

}
