using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The player's stats, kept between battles: BattleUnit copies them at the start of a battle and
/// writes the health back at its end.
/// </summary>
[CreateAssetMenu(menuName = "Scriptable object/PlayerData")]
public class PlayerData : ScriptableObject
{
    public int nivel;

    [Header("Stats")]
    public float vidaBase;
    public float vidaAtual;
    public float forcaBase;
    public float agilidadeBase;
    public int xp;

    [Header("Skills")]
    public List<SkillData> skills;

    [Header("Equipamentos")]
    public List<EquipmentType> equipamentos = new List<EquipmentType>();

    public void GanharXP(int quantidade)
    {
        xp += quantidade;
        Debug.Log("Jogador ganhou " + quantidade + " de XP e tem " + xp);
    }

    public void SetVida(float vida)
    {
        vidaAtual = vida;
    }

    public void ClearEquipments()
    {
        equipamentos.Clear();
    }

    public void AddEquipment(EquipmentType equipmentType)
    {
        equipamentos.Add(equipmentType);
    }
}
