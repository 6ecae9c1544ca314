/*
 * Scene-wide access point that holds the inventory, player and battle references and exposes them
 * through a static Instance set in Awake. It routes item use from any inventory slot, asking for
 * confirmation before healing items. It also keeps PlayerData's equipment matching the equipment
 * items in both the inventory and the hotbar, rebuilding it whenever either one changes.
 */
using UnityEngine;

public class GameSystems : MonoBehaviour
{
    public static GameSystems Instance { get; private set; }

    [SerializeField] private InventoryManager inventory;
    [SerializeField] private PlayerController playerController;
    [SerializeField] private PlayerData playerData;
    [SerializeField] private BattleManager battleManager;
    [SerializeField] private ConfirmUseItemUI confirmUI;

    public InventoryManager Inventory => inventory;
    public PlayerController PlayerController => playerController;
    public PlayerData Player => playerData;
    public BattleManager BattleManager => battleManager;

    private void Awake()
    {
        // Set in Awake so other objects can read Instance from their Start onward.
        Instance = this;
    }

    private void Start()
    {
        inventory.Inventory.OnInventoryChanged += SyncEquipment;
        inventory.Hotbar.OnInventoryChanged += SyncEquipment;

        // The first sync covers items already present before any change event.
        SyncEquipment();
    }

    public void UseItem(int slotIndex, InventoryService service)
    {
        var slot = service.GetInventory().Slots[slotIndex];
        if (slot.IsEmpty) return;

        var item = slot.Item;

        if (item.type == ItemType.Healing)
        {
            // Pede confirmação antes de curar
            confirmUI.Show(item.itemId, () =>
            {
                // Runs later, only after the player confirms.
                UseItemInternal(slotIndex, service);
            });
        }
        else
        {
            // Se não é item de cura, usa direto
            UseItemInternal(slotIndex, service);
        }
    }


    private void UseItemInternal(int slotIndex, InventoryService service)
    {
        // The slot is read again because, with a confirmation step, the inventory may have changed
        // since UseItem looked at it.
        var slot = service.GetInventory().Slots[slotIndex];
        if (slot.IsEmpty) return;

        bool used = ItemEffectResolver.Apply(
            slot.Item,
            playerController,
            playerData,
            battleManager
        );

        // One unit is removed only when ItemEffectResolver reports that the item took effect.
        if (used)
            service.RemoveItem(slotIndex, 1);
    }

    /// <summary>
    /// Rebuilds from scratch: clearing first makes removed equipment stop counting, and an item
    /// counts whether it sits in the inventory or the hotbar.
    /// </summary>
    private void SyncEquipment()
    {
        // Limpa o bônus atual antes de recalcular
        playerData.ClearEquipments();

        // Sync inventário
        CheckInventory(inventory.Inventory);

        // Sync hotbar
        CheckInventory(inventory.Hotbar);
    }

    private void CheckInventory(InventoryService service)
    {
        var slots = service.GetInventory().Slots;

        foreach (var slot in slots)
        {
            if (slot.IsEmpty) continue;

            var item = slot.Item;

            if (item.type != ItemType.Equipment)
                continue;

            playerData.AddEquipment(item.equipmentType);
        }
    }

    private void OnDestroy()
    {
        inventory.Inventory.OnInventoryChanged -= SyncEquipment;
        inventory.Hotbar.OnInventoryChanged -= SyncEquipment;
    }
}
