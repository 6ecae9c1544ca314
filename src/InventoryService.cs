using System;

/// <summary>
/// One set of slots, the inventory or the hotbar; every change raises OnInventoryChanged.
/// </summary>
public class InventoryService
{
    public event Action OnInventoryChanged;

    private InventoryData inventory;

    public InventoryService(int tamanho)
    {
        inventory = new InventoryData(tamanho);
    }

    public InventoryData GetInventory()
    {
        return inventory;
    }

    public bool AddToStack(Item item, int amount)
    {
        return AddToSlot(Array.Find(inventory.Slots, slot => !slot.IsEmpty && slot.Item == item), item, amount);
    }

    public bool AddToEmptySlot(Item item, int amount)
    {
        return AddToSlot(Array.Find(inventory.Slots, slot => slot.IsEmpty), item, amount);
    }

    /// <summary>
    /// The slot is emptied once its amount runs out.
    /// </summary>
    public void RemoveItem(int slotIndex, int amount)
    {
        InventorySlot slot = inventory.Slots[slotIndex];
        slot.Amount -= amount;

        if (slot.Amount <= 0)
        {
            slot.Item = null;
            slot.Amount = 0;
        }

        OnInventoryChanged?.Invoke();
    }

    private bool AddToSlot(InventorySlot slot, Item item, int amount)
    {
        if (slot == null)
            return false;

        slot.Item = item;
        slot.Amount += amount;
        OnInventoryChanged?.Invoke();
        return true;
    }
}
