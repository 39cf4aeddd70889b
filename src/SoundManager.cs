/*
 * Plays game sound effects and keeps the sound button sprite in step with the global on/off flag.
 * Each Play method first checks SoundProperty.isActive, then plays a clip as a one-shot on
 * audioSourceSettle, using the other sources only to hold clips. The circle-collision sound is the
 * exception and plays on its own source.
 */
using UnityEngine;
using UnityEngine.UI;

public class SoundManager : MonoBehaviour
{
    [SerializeField] private Image SoundButton;
    [SerializeField] Sprite spriteSoundOn;
    [SerializeField] Sprite spriteSoundOff;
    [SerializeField]
    private AudioSource audioSourceSettle;
    [SerializeField]
    private AudioSource audioSourceIntro;
    [SerializeField]
    private AudioSource audioSourceCirclePop;
    [SerializeField]
    private AudioSource audioSourceCircleCollision;
    [SerializeField]
    private AudioSource audioSourceClickUI;
    [SerializeField]
    private AudioSource audioSourceDie;
    [SerializeField]
    private AudioSource audioSourceCountdown;

    public void PlaySoundIntro()
    {
        if (SoundProperty.isActive)
        {
            audioSourceSettle.PlayOneShot(audioSourceIntro.clip);
        }
    }

    public void PlaySoundCirclePop() {
        if (SoundProperty.isActive)
        {
            audioSourceSettle.PlayOneShot(audioSourceCirclePop.clip);
        }
    }

    public void PlaySoundClickUI() {

        if (SoundProperty.isActive)
        {
            audioSourceSettle.PlayOneShot(audioSourceClickUI.clip);
        }
    }

    public void PlaySoundDie() {
        if (SoundProperty.isActive)
        {
            audioSourceSettle.PlayOneShot(audioSourceDie.clip);
        }
    }

    public void PlaySoundCountdown() {
        if (SoundProperty.isActive)
        {
            audioSourceSettle.PlayOneShot(audioSourceCountdown.clip);
        }
    }

    public void PlaySoundSettle()
    {
        if (SoundProperty.isActive)
        {
            audioSourceSettle.PlayOneShot(audioSourceSettle.clip);
        }
    }

    public void PlaySoundCircleCollision()
    {
        if (SoundProperty.isActive)
        {       
            // Unlike the others, this plays on its own source.
            audioSourceCircleCollision.PlayOneShot(audioSourceCircleCollision.clip);
        }
    }

    public void SoundToggle() {
        if (SoundProperty.isActive) {
            SoundProperty.InActivate();
        } else {
            SoundProperty.Activate();
            // The click sound plays after Activate, so it passes the isActive check; turning sound
            // off plays nothing.
            PlaySoundClickUI();
        }
    }

    /// <summary>
    /// Applied every frame, so changes made through SoundProperty anywhere update the button; a
    /// scene without the button skips this.
    /// </summary>
    void Update() {
        if (SoundButton != null) {
            if (SoundProperty.isActive)
                SoundButton.sprite = spriteSoundOn;
            else
                SoundButton.sprite = spriteSoundOff;
        }
    }
}
