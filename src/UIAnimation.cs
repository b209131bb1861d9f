using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;

/// <summary>
/// The play scene's stars and win. A star goes every starReduceTime seconds of play, down to one;
/// Winner saves the stars kept and unlocks the next level.
/// </summary>
public class UIAnimation : MonoBehaviour
{
    public GameObject[] stars = new GameObject[3];
    public float starReduceTime = 20f;
    private int starCount = 3;
    private float timer;
    private bool isWin;

    private void Update()
    {
        if (isWin || starCount <= 1)
        {
            return;
        }
        timer += Time.deltaTime;
        if (timer >= starReduceTime)
        {
            timer = 0f;
            starCount--;
            stars[starCount].SetActive(false);
            Global.soundManager.StarReduceSfx();
        }
    }

    public void Winner()
    {
        isWin = true;
        Global.soundManager.WinSfx();
        StartCoroutine(StarsIn());

        //a higher saved count stays
        int level = SceneManager.GetActiveScene().buildIndex - Prefs.firstGameScene;
        string starKey = Prefs.star + level.ToString("0000");
        if (starCount > PlayerPrefs.GetInt(starKey, 0))
        {
            PlayerPrefs.SetInt(starKey, starCount);
        }
        int nextLevel = Mathf.Min(level + 1, Prefs.maxCompletedLevel - 1);
        if (nextLevel > PlayerPrefs.GetInt(Prefs.maxUnlockScene, 0))
        {
            PlayerPrefs.SetInt(Prefs.maxUnlockScene, nextLevel);
        }
    }

    private IEnumerator StarsIn()
    {
        for (int i = 0; i < starCount; i++)
        {
            yield return new WaitForSeconds(0.3f);
            Global.soundManager.StarSfx();
        }
    }

    //no hints left: a rewarded video adds some
    public void CommonToAd()
    {
        if (!AdManager.Instance.IsRewardBasedVideoAdReady())
        {
            AdManager.Instance.RequestRewardBasedVideo();
        }
        AdManager.Instance.ShowRewardBasedVideo();
    }
}
