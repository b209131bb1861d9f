/*
 * Holds the state of one level-select button, which is locked, unlocked with stars, or locked with
 * an ad offer. Levels sets the state through Lock, Unlock, SetStar and AdButton, and Execute reads
 * it when the button is pressed, either loading tgtScene or asking Levels to play a video ad.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelButton : MonoBehaviour
{
    public GameObject unlockPanelRoot;
    public GameObject lockPanelRoot;
    public GameObject starPanelRoot;
    public GameObject[] stars = new GameObject[3];
    public Levels levelScript;
    public int tgtScene;
    private bool unlocked;
    private bool adButton;

    public void Execute()
    {
        // A locked button without an ad offer does nothing.
        if (unlocked)
        {
            levelScript.LoadLevel(tgtScene);
        }
        else if (adButton)
        {
            // Lock leaves adButton as it is; only Unlock clears it.
            levelScript.ShowVideoAd();
        }
    }

    public void Lock()
    {
        lockPanelRoot.gameObject.SetActive(true);
        unlockPanelRoot.gameObject.SetActive(false);
        starPanelRoot.gameObject.SetActive(false);
        unlocked = false;
    }

    public void Unlock()
    {
        unlockPanelRoot.gameObject.SetActive(true);
        lockPanelRoot.gameObject.SetActive(false);
        starPanelRoot.gameObject.SetActive(false);
        unlocked = true;
        adButton = false;
    }

    /// <summary>
    /// Shows the unlocked and star panels but does not set unlocked; Levels calls Unlock before
    /// this.
    /// </summary>
    public void SetStar(int starCount)
    {
        unlockPanelRoot.gameObject.SetActive(true);
        lockPanelRoot.gameObject.SetActive(false);
        starPanelRoot.gameObject.SetActive(true);

        for (int i = 0; i < stars.Length; i++)
        {
            // Shows the first starCount stars. 0 hides them all, and anything at or above the array
            // length shows them all.
            stars[i].SetActive(i < starCount);
        }
    }

    public void AdButton(Sprite adSprite)
    {
        // Changes the sprite of the first Image found under the lock panel, the panel itself
        // included, and makes a press show the ad.
        Image img = lockPanelRoot.GetComponentInChildren<Image>();
        img.sprite = adSprite;
        adButton = true;
    }
}
