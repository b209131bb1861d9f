/*
 * Runs the main menu. It restores and toggles the saved sound setting through the global
 * AudioListener volume, and fades in on start. Play fades out and loads the scene at build index
 * 2. Exit and RateUs quit the app or open a store page. Each button plays the click clip on this
 * object's AudioSource.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections;

public class MainMenu : MonoBehaviour
{
    public Image soundIcon;
    public Sprite soundOnSprite;
    public Sprite soundOffSrrite;
    public Transform playButtonBG;
    public AudioClip btnSfx;
    private AudioSource sound;
    private bool soundBool;
    public Image fadeImage;

    public void Start()
    {
        sound = GetComponent<AudioSource>();
        // The default of 1 means sound is on when nothing has been saved yet.
        soundBool = PlayerPrefs.GetInt(Prefs.soundBool, 1) == 1;
        soundIcon.sprite = soundBool ? soundOnSprite : soundOffSrrite;
        AudioListener.volume = soundBool ? 1f : 0f;
        // Writes the value back, so the key exists after the first launch.
        PlayerPrefs.SetInt(Prefs.soundBool, soundBool ? 1 : 0);

        StartCoroutine(SceneIn());
    }

    void Update()
    {
        //rotate background
        playButtonBG.Rotate(Vector3.forward * Time.deltaTime * 10f);
    }

    public void Play()
    {
        sound.PlayOneShot(btnSfx);
        // Loads build index 2 once the fade-out ends.
        StartCoroutine(SceneOut());
    }

    public void Exit()
    {
        sound.PlayOneShot(btnSfx);
        // Application.Quit has no effect in the editor, so the log line is the only sign there.
        Application.Quit();
        Debug.Log("Exit");
    }

    public void SoundToggle()
    {
        sound.PlayOneShot(btnSfx);
        soundBool = !soundBool;
        soundIcon.sprite = soundBool ? soundOnSprite : soundOffSrrite;
        // AudioListener.volume is global, so this mutes or unmutes every scene, not only this
        // menu.
        AudioListener.volume = soundBool ? 1f : 0f;
        PlayerPrefs.SetInt(Prefs.soundBool, soundBool ? 1 : 0);
    }

    public void RateUs()
    {
        sound.PlayOneShot(btnSfx);

        //open rate dialog
        Application.OpenURL("market://details?id=com.lanredex.hexablock3d");
    }

    /// <summary>
    /// Same fade-in as the level screen: 10 steps of 0.015 s to clear, then the overlay is hidden.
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

    private IEnumerator SceneOut()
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
        SceneManager.LoadScene(2);
    }
}
