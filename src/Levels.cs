/*
 * Runs the level-select screen: pages of level buttons slide sideways, each button is locked or
 * unlocked from the saved progress, and an ad can unlock the next level. Awake shows page 0,
 * applies lock and star state to every button, starts the ad check, and fades in. CheckLockAndStar
 * goes through all pages in order and numbers the buttons as one sequence, so button n maps to
 * scene firstGameScene + n. The field barValue holds the current page, from 0 to 3, and isBusy
 * blocks a new page change until the slide ends. Leaving the screen always goes through SceneOut,
 * which fades out before loading a scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections;

public class Levels : MonoBehaviour
{
    public RectTransform totalAreaRoot;
    public Scrollbar levelsScroll;
    private float barValue;
    private bool isBusy;
    private float screenWidth;
    public LevelClass[] levelClass = new LevelClass[4];
    public Text levelNameTxt;
    public Text totalLevelCompleteTxt;
    public Text totalStarAchieveTxt;
    public Transform hightlighter;
    public Sprite adSprite;
    private LevelButton tgtAdButton;
    public AudioClip btnSfx;
    public AudioClip starAwardSfx;
    private AudioSource sound;
    public Image fadeImage;

    private void Awake()
    {
        sound = GetComponent<AudioSource>();
        Global.levelScript = this;
        // With step 0 and barValue 0 this only sets the page name, without sound or movement.
        ChangeLevels(0);
        screenWidth = Screen.width;
        CheckLockAndStar();

        //check for ad script
        if (AdManager.Instance != null && PlayerPrefs.GetInt(Prefs.maxUnlockScene, 0) < Prefs.maxCompletedLevel - 1)
        {
            Debug.Log("Ad");
            if (!AdManager.Instance.IsRewardBasedVideoAdReady())
            {
                AdManager.Instance.RequestRewardBasedVideo();
            }
            StartCoroutine(WaitForAdToLoad());
        }

        StartCoroutine(SceneIn());
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Escape fades out and loads the scene at build index 1.
            StartCoroutine(SceneOut(1));
        }

        //rotate the highlighter
        hightlighter.Rotate(Vector3.forward * Time.deltaTime * 20f);
        // The scale swings between 0.95 and 1.05 at 8 radians per second, on top of a turn of 20
        // degrees per second.
        hightlighter.localScale = Vector3.one * (1f + Mathf.Sin(Time.time * 8f) * 0.05f);
    }

    public void LoadLevel(int level)
    {
        sound.PlayOneShot(btnSfx);
        // Level 0 maps to scene 3, and level n to scene 3 + n.
        StartCoroutine(SceneOut(Prefs.firstGameScene + level));
    }

    //change the player between different level
    public void ChangeLevels(int step)
    {
        // Calls made during a slide are dropped, not queued.
        if (isBusy)
        {
            return;
        }
        isBusy = true;
        StartCoroutine(ChangeValue(step));
    }

    //switch viewable stage region
    IEnumerator ChangeValue(int step)
    {
        if (step != 0)
        {
            sound.PlayOneShot(btnSfx);
        }

        float curValue = barValue;
        // The step is added to the current page, so -1 goes left and +1 goes right.
        float tgtValue = barValue + step;
        // For example, barValue 3 with step 1 stays at 3.
        tgtValue = Mathf.Clamp(tgtValue, 0, 3);
        // 20 steps with 0.01 s waits; Lerp ends at 0.95 inside the loop, and the final position is
        // set after it.
        for (int i = 0; i < 20; i++)
        {
            barValue = Mathf.Lerp(curValue, tgtValue, i / 20f);
            // Page p is shown by moving the root left p screen widths, for example to x = -2160
            // for page 2 on a 1080-wide screen.
            totalAreaRoot.position = Vector3.right * barValue * screenWidth * -1f;
            yield return new WaitForSeconds(0.01f);
        }

        barValue = tgtValue;
        // The scrollbar runs from 0 to 1, so page 2 gives 0.667.
        levelsScroll.value = barValue / 3f;
        totalAreaRoot.position = Vector3.right * barValue * screenWidth * -1f;
        levelNameTxt.text = levelClass[(int)barValue].name;
        isBusy = false;
    }

    /// <summary>
    /// Unlocks every button up to the saved maxUnlockScene index and locks the rest. It shows each
    /// unlocked button's saved stars, puts the highlighter on the newest unlocked button, and picks
    /// the button right after it as the ad target.
    /// </summary>
    private void CheckLockAndStar()
    {
        int maxUnlockScene = PlayerPrefs.GetInt(Prefs.maxUnlockScene, 0);
        int currentScene = 0;
        int totalStar = 0;
        for (int a = 0; a < levelClass.Length; a++)
        {
            for (int b = 0; b < levelClass[a].allButton.Length; b++)
            {
                if (currentScene <= maxUnlockScene)
                {
                    levelClass[a].allButton[b].Unlock();
                    // Each level's stars are saved under Prefs.star plus a four-digit index, for
                    // example 0007 for index 7.
                    int starCount = PlayerPrefs.GetInt(Prefs.star + currentScene.ToString("0000"), 0);
                    totalStar += starCount;
                    levelClass[a].allButton[b].SetStar(starCount);

                    //switch highlight object position
                    if (currentScene == maxUnlockScene)
                    {
                        //1. hightlighter would become the allbutton parent, and allbutton parent would become as allbutton sibling
                        hightlighter.SetParent(levelClass[a].allButton[b].transform);
                        // Parenting to the button and zeroing the anchored position centres the
                        // highlighter on it. SetParent keeps world position by default, so that
                        // centre is kept when the parent changes again.
                        hightlighter.GetComponent<RectTransform>().anchoredPosition = Vector3.zero;
                        hightlighter.SetParent(levelClass[a].allButton[b].transform.parent);
                        // UI siblings are drawn in order, so being first puts the highlighter
                        // behind the buttons.
                        hightlighter.SetAsFirstSibling();
                    }
                }
                else
                {
                    levelClass[a].allButton[b].Lock();
                }

                // Only the first locked button can be the ad target, and only within the level
                // count.
                if (currentScene < Prefs.maxCompletedLevel && currentScene == maxUnlockScene + 1)
                {
                    tgtAdButton = levelClass[a].allButton[b];
                }

                currentScene++;
            }
        }

        // Shows the stars earned over 3 per level, for example 45/300 for 100 levels.
        totalStarAchieveTxt.text = totalStar.ToString("00") + "/" + (Prefs.maxCompletedLevel * 3).ToString("00");
        // The saved value is an index, so index 4 shows 05/100.
        totalLevelCompleteTxt.text = (maxUnlockScene + 1).ToString("00") + "/" + Prefs.maxCompletedLevel.ToString("00");
    }

    /// <summary>
    /// Waits one frame and a further second, then marks the ad button only if a video ad is ready
    /// by then.
    /// </summary>
    private IEnumerator WaitForAdToLoad()
    {
        yield return new WaitForEndOfFrame();
        yield return new WaitForSeconds(1f);
        if (AdManager.Instance.IsRewardBasedVideoAdReady())
        {
            tgtAdButton.AdButton(adSprite);
        }
    }

    public void RewardForVideoAd()
    {
        int maxUnlockScene = PlayerPrefs.GetInt(Prefs.maxUnlockScene, 0);
        // Moves the saved progress up by one level, never past the last index; with 100 levels, 99
        // stays 99.
        int tgtScene = Mathf.Min(Prefs.maxCompletedLevel - 1, maxUnlockScene + 1);
        PlayerPrefs.SetInt(Prefs.maxUnlockScene, tgtScene);
        tgtAdButton.Unlock();
        totalLevelCompleteTxt.text = (tgtScene + 1).ToString("00") + "/" + Prefs.maxCompletedLevel.ToString("00");
        sound.PlayOneShot(starAwardSfx);
    }

    public void AdFinishWithoutReward()
    {

    }

    public void ShowVideoAd()
    {
        // Does nothing if there is no ad manager or no video ad ready.
        if (AdManager.Instance != null && AdManager.Instance.IsRewardBasedVideoAdReady())
        {
            AdManager.Instance.ShowRewardBasedVideo();
        }
    }

    /// <summary>
    /// Fades the overlay from its current alpha to clear in 10 steps of 0.015 s, then hides it.
    /// </summary>
    private IEnumerator SceneIn()
    {
        fadeImage.gameObject.SetActive(true);
        Color curColor = fadeImage.color;
        Color tgtColor = curColor;
        tgtColor.a = 0;
        for (int i = 0; i < 10; i++)
        {
            fadeImage.color = Color.Lerp(curColor, tgtColor, i / 10f);
            yield return new WaitForSeconds(0.015f);
        }
        fadeImage.color = tgtColor;
        fadeImage.gameObject.SetActive(false);
    }

    /// <summary>
    /// Fades the overlay to opaque in the same 10 steps, then loads the given build index.
    /// </summary>
    private IEnumerator SceneOut(int targetLevel)
    {
        fadeImage.gameObject.SetActive(true);
        Color curColor = fadeImage.color;
        Color tgtColor = curColor;
        tgtColor.a = 1;
        for (int i = 0; i < 10; i++)
        {
            fadeImage.color = Color.Lerp(curColor, tgtColor, i / 10f);
            yield return new WaitForSeconds(0.015f);
        }
        fadeImage.color = tgtColor;
        SceneManager.LoadScene(targetLevel);
    }
}

/// <summary>
/// One page of level buttons with its display name; the button order sets the level numbers.
/// </summary>
[System.Serializable]
public class LevelClass
{
    public string name;
    public LevelButton[] allButton;
}
