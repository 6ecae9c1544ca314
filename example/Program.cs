// The start: plays the engine's part for the game's battle scene. It loads the scene, puts the
// player in the warehouse, starts a battle against the enemy named by the first argument and
// presses the other arguments in turn each time the player's buttons show (0-3: that skill,
// 4: a healing item from the hotbar, 5: flee), in game time.
using System;
using System.Linq;
using UnityEngine;

if (args.Length > 0 && !Enum.TryParse(args[0], out EnermyName _) || args.Skip(1).Any(a => !int.TryParse(a, out int n) || n < 0 || n > 5))
{
    Console.Error.WriteLine("usage: Example [Javali|Morcego|Piranha|Dourado] [0-5 ...]");
    return 2;
}
EnermyName enemyName = args.Length > 0 ? Enum.Parse<EnermyName>(args[0]) : EnermyName.Javali;
int[] presses = args.Length > 1 ? args.Skip(1).Select(int.Parse).ToArray() : new[] { 0 };

BattleScene scene = BattleScene.Build();
string result = "none";
scene.Battle.OnBattleEnded += r => result = r.ToString();

scene.Warehouse.ToggleHouse(scene.Player);
scene.Play(enemyName, presses, Console.WriteLine);
// WorldStateController frees the player 4 s after the battle.
EngineHost.Run(4.1f, BattleScene.Frame);

PlayerData data = scene.PlayerData;
Console.WriteLine($"result: {result}");
Console.WriteLine($"player: {data.vidaAtual}/{data.vidaBase} health, {data.xp} XP");
foreach (var (bar, service) in new[] { ("hotbar", scene.Inventory.Hotbar), ("inventory", scene.Inventory.Inventory) })
{
    InventorySlot[] slots = service.GetInventory().Slots;
    Console.WriteLine($"{bar}: " + string.Join(", ", Enumerable.Range(0, slots.Length).Where(i => !slots[i].IsEmpty).Select(i => $"[{i}] {slots[i].Item.itemId} x{slots[i].Amount}")));
}
Console.WriteLine("missions completed: " + string.Join(", ", Enumerable.Range(0, 20).Where(scene.Missions.VerificaSeMissaoTaCompleta)));
Console.WriteLine("boar: " + (scene.Javali ? "in the warehouse" : "removed"));
Console.WriteLine($"player at {scene.Player.transform.position}, in the warehouse: {scene.Warehouse.IsStructureActive()}, in the house: {scene.House.IsStructureActive()}");
return scene.BattlePanel.activeSelf ? 1 : 0;
