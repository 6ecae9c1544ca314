using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test gets a fresh scene from the constructor, so state changed in one case never leaks into
/// another.
/// </summary>
public class WorldTests : EngineTest
{
    private readonly BattleScene scene;
    private readonly List<string> log = new List<string>();

    public WorldTests()
    {
        scene = BattleScene.Build();
        // After this toggle the warehouse is the active structure, which is the starting point
        // every test assumes; calling it again moves the player out.
        scene.Warehouse.ToggleHouse(scene.Player);
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void A_defeat_in_the_warehouse_wakes_the_player_in_bed_at_home_with_Mia_and_frees_them_after_4_s(bool firstRescueDone)
    {
        // Destroying the first-rescue object selects the later rescue path, so MiaResgate is
        // expected active instead.
        if (firstRescueDone)
            Object.Destroy(scene.MiaPrimeiroResgate);
        // Low health lets the boar win, so the defeat path runs.
        scene.PlayerData.vidaAtual = 5f;

        scene.Play(EnermyName.Javali, new[] { 0 }, log.Add);

        Assert.Contains(log, l => l.EndsWith("Jogador foi derrotado"));
        Assert.False(scene.Warehouse.IsStructureActive());
        Assert.True(scene.House.IsStructureActive());
        Assert.Equal(scene.Bed.position, scene.Player.transform.position);
        Assert.Equal(!firstRescueDone, scene.MiaPrimeiroResgate != null && scene.MiaPrimeiroResgate.activeSelf);
        Assert.Equal(firstRescueDone, scene.MiaResgate.activeSelf);
        // A value of -1 means the player wakes facing down.
        Assert.Equal(-1f, scene.Player.GetComponent<Animator>().GetFloat("LastDirectionY"));

        // The panel closed 2 s after the battle ended; the player may walk 4 s after it.
        Input.SetAxisRaw("Horizontal", 1f);
        // At 1.9 s the movement lock still holds, so the held horizontal axis must leave the
        // player on the bed.
        EngineHost.Run(1.9f);
        Assert.Equal(scene.Bed.position, scene.Player.transform.position);
        // The extra 0.5 s passes the release point, and the held axis then moves the player right.
        EngineHost.Run(0.5f);
        Assert.True(scene.Player.transform.position.x > scene.Bed.position.x);
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void A_victory_removes_the_boar_and_completes_mission_7_only_in_the_warehouse(bool inWarehouse)
    {
        if (!inWarehouse)
            scene.Warehouse.ToggleHouse(scene.Player);
        // This strength makes the player's attack win the battle.
        scene.PlayerData.forcaBase = 100f;

        scene.Play(EnermyName.Javali, new[] { 0 }, log.Add);

        // Outside the warehouse the boar object is not removed.
        Assert.Equal(!inWarehouse, scene.Javali != null);
        Assert.Equal(inWarehouse, scene.Missions.VerificaSeMissaoTaCompleta(7));
        Assert.Equal(inWarehouse, scene.Warehouse.IsStructureActive());
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void Fleeing_ends_the_battle_before_the_enemy_acts_again_keeps_the_health_and_leaves_the_warehouse(bool inWarehouse)
    {
        if (!inWarehouse)
            scene.Warehouse.ToggleHouse(scene.Player);
        EngineHost.Run(1.1f);
        Vector3 before = scene.Player.transform.position;
        List<BattleManager.BattleResult> results = new List<BattleManager.BattleResult>();
        bool fadeShown = false;
        // The fade panel's state is read inside the handler, the moment the battle ends, rather
        // than afterwards.
        scene.Battle.OnBattleEnded += r =>
        {
            results.Add(r);
            fadeShown = scene.FadePanel.activeSelf;
        };

        scene.Play(EnermyName.Morcego, new[] { 5 }, log.Add);

        Assert.Equal(new[] { BattleManager.BattleResult.Escape }, results);
        // Exactly one enemy action appears in the log.
        Assert.Single(log, l => l.Contains("Morcego tenta usar"));
        Assert.Equal(90f, scene.PlayerData.vidaAtual);
        Assert.False(scene.Warehouse.IsStructureActive());
        // Fleeing from the warehouse moves the player to a fixed point; elsewhere the position is
        // unchanged.
        Assert.Equal(inWarehouse ? new Vector3(20f, -1f, 0f) : before, scene.Player.transform.position);
        Assert.True(fadeShown);
    }
}
