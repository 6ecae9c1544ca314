/*
 * Starts a fishing battle through IniciarBatalhaComPeixe and follows its timing. After about 2 s
 * the black panel is on and the fish's level is the configured 5. About 2 s later the battle panel
 * is open with the encounter text and a 100-point enemy health bar, and the player's fishing
 * animation flag is cleared. The older BattleScript is present on the panel but disabled.
 */
using UnityEngine;
using Xunit;

public class FishingTests : EngineTest
{
    [Fact]
    public void A_catch_starts_the_battle_with_the_fish_at_its_level_behind_the_black_panel()
    {
        BattleScene scene = BattleScene.Build();
        Enermy piranha = scene.Enemies[EnermyName.Piranha];
        GameObject black = null;
        IniciarBatalhaScript pesca = null;
        EngineHost.LoadScene(() =>
        {
            // The older battle script stays on the panel, switched off.
            BattleScript older = scene.BattlePanel.AddComponent<BattleScript>();
            older.enabled = false;
            black = new GameObject("AcendeApagaPainel");
            black.SetActive(false);
            pesca = new GameObject("Pesca").AddComponent<IniciarBatalhaScript>()
                .SetField("acendeApagaPainel", black).SetField("battleScript", older).SetField("playerScript", scene.Player)
                .SetField("battleManager", scene.Battle).SetField("enemyData", piranha).SetField("enemyNivel", 5);
        });
        Animator playerAnimator = scene.Player.GetComponent<Animator>();
        playerAnimator.SetBool("Pescar", true);

        pesca.IniciarBatalhaComPeixe();
        EngineHost.Run(2.02f);
        Assert.True(black.activeSelf);
        Assert.Equal(5, piranha.nivel);
        Assert.False(scene.BattlePanel.activeSelf);
        EngineHost.Run(2f);

        Assert.True(scene.BattlePanel.activeSelf);
        Assert.Equal("Você encontrou Piranha", scene.BattleLog.text);
        Assert.Equal(100f, scene.EnemyHealth.maxValue);
        Assert.False(playerAnimator.GetBool("Pescar"));
    }
}
