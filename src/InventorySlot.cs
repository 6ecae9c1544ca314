public class InventorySlot
{
    public Item Item { get; set; }
    public int Amount { get; set; }

    /// <summary>
    /// A slot counts as empty only when Item is null, whatever Amount holds.
    /// </summary>
    public bool IsEmpty => Item == null;
}
