using UnityEngine;

public static class ItemEffectResolver
{
    /// <summary>
    /// Returns true when the item had an effect, so one unit of it is used up. In a battle the heal
    /// goes to the battle's unit and takes the player's turn.
    /// </summary>
    public static bool Apply(Item item, PlayerController player, PlayerData playerData, BattleManager battleManager)
    {
        switch (item.type)
        {
            case ItemType.Healing:
                if (battleManager.IsInBattle)
                {
                    battleManager.PlayerUnit.Heal(item.healAmount);
                    battleManager.PlayerAction(4, item);
                }
                else
                {
                    playerData.SetVida(Mathf.Min(playerData.vidaAtual + item.healAmount, playerData.vidaBase));
                }
                return true;

            default:
                return false;
        }
    }
}
