/*
 * Keeps a UI button locked until the ResearchGUI.Instance.unlockedTech entry at unlockNumber reads
 * 1, checking every frame. A locked button is not interactable and shows its first child;
 * unlocking hides that child.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonBlockingScript : MonoBehaviour {

    public int unlockNumber;

    bool locked;

    Button button;
    GameObject buttonChild;

    // Use this for initialization
    void Awake ()
    {
        button = GetComponent<Button>();
        buttonChild = transform.GetChild(0).gameObject;
	}

    void Start()
    {
        locked = true;
        LockButton();
    }
	
	// Update is called once per frame
	void Update () {
        // The locked flag limits each switch to one call per change. Values other than 0 or 1
        // leave the button as it is.
        if (ResearchGUI.Instance.unlockedTech[unlockNumber] == 1 && locked)
        {
            UnlockButton();
        }
        else if (ResearchGUI.Instance.unlockedTech[unlockNumber] == 0 && !locked) {
            LockButton();
        }
	}

    public void LockButton()
    {
        locked = true;
        button.interactable = false;
        buttonChild.SetActive(true);
    }

    public void UnlockButton()
    {
        locked = false;
        button.interactable = true;
        buttonChild.SetActive(false);
    }
}
