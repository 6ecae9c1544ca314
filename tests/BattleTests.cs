/*
 * Drives whole battles and their parts against the scene that BattleScene.Build assembles. It
 * covers full fights through scene.Play, damage sums on BattleCombatSystem, the enemy's skill
 * choice, buff timing on BattleUnit, skill execution timed by the engine clock, turn order in
 * TurnSystem and loot from DropLoot. The log and the list of results are fields set up per test,
 * so they start empty each time. Several tests change the scene's player or enemy data first, and
 * units built afterwards carry those changes.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class BattleTests : EngineTest
{
    private readonly BattleScene scene;
    private readonly List<string> log = new List<string>();
    private readonly List<BattleManager.BattleResult> results = new List<BattleManager.BattleResult>();

    public BattleTests()
    {
        scene = BattleScene.Build();
        // Each battle end is appended to results, so the victory test can require exactly one
        // result, a victory.
        scene.Battle.OnBattleEnded += results.Add;
    }

    private BattleUnit PlayerUnit()
    {
        BattleUnit unit = new BattleUnit();
        unit.InitializeFromPlayer(scene.PlayerData);
        return unit;
    }

    private BattleUnit EnemyUnit(EnermyName name)
    {
        BattleUnit unit = new BattleUnit();
        unit.InitializeFromEnemy(scene.Enemies[name]);
        return unit;
    }

    /// <summary>
    /// Collects, in log order, what one unit tried to use: 11 is the length of "tenta usar ", so
    /// each entry is the rest of the line from the skill name on.
    /// </summary>
    private List<string> ActionsOf(string unit) =>
        log.Where(l => l.Contains(unit + " tenta usar ")).Select(l => l.Substring(l.IndexOf("tenta usar ") + 11)).ToList();

    [Fact]
    public void A_battle_goes_turn_by_turn_to_a_victory_with_xp_loot_mission_and_the_panel_closing()
    {
        // Strength 60 makes a player hit worth 60, so the log must show Dourado's 120 health down
        // to 60.
        scene.PlayerData.forcaBase = 60f;

        scene.Play(EnermyName.Dourado, new[] { 0 }, log.Add);

        Assert.Equal(new[] { BattleManager.BattleResult.Victory }, results);
        // Dourado's agility (3 x level 3) beats the player's 6, so it acts first.
        Assert.True(log.FindIndex(l => l.Contains("Dourado tenta usar")) < log.FindIndex(l => l.Contains("Jogador tenta usar Bater")));
        Assert.Contains(log, l => l.EndsWith("enemy 60/120"));
        Assert.EndsWith("Dourado foi derrotado", log.Last(l => !l.Contains("health")));
        Assert.Equal(50, scene.PlayerData.xp);
        // Hotbar slot 0 starts with three Maca items (the loot test keeps it at 3), so a count of
        // 4 to 6 means the win added one to three to that stack.
        Assert.InRange(scene.Inventory.Hotbar.GetInventory().Slots[0].Amount, 4, 6);
        Assert.True(scene.Missions.VerificaSeMissaoTaCompleta(13));
        Assert.True(scene.PlayerData.vidaAtual < 100f);
        // The health slider must end equal to the stored player health, so the result is written
        // back to both.
        Assert.Equal(scene.PlayerHealth.value, scene.PlayerData.vidaAtual);
        Assert.False(scene.BattlePanel.activeSelf);
        Assert.False(scene.Battle.IsInBattle);
    }

    /// <summary>
    /// Player strength is 10 and agility 6 (see the buff and victory tests). Bater gives 10, Morder
    /// doubles strength to 20, and BaterRapido adds agility for 10 + 6 = 16. Morder against defense
    /// 25 gives 20 - 25 = -5, raised to the floor of 1.
    /// </summary>
    [Theory]
    [InlineData("Bater", 0f, 10)]
    [InlineData("Morder", 0f, 20)]
    [InlineData("BaterRapido", 0f, 16)]
    [InlineData("Morder", 25f, 1)]
    public void Damage_is_strength_doubled_by_Morder_plus_agility_for_BaterRapido_less_defense_and_at_least_1(string skillName, float defense, int expected)
    {
        BattleUnit defender = EnemyUnit(EnermyName.Javali);
        defender.Defense = defense;

        // Only the defender's defense is changed; the attacker is a fresh player unit, so its
        // stats come straight from the scene's player data.
        Assert.Equal(expected, new BattleCombatSystem().CalculateDamage(PlayerUnit(), defender, scene.PlayerData.skills.First(s => s.SkillName == skillName)));
    }

    [Fact]
    public void The_enemy_skips_a_buff_that_is_still_on_and_a_heal_at_full_health()
    {
        // Indexes 0 and 3 of the player's skills are Bater and Grunhido; the same SkillData
        // objects go into the enemy's list, so the weight changes reach the player too.
        SkillData grunhido = scene.PlayerData.skills[3];
        SkillData bater = scene.PlayerData.skills[0];
        SkillData cura = ScriptableObject.CreateInstance<SkillData>();
        cura.SkillName = "Cura";
        cura.Type = SkillType.Heal;
        // Cura and Grunhido weigh 1000 against Bater's 1, so Bater is picked only when both are
        // ruled out: Cura because Morcego is at full health, and Grunhido on the second turn
        // because its buff is still running.
        cura.BaseWeight = 1000;
        cura.Value = 10f;
        grunhido.BaseWeight = 1000;
        bater.BaseWeight = 1;
        scene.Enemies[EnermyName.Morcego].skills = new List<SkillData> { cura, grunhido, bater };

        scene.Play(EnermyName.Morcego, new[] { 3, 5 }, log.Add);

        Assert.Equal(new[] { "Grunhido", "Bater" }, ActionsOf("Morcego"));
    }

    [Fact]
    public void A_buff_used_again_lasts_longer_instead_of_stacking_then_wears_off()
    {
        BattleUnit unit = PlayerUnit();
        SkillData grunhido = scene.PlayerData.skills[3];

        // Applying the same skill again must extend the effect, not add a second one: strength
        // stays at 20 rather than 30.
        unit.ApplyStatusEffect(new StatusEffect(grunhido));
        unit.ApplyStatusEffect(new StatusEffect(grunhido));
        // Five turn ticks keep the buff on; the sixth removes it and strength falls back to the
        // base 10.
        for (int turn = 0; turn < 5; turn++)
        {
            Assert.Equal(20f, unit.FinalStrength);
            unit.ProcessTurnEffects();
        }
        Assert.True(unit.HasActiveBuff(grunhido));
        unit.ProcessTurnEffects();

        Assert.Equal(10f, unit.FinalStrength);
        Assert.False(unit.HasActiveBuff(grunhido));
    }

    [Fact]
    public void A_skill_plays_its_animation_particle_and_sound_and_lands_with_the_hit_by_its_type()
    {
        BattleUnit player = PlayerUnit();
        BattleUnit enemy = EnemyUnit(EnermyName.Javali);
        BattleSkillExecutor executor = new BattleSkillExecutor(new BattleCombatSystem());
        SkillData morder = scene.PlayerData.skills[2];
        SkillData cura = ScriptableObject.CreateInstance<SkillData>();
        cura.Type = SkillType.Heal;
        cura.Value = 15f;

        // The mission manager serves as the MonoBehaviour that runs the coroutine. Particle and
        // sound start at once, while the damage lands between 0.48 s and 0.52 s, taking Javali
        // from 60 to 40 with Morder's 20.
        scene.Missions.StartCoroutine(executor.ExecuteSkill(morder, player, enemy, scene.PlayerUnitView, scene.BattleAudio));
        Assert.True(scene.Particles[2].activeSelf);
        Assert.Same(morder.SoundEffect, scene.Effect.clip);
        Assert.True(scene.Effect.isPlaying);
        EngineHost.Run(0.48f);
        Assert.Equal(60f, enemy.CurrentHealth);
        EngineHost.Run(0.04f);
        Assert.Equal(40f, enemy.CurrentHealth);

        // A buff skill applies its status effect on the same timing: after 0.52 s strength has
        // gone from 10 to 20.
        scene.Missions.StartCoroutine(executor.ExecuteSkill(scene.PlayerData.skills[3], player, enemy, scene.PlayerUnitView, scene.BattleAudio));
        EngineHost.Run(0.52f);
        Assert.Equal(20f, player.FinalStrength);

        // Health 100 - 30 = 70, and the heal's Value of 15 brings it to 85.
        player.TakeDamage(30f);
        scene.Missions.StartCoroutine(executor.ExecuteSkill(cura, player, enemy, scene.PlayerUnitView, scene.BattleAudio));
        EngineHost.Run(0.52f);
        Assert.Equal(85f, player.CurrentHealth);
    }

    [Fact]
    public void The_quicker_unit_starts_a_tie_goes_to_the_player_and_no_turn_follows_a_stop()
    {
        BattleUnit player = PlayerUnit();
        // Agility is this value times the level (3 x 3 for Dourado), so at level 2 Javali's 3 ties
        // the player's 6, and the tie goes to the player.
        scene.Enemies[EnermyName.Javali].agilidade = 3f;

        TurnSystem turns = new TurnSystem();
        List<bool> changes = new List<bool>();
        int enemyTurns = 0;
        turns.OnTurnChanged += changes.Add;
        turns.OnEnemyTurn += () => enemyTurns++;

        // Morcego is quicker, so the first change is false, the enemy's turn, and raises the one
        // enemy-turn event; EndTurn then hands over with true.
        turns.Initialize(player, EnemyUnit(EnermyName.Morcego));
        turns.EndTurn();
        turns.Initialize(player, EnemyUnit(EnermyName.Javali));
        // After Stop, EndTurn raises nothing, so only three changes are recorded and the turn
        // stays with the player.
        turns.Stop();
        turns.EndTurn();

        Assert.Equal(new[] { false, true, true }, changes);
        Assert.Equal(1, enemyTurns);
        Assert.True(turns.IsPlayerTurn);
    }

    [Fact]
    public void Loot_drops_by_its_chance_in_amounts_from_min_to_max()
    {
        Item couro = ScriptableObject.CreateInstance<Item>();
        Enermy enemy = ScriptableObject.CreateInstance<Enermy>();
        enemy.lootTable = new List<Enermy.LootDrop>
        {
            new Enermy.LootDrop { item = scene.CarneCrua, minAmount = 1, maxAmount = 3, dropChance = 100f },
            new Enermy.LootDrop { item = couro, minAmount = 1, maxAmount = 1, dropChance = 50f },
            new Enermy.LootDrop { item = scene.Maca, minAmount = 1, maxAmount = 1, dropChance = 0f },
        };
        InventorySlot[] slots = scene.Inventory.Hotbar.GetInventory().Slots;
        HashSet<int> amounts = new HashSet<int>();

        // With 200 drops every outcome is near certain: amounts 1, 2 and 3 for the first entry all
        // appear, and the 50% entry lands about 100 times, inside 70 to 130.
        for (int i = 0; i < 200; i++)
        {
            // Slot 1 is the first free hotbar slot, so the first entry's item stacks there; the
            // count before each drop gives the amount that drop added.
            int before = slots[1].Amount;
            scene.Battle.DropLoot(enemy);
            amounts.Add(slots[1].Amount - before);
        }

        Assert.Equal(new[] { 1, 2, 3 }, amounts.OrderBy(a => a));
        Assert.Same(couro, slots[2].Item);
        Assert.InRange(slots[2].Amount, 70, 130);
        // The 0% entry never drops, so the three items already in slot 0 stay at three.
        Assert.Equal(3, slots[0].Amount);
    }
}
