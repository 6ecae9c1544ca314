/// <summary>
/// A fixed number of slots, all empty at first.
/// </summary>
public class InventoryData
{
    public InventorySlot[] Slots { get; private set; }

    public InventoryData(int tamanho)
    {
        Slots = new InventorySlot[tamanho];
        for (int i = 0; i < tamanho; i++)
        {
            Slots[i] = new InventorySlot();
        }
    }
}
