/*
 * Load builds the panel and every object the script needs, wiring them into its fields by
 * reflection. It then switches the panel on, starts the battle music and runs one frame.
 * PlayerHits and EnemyHits send the events a clip would send, with waits long enough for the
 * script's own timed steps. The tests follow a win, a loss, item use, a quicker enemy, the roar
 * buff and leaving early, checking health bars, the log, the music, scene objects and missions.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static BattleScene;

/// <summary>
/// The older BattleScript, driven as its panel's clips drive it: the test fires their events.
/// </summary>
public class OldBattleTests : EngineTest
{
    private readonly BattleScene scene;
    private GameObject panel;
    private Animator anim;
    private BattleScript battle;
    private TMP_Text log;
    private Slider enemyHealth;
    private Slider playerHealth;
    private AudioSource musicaJogo;
    private AudioSource musicaBatalha;
    private GameObject javalis;
    private GameObject casa;
    private GameObject primeiraMia;
    private GameObject mia;
    private GameObject armazem;
    private GameObject painelBlack;
    private GameObject btnsLateral;
    private GameObject biteParticle;

    public OldBattleTests()
    {
        scene = BattleScene.Build();
    }

    /// <summary>
    /// Most objects start inactive through Inactive, so the test can see the script switch them on;
    /// the armazem object starts active so the loss can be seen turning it off.
    /// </summary>
    private void Load(EnermyName enemy)
    {
        EngineHost.LoadScene(() =>
        {
            panel = Inactive("BattleScriptPanel");
            anim = panel.AddComponent<Animator>();
            battle = panel.AddComponent<BattleScript>();
            GameObject enemyImage = new GameObject("EnermyImage");
            enemyImage.AddComponent<Image>();
            enemyImage.AddComponent<Animator>();
            enemyImage.AddComponent<BattleEnermy>().SetField("particleAnim", new[] { Inactive("grount"), Inactive("hit"), biteParticle = Inactive("bite") });
            GameObject playerImage = new GameObject("PlayerImage");
            playerImage.AddComponent<Animator>();
            GameObject audio = new GameObject("Audio");
            AudioSource hit = audio.AddComponent<AudioSource>();
            musicaJogo = audio.AddComponent<AudioSource>();
            musicaBatalha = audio.AddComponent<AudioSource>();
            // Game music plays at 0.8, with a music volume of 0.8 and a general volume of 1; the
            // battle music is expected to reach 0.8 × 1.
            musicaJogo.volume = 0.8f;
            musicaJogo.Play();
            Slider musicaVolume = audio.AddComponent<Slider>();
            musicaVolume.value = 0.8f;
            Slider volumeGeral = audio.AddComponent<Slider>();
            volumeGeral.value = 1f;

            battle.SetField("javalis", javalis = new GameObject("Javalis")).SetField("inimigo", scene.Enemies[enemy])
                .SetField("enermyImageBattle", enemyImage).SetField("sliderInimigo", enemyHealth = Add<Slider>("SliderInimigo"))
                .SetField("playerImageBattle", playerImage.AddComponent<Image>()).SetField("playerScript", scene.Player)
                .SetField("playerData", scene.PlayerData).SetField("sliderPlayer", playerHealth = Add<Slider>("SliderPlayer"))
                .SetField("statusBarPlayer", scene.StatusBar).SetField("textManager", scene.Texts).SetField("anim", anim)
                .SetField("enermyNameTxtComponent", Add<TMP_Text>("Nome")).SetField("enermyLevelTxtComponent", Add<TMP_Text>("Nivel"))
                .SetField("textAtkInfo", Add<TMP_Text>("AtkInfo")).SetField("textBattleLog", log = Add<TMP_Text>("Log"))
                .SetField("textBattleSelecioneUmaOption", Add<TMP_Text>("Opcao"))
                .SetField("btnsLateral", btnsLateral = Inactive("BtnsLateral")).SetField("battleBtns", Inactive("BattleBtns"))
                .SetField("painelBlack", painelBlack = Inactive("PainelBlack")).SetField("audioHit", hit)
                .SetField("musicaJogo", musicaJogo).SetField("musicaBatalha", musicaBatalha)
                .SetField("musicaVolume", musicaVolume).SetField("volumeGeral", volumeGeral)
                .SetField("casaPlayer", casa = Inactive("Casa")).SetField("PrimeiraMiaInCasa", primeiraMia = Inactive("PrimeiraMia"))
                .SetField("miaInCasa", mia = Inactive("Mia")).SetField("armazemGameObj", armazem = new GameObject("Armazem"))
                .SetField("missionManager", scene.Missions);
            // livre starts false here; after the win the test expects vertical input to move the
            // player.
            scene.Player.SetField("livre", false);
        });
        panel.SetActive(true);
        battle.EnableBattleMusic();
        EngineHost.RunFrame(BattleScene.Frame);
    }

    private void PlayerHits()
    {
        // PlayerAtk starts the attack; half a second later the test fires the damage and
        // end-of-action events the clip would.
        battle.PlayerAtk();
        EngineHost.Run(0.5f);
        panel.SendMessage("DanoAtaquePlayer");
        panel.SendMessage("EndPlayerAction");
    }

    private void EnemyHits()
    {
        // The enemy's attack starts 1.2 s after its turn does; its clip fires the hit and the end.
        EngineHost.Run(1.3f);
        // The log must name the enemy's attack before its damage event is sent.
        Assert.Equal("Javali tenta usar Bater em Jogador", log.text);
        panel.SendMessage("DanoAtaqueInimigo");
        panel.SendMessage("EndEnermyAction");
        // A frame lets the script react to the end of the enemy's action.
        EngineHost.RunFrame(BattleScene.Frame);
    }

    [Fact]
    public void The_older_battle_runs_on_its_clips_events_to_a_victory_the_boar_quest_and_the_music_back()
    {
        // With strength 30 against Javali's 60 health, the first hit leaves 30 and the second
        // defeats it for 20 XP.
        scene.PlayerData.forcaBase = 30f;
        Load(EnermyName.Javali);
        Assert.True(btnsLateral.activeSelf);
        Assert.False(log.gameObject.activeSelf);

        PlayerHits();
        Assert.Equal(30f, enemyHealth.value);
        EnemyHits();
        // Javali's Bater takes 8 from the player's 100.
        Assert.Equal(92f, playerHealth.value);
        Assert.True(anim.GetBool("ChoiceTurn"));
        EngineHost.Run(1.5f);
        // After 1.5 s more the game music has stopped and the battle music has faded up to about
        // 0.8.
        Assert.False(musicaJogo.isPlaying);
        Assert.InRange(musicaBatalha.volume, 0.8f, 0.81f);

        PlayerHits();
        Assert.Equal("Javali foi derrotado", log.text);
        Assert.Equal(20, scene.PlayerData.xp);
        // About 2 s after the defeat text the black panel is on and the remaining 92 health is
        // saved. 2 s more close the panel, destroy the Javalis object and bring the game music
        // back.
        EngineHost.Run(2.1f);
        Assert.True(painelBlack.activeSelf);
        Assert.Equal(92f, scene.PlayerData.vidaAtual);
        EngineHost.Run(2f);
        Assert.False(panel.activeSelf);
        // A destroyed object compares equal to null, which is what the check relies on.
        Assert.True(javalis == null);
        Assert.True(musicaJogo.isPlaying);
        Assert.False(musicaBatalha.isPlaying);
        // Mission 7 is not done when the panel closes; it completes only after the player then
        // moves upward for about 2 s.
        Assert.False(scene.Missions.VerificaSeMissaoTaCompleta(7));

        Input.SetAxisRaw("Vertical", 1f);
        EngineHost.Run(2.1f);
        Assert.True(scene.Missions.VerificaSeMissaoTaCompleta(7));
        Assert.True(scene.Player.transform.position.y > 0f);
    }

    [Fact]
    public void Losing_the_older_battle_brings_the_player_home_with_full_health_and_Mia()
    {
        // At 5 health, Javali's 8-point hit defeats the player, and the turn does not go back to
        // the player.
        scene.PlayerData.vidaAtual = 5f;
        Load(EnermyName.Javali);

        PlayerHits();
        EnemyHits();
        Assert.Equal("Jogador foi derrotado", log.text);
        Assert.False(anim.GetBool("ChoiceTurn"));
        // About 4 s after the loss the player is home at full health, at a fixed point facing down
        // (LastDirectionY -1). The house is shown, the armazem object is hidden, PrimeiraMia is on
        // and Mia is off.
        EngineHost.Run(4.1f);

        Assert.Equal(100f, scene.PlayerData.vidaAtual);
        Assert.False(armazem.activeSelf);
        Assert.True(primeiraMia.activeSelf);
        Assert.False(mia.activeSelf);
        Assert.False(panel.activeSelf);
        Assert.True(casa.activeSelf);
        Assert.Equal(new Vector3(-3.6666f, 2.75f, 0f), scene.Player.transform.position);
        Assert.Equal(-1f, scene.Player.GetComponent<Animator>().GetFloat("LastDirectionY"));
    }

    /// <summary>
    /// Item 22 restores health from 50 to 100; any other id, like 7, heals 1, to 51.
    /// </summary>
    [Theory]
    [InlineData(22, 100f)]
    [InlineData(7, 51f)]
    public void Item_22_restores_all_health_any_other_heals_1_and_then_the_enemy_acts(int idItem, float health)
    {
        scene.PlayerData.vidaAtual = 50f;
        Load(EnermyName.Javali);

        // PlayerBuff takes the item id; the health bar shows the result after about 1 s, and the
        // enemy then takes its turn.
        battle.PlayerBuff(idItem);
        EngineHost.Run(1.02f);
        Assert.Equal(health, playerHealth.value);
        EngineHost.Run(1f);

        EnemyHits();
    }

    [Fact]
    public void A_quicker_piranha_waits_for_the_first_round_then_bites_by_itself_and_hands_the_turn_back()
    {
        // Piranha is quicker, yet for the first 2 s it does nothing and the player stays at 100.
        Load(EnermyName.Piranha);
        EngineHost.Run(2f);
        Assert.Equal(100f, playerHealth.value);

        // AddRound ends the first round. 1.3 s later Piranha bites on its own, with the bite
        // particle and log, and 1 s after that the player is at 94 with the choice turn back.
        battle.AddRound();
        EngineHost.Run(1.3f);
        Assert.True(biteParticle.activeSelf);
        Assert.Equal("Piranha tenta usar Morder em Jogador", log.text);
        EngineHost.Run(1f);

        Assert.Equal(94f, playerHealth.value);
        Assert.True(anim.GetBool("ChoiceTurn"));
    }

    [Fact]
    public void The_roar_adds_2_damage_a_level_to_the_next_3_hits()
    {
        Load(EnermyName.Javali);

        // The roar adds 2 a level to the next 3 hits: at level 2 Javali's 8 becomes 12 three
        // times, then 8 again, so 100 - 36 - 8 = 56.
        panel.SendMessage("UsarGrountBuff");
        for (int i = 0; i < 4; i++)
            panel.SendMessage("DanoAtaqueInimigo");

        Assert.Equal(100f - 3 * 12f - 8f, playerHealth.value);
    }

    [Fact]
    public void Leaving_by_the_close_button_keeps_the_health_and_closes_the_panel_after_2_s()
    {
        Load(EnermyName.Javali);
        PlayerHits();
        EnemyHits();

        // Closing keeps the 92 health already reached and shuts the panel between 1.9 s and 2.1 s
        // later, restarting the game music.
        battle.CloseBattelPainel();
        Assert.Equal(92f, scene.PlayerData.vidaAtual);
        EngineHost.Run(1.9f);
        Assert.True(panel.activeSelf);
        EngineHost.Run(0.2f);
        Assert.False(panel.activeSelf);
        Assert.True(musicaJogo.isPlaying);
    }
}
