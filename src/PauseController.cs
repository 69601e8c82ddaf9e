/*
 * Pause menu: Start picks the speaker sprite from the saved audio flag, Resume restores the game's
 * time scale and hides the menu, Restart and Exit reset time scale to 1 and load a scene, and
 * SwitchAudio toggles sound.
 */
using UnityEngine;

public class PauseController : MonoBehaviour
{
    public tk2dSprite _audioBtn;
    void Start()
    {
        if (SaveVariable._isAudio)
        {
            _audioBtn.SetSprite("shezhi_laba");
        }
        else
        {
            _audioBtn.SetSprite("shezhi_laba_off");
        }
    }

    public void Resume()
    {
        AudioController.Play("Click");
        // Resuming uses the game's own time scale rather than 1, so a sped-up game stays sped up.
        Time.timeScale = GameController.GameTimeScale;
        gameObject.SetActive(false);
    }

    public void Restart()
    {
        AudioController.Play("Click");
        Time.timeScale = 1;
        Application.LoadLevel("GamePlay");
    }

    public void Exit()
    {
        AudioController.Play("Click");
        Time.timeScale = 1;
        Application.LoadLevel("SelectHeroes");
    }

    private void SwitchAudio()
    {
        AudioController.Play("Click");
        if (!SaveVariable._isAudio)
        {
              _audioBtn.SetSprite("shezhi_laba");
              SaveVariable._isAudio = true;
              AudioController.Instance.Volume = 1;

            // Turning sound on starts the battle track only if it is not already playing.
            if (!AudioController.IsPlaying("Batlle"))
            {
                AudioController.Play("Batlle");
            }
        }
        else
        {
              _audioBtn.SetSprite("shezhi_laba_off");
              SaveVariable._isAudio = false;
              AudioController.Instance.Volume = 0;
        }
    }

}
