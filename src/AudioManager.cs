/*
 * Scales the music and sound-effect AudioSources by their category slider times the master slider.
 * Start applies the slider values once, and the volumes change again only when one of the public
 * methods is called again, because nothing here polls the sliders.
 */
using UnityEngine;
using UnityEngine.UI;

public class AudioManager : MonoBehaviour
{
    [SerializeField]
    private Slider audioGeral;
    [SerializeField]
    private Slider audioMusica;
    [SerializeField]
    private Slider audioSoundEffect;

    [SerializeField]
    private AudioSource[] musica;
    [SerializeField]
    private AudioSource[] soundEffect;



    // Start is called before the first frame update
    void Start()
    {
        AudioGeneralAtt();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void AudioGeneralAtt()
    {
        AudioMusicaAtt();
        AudioSoudEffectAtt();
    }

    public void AudioMusicaAtt()
    {
        for (int i = 0; i < musica.Length; i++)
        {
            // Volume is the product of the two slider values: music 0.5 with master 0.8 gives 0.4.
            musica[i].volume =  (audioMusica.value * audioGeral.value);
        }
    }

    public void AudioSoudEffectAtt()
    {
        for (int i = 0; i < soundEffect.Length; i++)
        {
            soundEffect[i].volume =  (audioSoundEffect.value * audioGeral.value);
        }
    }
}
