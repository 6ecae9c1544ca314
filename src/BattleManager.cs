/*
 * Runs one turn-based fight between the player and a chosen enemy asset, coordinating units, turn
 * order, skills, UI, animation and audio. Enabling the object builds fresh BattleUnits, a
 * TurnSystem and a skill executor and wires their events, but turns only begin when IntroFinished
 * is called. Each turn runs as a coroutine that logs the action, executes a skill, pauses, checks
 * for a death and then calls TurnSystem.EndTurn, whose events start the next turn. EndBattle stops
 * the TurnSystem, pays out rewards on victory, writes health back to PlayerData and deactivates
 * the object after a delay.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BattleManager : MonoBehaviour
{
    [Header("Data")]
    [SerializeField] private PlayerData playerData;
    [SerializeField] private Enermy enemyData;

    [Header("Controllers")]
    [SerializeField] private BattleUIController uiController;
    [SerializeField] private BattleAnimationController animationController;
    [SerializeField] private BattleAnimationUnitController animationControllerPlayer;
    [SerializeField] private BattleAnimationUnitController animationControllerEnemy;
    [SerializeField] private BattleAudioController audioController;
    [Header("Screen Transition")]
    [SerializeField] private ScreenTransitionController screenTransition;

    private TurnSystem turnSystem;
    private BattleCombatSystem combatSystem;
    private BattleSkillExecutor skillExecutor;

    [SerializeField] private MissionManager missionManager;

    [Header("Runtime Units")]
    public BattleUnit PlayerUnit { get; private set; }

    public BattleUnit EnemyUnit { get; private set; }

    public bool IsInBattle { get; private set; }


    public enum BattleResult
    {
        Victory,
        Defeat,
        Escape
    }

    public event System.Action<BattleResult> OnBattleEnded;

    /// <summary>
    /// Must be called before the object is enabled, because OnEnable reads enemyData at once to
    /// build the enemy unit, its visuals and its log text.
    /// </summary>
    public void SelectEnemy(Enermy enermy)
    {

        enemyData = enermy;

    }

    private void OnEnable()
    {
        // Every enable rebuilds all battle state, so reactivating the object starts a new fight
        // with new units and a new TurnSystem.
        InitializeBattle();
    }

    private void InitializeBattle()
    {
        IsInBattle = true;
        combatSystem = new BattleCombatSystem();
        turnSystem = new TurnSystem();
        skillExecutor = new BattleSkillExecutor(combatSystem);

        PlayerUnit = new BattleUnit();
        PlayerUnit.InitializeFromPlayer(playerData);

        EnemyUnit = new BattleUnit();
        EnemyUnit.InitializeFromEnemy(enemyData);

        animationControllerEnemy.SetUnitVisual(enemyData.enermyImage,enemyData.enermyAnim);

        uiController.InitializeUI(PlayerUnit, EnemyUnit);

        PlayerUnit.InitializeSkillWeights();
        EnemyUnit.InitializeSkillWeights();

        // Either unit's health change redraws both sliders.
        PlayerUnit.OnHealthChanged += _ =>
            uiController.UpdateHealth(PlayerUnit, EnemyUnit);

        EnemyUnit.OnHealthChanged += _ =>
            uiController.UpdateHealth(PlayerUnit, EnemyUnit);

        // OnTurnChanged fires for both sides and drives the button state, while OnEnemyTurn fires
        // only on the enemy's turn and starts its action.
        turnSystem.OnTurnChanged += HandleTurnChangedWithDelay;
        turnSystem.OnEnemyTurn += StartEnemyTurnWithDelay;

        Debug.Log("Batalha iniciada entre Jogador e " + enemyData.Name.ToString());

        audioController.StartBattleMusic();
    }

    /// <summary>
    /// UI buttons call this with no item; the number uses the same encoding as PlayerActionRoutine.
    /// </summary>
    public void BtnAcao(int btnNumber)
    {
        PlayerAction(btnNumber,null);
    }

    public void PlayerAction(int btnNumber, Item item)
    {
        // Presses outside the player's turn are ignored, including any before IntroFinished has
        // started turns.
        if (!turnSystem.IsPlayerTurn)
            return;

        uiController.DisableUiAttackBtns();
        animationController.SetChoiceTurn(false);

        StartCoroutine(PlayerActionRoutine(btnNumber, item));

    }

    private IEnumerator PlayerActionRoutine(int skillSelected,Item item)
    {
        var skills = PlayerUnit.Skills;

        // The value 4 means use the passed item, 5 means flee, and any other value is used as an
        // index into PlayerUnit.Skills.
        if(skillSelected == 4)
        {
            // For item use this routine only writes the log message.
            uiController.UsarItem(PlayerUnit, item);            
        }
        else if(skillSelected == 5)
        {
            uiController.TentativaDeAcao(PlayerUnit, "Fugir");
        }
        else
        {
            uiController.TentativaDeAcao(PlayerUnit, skills[skillSelected].SkillName);
            yield return StartCoroutine(skillExecutor.ExecuteSkill(skills[skillSelected], PlayerUnit, EnemyUnit, animationControllerPlayer, audioController));
        }

        // Fixed pauses let the animation and log text be read: 1.2 s after the action, then 1 s
        // after the result message.
        yield return new WaitForSeconds(1.2f);

        // Item use shows no completion message.
        if(skillSelected != 4)
        {
            if(skillSelected == 5)
            {
                uiController.ConcluiuAcao(PlayerUnit, "Fugir");
            }
            else
            {
                uiController.ConcluiuAcao(PlayerUnit, skills[skillSelected].SkillName);
            }
        }

        yield return new WaitForSeconds(1f);

        if(skillSelected == 5)
        {
            // Fleeing always succeeds and skips EndTurn; EndBattle stops the turn system instead.
            EndBattle(BattleResult.Escape);
        }
        else
        {
            CheckBattleEnd();
            // If CheckBattleEnd just ended the battle, TurnSystem.Stop has already run, so this
            // EndTurn returns without starting another turn.
            turnSystem.EndTurn();
        }
    }

    /// <summary>
    /// Weighted random pick over the enemy's usable skills: buffs that are already active and heals
    /// at full health are left out first. Negative weights count as zero, and if all weights sum to
    /// zero the pick is uniform. Example: weights 3, 1, 0 give a total of 4; rolls 0 to 2 return
    /// the first skill, 3 returns the second, and the zero-weight skill is never picked. Returns
    /// null when no skill is usable.
    /// </summary>
    private SkillData ChooseEnemySkill()
    {
        List<SkillData> availableSkills = new List<SkillData>();
        int totalWeight;
        int roll;

        foreach (SkillData skill in EnemyUnit.Skills)
        {
            if (skill.Type == SkillType.Buff && EnemyUnit.HasActiveBuff(skill)) continue;
            if (skill.Type == SkillType.Heal && EnemyUnit.CurrentHealth >= EnemyUnit.MaxHealth) continue;

            availableSkills.Add(skill);
        }

        if (availableSkills == null || availableSkills.Count == 0)
        {
            Debug.LogWarning("Inimigo não possui skills.");
            return null;
        }

        totalWeight = 0;

        foreach (SkillData skill in availableSkills)
        {
            int weight = EnemyUnit.GetSkillWeight(skill);
            totalWeight += Mathf.Max(0, weight);
        }

        if (totalWeight <= 0)
        {
            return availableSkills[UnityEngine.Random.Range(0, availableSkills.Count)];
        }

        // Integer Random.Range excludes its upper bound, so roll is always below totalWeight and
        // the cumulative loop below returns a skill.
        roll = UnityEngine.Random.Range(0, totalWeight);
        int cumulative = 0;

        foreach (SkillData skill in availableSkills)
        {
            int weight = Mathf.Max(0, EnemyUnit.GetSkillWeight(skill));
            cumulative += weight;

            if (roll < cumulative)
                return skill;
        }

        // fallback (não deveria acontecer)
        return availableSkills[0];
    }

    private void StartEnemyTurnWithDelay()
    {
        StartCoroutine(EnemyTurnRoutine());
    }

    /// <summary>
    /// Enemy effects tick before the skill choice, so a buff that expires here can be picked again
    /// this same turn.
    /// </summary>
    private IEnumerator EnemyTurnRoutine() //Onde ocorre o ataque do inimigo
    {
        uiController.VezDaUnidade(EnemyUnit);

        EnemyUnit.ProcessTurnEffects();
        yield return new WaitForSeconds(1f); // tempo de análise

        SkillData chosenSkill = ChooseEnemySkill();

        // With no usable skill the enemy passes its turn.
        if (chosenSkill == null)
        {
            CheckBattleEnd();
            turnSystem.EndTurn();
            yield break;
        }

        uiController.TentativaDeAcao(EnemyUnit, chosenSkill.SkillName);

        yield return StartCoroutine(skillExecutor.ExecuteSkill(chosenSkill, EnemyUnit, PlayerUnit, animationControllerEnemy, audioController));

        yield return new WaitForSeconds(1.2f); // ESSE É O TEMPO OO DA ANIMAÇÃO

        uiController.ConcluiuAcao(EnemyUnit, chosenSkill.SkillName);

        yield return new WaitForSeconds(1f);

        CheckBattleEnd();

        turnSystem.EndTurn();
    }

    /// <summary>
    /// Player death is checked first, so if both units are dead the result is Defeat.
    /// </summary>
    private void CheckBattleEnd()
    {
        if (PlayerUnit.IsDead)
        {
            Debug.Log("Jogador derrotado.");
            EndBattle(BattleResult.Defeat);
        }
        else if (EnemyUnit.IsDead)
        {
            Debug.Log("Inimigo derrotado.");
            EndBattle(BattleResult.Victory);
        }
    }

    /// <summary>
    /// Reached from CheckBattleEnd or from the flee path; Stop comes first so any EndTurn call that
    /// follows does nothing.
    /// </summary>
    private void EndBattle(BattleResult result)
    {
        turnSystem.Stop();

        audioController.EndBattleMusic();

        switch (result)
        {
            case BattleResult.Victory:
                uiController.MsgBatalhaFinalizada(EnemyUnit);
                // Victory gives XP, rolls loot, and completes mission 13 when the defeated unit's
                // name is "Dourado" and that mission is not already complete.
                playerData.GanharXP(enemyData.xpDrop);
                DropLoot(enemyData);

                if (!missionManager.VerificaSeMissaoTaCompleta(13) && EnemyUnit.UnitName == "Dourado") {
                    missionManager.CompletaMissao(13);
                }
                break;

            case BattleResult.Defeat:

                uiController.MsgBatalhaFinalizada(PlayerUnit);
                break;

            case BattleResult.Escape:                
                break;
        }

        // Health is written back for every result, escape included.
        PlayerUnit.SyncBackToPlayer(playerData);
        uiController.UpdateStatusBarPlayer();

        // Listeners receive the result before the panel closes.
        OnBattleEnded?.Invoke(result);

        StartCoroutine(CloseBattlePainel(result));
    }

    /// <summary>
    /// Non-escape results play the screen transition; in every case the object is deactivated after
    /// 2 s, which triggers OnDisable and clears IsInBattle.
    /// </summary>
    private IEnumerator CloseBattlePainel(BattleResult result)
    {
        if(result != BattleResult.Escape)
        {
            screenTransition.PlayTransition();
            
        }
        
        yield return new WaitForSeconds(2f);

        gameObject.SetActive(false);
    }


    /// <summary>
    /// Subscribed to OnTurnChanged; the event handler starts the coroutine because a plain event
    /// call cannot wait.
    /// </summary>
    private void HandleTurnChangedWithDelay(bool isPlayerTurn)
    {
        StartCoroutine(HandleTurnChanged(isPlayerTurn));
    }

    /// <summary>
    /// Player effects tick here at the start of the player's turn; after 1 s the choice buttons are
    /// shown on the player's turn and hidden on the enemy's.
    /// </summary>
    private IEnumerator HandleTurnChanged(bool isPlayerTurn)
    {
        if(isPlayerTurn)
        {
            uiController.VezDaUnidade(PlayerUnit);
            PlayerUnit.ProcessTurnEffects();
        }

        yield return new WaitForSeconds(1f);
        uiController.SetButtonsInteractable(isPlayerTurn);
        animationController.SetChoiceTurn(isPlayerTurn);
    }

    /// <summary>
    /// Starts the first turn; this is kept apart from InitializeBattle so turns wait for the intro.
    /// </summary>
    public void IntroFinished()
    {
        turnSystem.Initialize(PlayerUnit, EnemyUnit);
    }

    private void OnDisable()
    {
        IsInBattle = false;
    }


    /// <summary>
    /// Each loot entry is rolled independently. Float Random.Range includes both ends, so roll
    /// &lt;= dropChance hits about dropChance percent of the time; integer Random.Range excludes
    /// its upper bound, hence maxAmount + 1, so min 1 and max 3 yield 1, 2 or 3.
    /// </summary>
    public void DropLoot(Enermy enemy)
    {
        foreach (Enermy.LootDrop loot in enemy.lootTable)
        {
            float roll = Random.Range(0f, 100f);

            if (roll <= loot.dropChance)
            {
                int amount = Random.Range(loot.minAmount, loot.maxAmount + 1);

                InventoryManager.Instance.AddItemSmart(loot.item, amount);
            }
        }
    }
}
