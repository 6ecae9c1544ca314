/*
 * Drives the audio scripts through the host's simulated frames and reads the resulting AudioSource
 * state. One test follows the music crossfade into battle and back out, then plays a sound effect.
 * The other checks that each volume slider is scaled by the general slider. The stub Slider raises
 * no event when its value changes, so a change made after loading takes effect only when the
 * manager's update method is called directly.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class AudioTests : EngineTest
{
    [Fact]
    public void The_exploration_music_fades_into_the_battle_music_and_back_to_the_sliders_volume()
    {
        BattleScene scene = BattleScene.Build();

        scene.BattleAudio.StartBattleMusic();
        EngineHost.Run(1.5f);
        Assert.InRange(scene.MusicGame.volume, 0.39f, 0.41f);
        Assert.InRange(scene.MusicBattle.volume, 0.39f, 0.41f);
        EngineHost.Run(2f);
        Assert.False(scene.MusicGame.isPlaying);
        Assert.InRange(scene.MusicBattle.volume, 0.8f, 0.82f);

        scene.BattleAudio.EndBattleMusic();
        EngineHost.Run(3.5f);
        Assert.False(scene.MusicBattle.isPlaying);
        Assert.True(scene.MusicGame.isPlaying);
        Assert.InRange(scene.MusicGame.volume, 0.8f, 0.82f);

        AudioClip hit = new AudioClip();
        scene.BattleAudio.PlaySoundEffect(hit);
        Assert.Same(hit, scene.Effect.clip);
        Assert.True(scene.Effect.isPlaying);
    }

    [Fact]
    public void Each_volume_slider_sets_its_sources_times_the_general_slider()
    {
        Slider geral = null;
        AudioManager manager = null;
        AudioSource[] musicas = null;
        AudioSource efeito = null;
        EngineHost.LoadScene(() =>
        {
            GameObject go = new GameObject("Audio");
            musicas = new[] { go.AddComponent<AudioSource>(), go.AddComponent<AudioSource>() };
            efeito = go.AddComponent<AudioSource>();
            geral = go.AddComponent<Slider>();
            Slider musica = go.AddComponent<Slider>();
            Slider soundEffect = go.AddComponent<Slider>();
            geral.value = 0.8f;
            musica.value = 0.5f;
            soundEffect.value = 1f;
            manager = go.AddComponent<AudioManager>().SetField("audioGeral", geral).SetField("audioMusica", musica)
                .SetField("audioSoundEffect", soundEffect).SetField("musica", musicas).SetField("soundEffect", new[] { efeito });
        });

        // Both sliders were set while loading, so after one frame each music source holds 0.8 ×
        // 0.5 = 0.4 and the effect holds 0.8 × 1 = 0.8. Comparing to five decimals absorbs float
        // rounding in the product.
        EngineHost.RunFrame(0.02f);
        Assert.Equal(0.4f, musicas[0].volume, 5);
        Assert.Equal(0.4f, musicas[1].volume, 5);
        Assert.Equal(0.8f, efeito.volume, 5);

        geral.value = 0f;
        // With the general slider at 0, every product is 0, so the exact comparisons below hold.
        manager.AudioGeneralAtt();
        Assert.Equal(0f, musicas[0].volume);
        Assert.Equal(0f, efeito.volume);
    }
}
