/*
 * Alternates turns between two units once Initialize is called, announcing every change through
 * OnTurnChanged and enemy turns also through OnEnemyTurn. Stop freezes it so later EndTurn calls
 * do nothing.
 */
using System;
using UnityEngine;

public class TurnSystem
{
    private BattleUnit player;
    private BattleUnit enemy;

    private bool battleRunning;

    public bool IsPlayerTurn { get; private set; }

    public event Action OnEnemyTurn;
    public event Action<bool> OnTurnChanged;
    public void Initialize(BattleUnit playerUnit, BattleUnit enemyUnit)
    {
        player = playerUnit;
        enemy = enemyUnit;
        battleRunning = true;

        DecideFirstTurn();
    }

    private void DecideFirstTurn()
    {
        // A tie in agility goes to the player.
        IsPlayerTurn = player.Agility >= enemy.Agility;
        OnTurnChanged?.Invoke(IsPlayerTurn);

        if (!IsPlayerTurn)
        {
            OnEnemyTurn?.Invoke();
        }
    }

    public void EndTurn()
    {
        if (!battleRunning) return;

        IsPlayerTurn = !IsPlayerTurn;
        // OnTurnChanged is raised before OnEnemyTurn, so handlers see the updated turn first.
        OnTurnChanged?.Invoke(IsPlayerTurn);

        if (!IsPlayerTurn)
        {
            OnEnemyTurn?.Invoke();
            Debug.Log("Turno do inimigo.");
        }
    }

    public void Stop()
    {
        battleRunning = false;
    }
}
