using UnityEngine;

public class InventoryManager : MonoBehaviour
{
    public static InventoryManager Instance { get; private set; }

    [Header("Tamanhos")]
    [SerializeField] private int inventorySize = 20;
    [SerializeField] private int hotbarSize = 8;

    public InventoryService Inventory { get; private set; }
    public InventoryService Hotbar { get; private set; }

    private void Awake()
    {
        Instance = this;
        Inventory = new InventoryService(inventorySize);
        Hotbar = new InventoryService(hotbarSize);
    }

    /// <summary>
    /// Stacks onto a slot that already holds the item, else fills the first empty slot; each time
    /// the hotbar is tried before the inventory.
    /// </summary>
    public void AddItemSmart(Item item, int amount)
    {
        if (Hotbar.AddToStack(item, amount) || Inventory.AddToStack(item, amount))
            return;

        if (Hotbar.AddToEmptySlot(item, amount) || Inventory.AddToEmptySlot(item, amount))
            return;

        Debug.LogWarning("Inventário cheio, item perdido: " + item.itemId);
    }
}
