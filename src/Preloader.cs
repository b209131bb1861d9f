/*
 * Keeps the screen from sleeping, then loads build index 1.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Preloader : MonoBehaviour
{
    private void Start()
    {
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        SceneManager.LoadScene(1);
    }
}
