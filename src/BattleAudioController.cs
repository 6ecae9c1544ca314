/*
 * Crossfades between the game and battle music tracks and plays sound effects on a single source.
 * StartBattleMusic and EndBattleMusic only set the direction flags and start the incoming track at
 * volume zero. Update then moves both volumes a step each frame until the incoming track reaches
 * the target given by the master and music sliders.
 */
using UnityEngine;
using UnityEngine.UI;

public class BattleAudioController : MonoBehaviour
{
    [Header("Sound Effects")]
    [SerializeField]
    private AudioSource audioEffect;
    
    [Header("Music")]
    [SerializeField]
    private AudioSource musicGame;
    [SerializeField]
    private AudioSource musicBattle;
    
    [Header("Volume Settings")]
    [SerializeField]
    private Slider masterVolume;
    [SerializeField]
    private Slider musicVolume;

    private bool isTransitioning;
    private bool exitingBattle;

    /// <summary>
    /// A null clip leaves the source's current clip in place, so the previous effect plays again.
    /// </summary>
    public void PlaySoundEffect(AudioClip soundEffect)
    {
        if (soundEffect != null)
        {
             audioEffect.clip = soundEffect;
        }
        audioEffect.Play();
    }

    public void StartBattleMusic()
    {
        exitingBattle = false;
        isTransitioning = true;

        // A track that is already playing keeps its current volume and fades up from there.
        if (!musicBattle.isPlaying)
        {
            musicBattle.volume = 0f;
            musicBattle.Play();
        }
    }

    public void EndBattleMusic()
    {
        exitingBattle = true;
        isTransitioning = true;

        if (!musicGame.isPlaying)
        {
            musicGame.volume = 0f;
            musicGame.Play();
        }
    }

    private void Update()
    {
        if (!isTransitioning) return;

        float targetVolume = masterVolume.value * musicVolume.value;
        // The speed is a third of the target per second, so a fade from zero takes about three
        // seconds: master 1 and music 0.6 give a target of 0.6 and a step of 0.2 per second.
        float smoothSpeed = (musicVolume.value * masterVolume.value) / 3f;

        if (!exitingBattle)
        {
            if (musicGame.volume > 0f)
            {
                musicGame.volume -= Time.deltaTime * smoothSpeed;
            }
            else if (musicGame.isPlaying)
            {
                musicGame.Stop();
            }

            if (musicBattle.volume < targetVolume)
            {
                musicBattle.volume += Time.deltaTime * smoothSpeed;
            }
            else
            {
                // The transition ends when the incoming track reaches the target.
                isTransitioning = false;
            }
        }
        else
        {
            if (musicBattle.volume > 0f)
            {
                musicBattle.volume -= Time.deltaTime * smoothSpeed;
            }
            else if (musicBattle.isPlaying)
            {
                musicBattle.Stop();
            }

            if (musicGame.volume < targetVolume)
            {
                musicGame.volume += Time.deltaTime * smoothSpeed;
            }
            else
            {
                isTransitioning = false;
            }
        }
    }
}
