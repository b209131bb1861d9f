/*
 * Plays every sound effect and the looping background music through three AudioSources that it
 * creates in Start. The sources are one for most effects, one for music, and one for star sounds.
 * Other scripts reach it through Global.soundManager, which is set only after those sources exist.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour
{
    public AudioClip backgroundSfx;
    public AudioClip blockPickupSfx, blockReleaseSfx, blockResetSfx, buttonSfx;
    public AudioClip starSfx, starReduceSfx, hintSfx, win_Sfx, starAwardSfx;
    private AudioSource bgSound;
    private AudioSource sound, starSound;

    void Start()
    {
        sound = gameObject.AddComponent<AudioSource>();
        //play only background sound
        bgSound = gameObject.AddComponent<AudioSource>();
        bgSound.volume = 0.5f;
        bgSound.clip = backgroundSfx;
        bgSound.loop = true;
        // Music loops at half volume until WinSfx lowers it.
        bgSound.Play();

        // Star clips use their own source, so they can overlap other effects.
        starSound = gameObject.AddComponent<AudioSource>();

        Global.soundManager = this;
    }

    public void ButtonSfx()
    {
        sound.PlayOneShot(buttonSfx, 1.0f);
    }

    public void StarReduceSfx()
    {
        sound.PlayOneShot(starReduceSfx, 1f);
    }

    public void StarSfx()
    {
        starSound.PlayOneShot(starSfx);
    }

    public void HintSfx()
    {
        sound.PlayOneShot(hintSfx, 1.0f);
    }

    public void WinSfx()
    {
        sound.PlayOneShot(win_Sfx, 1.0f);
        // Lowers the music to 0.1 for the win sound; nothing here raises it again.
        bgSound.volume = 0.1f;
    }

    public void BlockPickupSfx()
    {
        sound.PlayOneShot(blockPickupSfx, 1f);
    }

    public void BlockReleaseSfx()
    {
        sound.PlayOneShot(blockReleaseSfx, 1f);
    }

    public void BlockResetSfx()
    {
        sound.PlayOneShot(blockResetSfx, 1f);
    }

    public void StarAwardSfx()
    {
        sound.PlayOneShot(starAwardSfx);
    }
}
