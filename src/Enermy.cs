/*
 * Asset describing one enemy type: sprite, animator, base stats, skills, XP reward and loot table.
 * BattleUnit multiplies Forca, vida and agilidade by nivel when it builds the enemy.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(menuName = "Scriptable object/Enermy")]
public class Enermy : ScriptableObject
{
    public Sprite enermyImage;
    public RuntimeAnimatorController enermyAnim;
    public EnermyName Name;

    public int nivel;

    [Header("Stats")]
    public float Forca;
    public float vida;
    public float stamina;
    public float agilidade;
    public int xpDrop;

    [Header("Skills")]
    public List<SkillData> skills;

    [Header("Loot")]
    public List<LootDrop> lootTable;

    /// <summary>
    /// dropChance is a percentage checked against a 0–100 roll in BattleManager.DropLoot, and the
    /// amount includes both minAmount and maxAmount.
    /// </summary>
    [System.Serializable]
    public struct LootDrop
    {
        public Item item;
        public int minAmount;
        public int maxAmount;
        [Range(0f, 100f)]
        public float dropChance;
    }
    private void Start()
    {
        
    }

    void Update()
    {
        
    }
}
