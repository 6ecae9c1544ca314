/*
 * Covers using items from the hotbar, in and out of battle, and how AddItemSmart places them. Each
 * test starts from the built scene after one frame, with three Maca items in hotbar slot 0. Using
 * an item opens a confirm panel, and the item takes effect once the Yes button is clicked.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class ItemTests : EngineTest
{
    private readonly BattleScene scene;
    private readonly InventorySlot[] hotbar;

    public ItemTests()
    {
        scene = BattleScene.Build();
        hotbar = scene.Inventory.Hotbar.GetInventory().Slots;
        // One frame at the scene's frame time lets the scene start before any item is used.
        EngineHost.RunFrame(BattleScene.Frame);
    }

    private static Item NewItem(ItemType type, EquipmentType equipment = EquipmentType.None)
    {
        Item item = ScriptableObject.CreateInstance<Item>();
        item.type = type;
        item.equipmentType = equipment;
        return item;
    }

    [Fact]
    public void A_healing_item_asks_first_then_heals_up_to_full_health_and_one_is_used()
    {
        // The first use gives 50 + 30 = 80; the second gives 80 + 30 = 110, capped at 100.
        scene.PlayerData.vidaAtual = 50f;

        scene.Systems.UseItem(0, scene.Inventory.Hotbar);
        Assert.True(scene.ConfirmPanel.activeSelf);
        Assert.Equal("Maçã", scene.ConfirmText.text);
        Assert.Equal(50f, scene.PlayerData.vidaAtual);
        scene.ConfirmYes.onClick.Invoke();

        Assert.False(scene.ConfirmPanel.activeSelf);
        Assert.Equal(80f, scene.PlayerData.vidaAtual);
        Assert.Equal(2, hotbar[0].Amount);
        scene.Systems.UseItem(0, scene.Inventory.Hotbar);
        scene.ConfirmYes.onClick.Invoke();
        Assert.Equal(100f, scene.PlayerData.vidaAtual);
    }

    [Fact]
    public void In_battle_the_item_heals_the_battle_unit_and_takes_the_players_turn()
    {
        List<string> log = new List<string>();

        // Using the item costs the player's turn: the health line right after it and then
        // Morcego's turn must follow.
        scene.Play(EnermyName.Morcego, new[] { 4, 5 }, log.Add);

        int used = log.FindIndex(l => l.EndsWith("Jogador usou Maçã para obter +30 de vida"));
        Assert.True(used > 0);
        Assert.EndsWith("health: player 100/100, enemy 25/25", log[used + 1]);
        Assert.Contains("Vez de Morcego", log[used + 2]);
        Assert.Equal(2, hotbar[0].Amount);
    }

    [Fact]
    public void No_only_closes_an_empty_slot_does_nothing_and_an_item_that_is_not_usable_stays()
    {
        scene.PlayerData.vidaAtual = 50f;
        // The material item lands in slot 1, the first free slot, and using it opens nothing and
        // leaves it there.
        scene.Inventory.AddItemSmart(NewItem(ItemType.Material), 1);

        scene.Systems.UseItem(0, scene.Inventory.Hotbar);
        scene.ConfirmNo.onClick.Invoke();
        Assert.False(scene.ConfirmPanel.activeSelf);
        // Slot 5 is empty, so no panel opens.
        scene.Systems.UseItem(5, scene.Inventory.Hotbar);
        Assert.False(scene.ConfirmPanel.activeSelf);
        scene.Systems.UseItem(1, scene.Inventory.Hotbar);

        Assert.Equal(50f, scene.PlayerData.vidaAtual);
        Assert.Equal(3, hotbar[0].Amount);
        Assert.Equal(1, hotbar[1].Amount);
    }

    [Fact]
    public void Items_stack_or_fill_the_first_free_slot_hotbar_first_and_every_change_rebuilds_the_equipment()
    {
        Item machado = NewItem(ItemType.Equipment, EquipmentType.Machado);
        Item enxada = NewItem(ItemType.Equipment, EquipmentType.Enxada);

        scene.Inventory.AddItemSmart(machado, 1);
        // The Maca items stack on slot 0 (3 + 2 = 5). Seeds then fill slots 2 to the end, so
        // Enxada goes to the first main inventory slot, while the second Machado stacks on slot 1.
        scene.Inventory.AddItemSmart(scene.Maca, 2);
        for (int i = 2; i < hotbar.Length; i++)
            scene.Inventory.AddItemSmart(NewItem(ItemType.Seed), 1);
        scene.Inventory.AddItemSmart(enxada, 1);
        scene.Inventory.AddItemSmart(machado, 1);

        Assert.Equal(5, hotbar[0].Amount);
        Assert.Same(machado, hotbar[1].Item);
        Assert.Equal(2, hotbar[1].Amount);
        Assert.Same(enxada, scene.Inventory.Inventory.GetInventory().Slots[0].Item);
        // The equipment list holds each type once, whatever the count, and lists Enxada before
        // Machado even though Machado came first.
        Assert.Equal(new[] { EquipmentType.Enxada, EquipmentType.Machado }, scene.PlayerData.equipamentos);

        // Removing both Machado items empties slot 1 and drops Machado from the list.
        scene.Inventory.Hotbar.RemoveItem(1, 2);
        Assert.True(hotbar[1].IsEmpty);
        Assert.Equal(new[] { EquipmentType.Enxada }, scene.PlayerData.equipamentos);
    }
}
