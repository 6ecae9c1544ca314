using UnityEngine;

[CreateAssetMenu(menuName = "Scriptable object/Item")]
public class Item : ScriptableObject
{
    /// <summary>
    /// Also the key of the item's menu text.
    /// </summary>
    public string itemId;
    public ItemType type;
    public EquipmentType equipmentType;

    [Header("Cura")]
    public float healAmount;
}
