/*
 * Listens for the battle manager's end event and changes the world according to the result. On a
 * victory with the warehouse combat present and the warehouse structure active, it destroys that
 * JavaliCombat and calls CompletaMissao(7). On a defeat it updates both structures, moves the
 * player to the bed and makes one of two rescue NPCs visible. On an escape it toggles or fades the
 * warehouse. For every result it then sets the player's facing and releases the player four
 * seconds later.
 */
using UnityEngine;

public class WorldStateController : MonoBehaviour
{
    [Header("Referências")]
    [SerializeField] private BattleManager battleManager;

    [Header("Estruturas")]
    [SerializeField] private HouseManager warehouseStructure;
    [SerializeField] private HouseManager playerHouseStructure;

    [Header("Teleport")]
    [SerializeField] private Transform playerTransform;
    [SerializeField] private Transform bedPosition;

    [Header("Player")]
    [SerializeField] private PlayerController playerController;

    [Header("BattleStarters")]
    [SerializeField] private JavaliCombat wareHouseJavaliCombat;

    [Header("MissionManager")]
    [SerializeField] private MissionManager missionManager;

    private void OnEnable()
    {
        // Subscribed in OnEnable and removed in OnDisable, so battles that end while this object
        // is inactive change nothing.
        battleManager.OnBattleEnded += HandleBattleEnd;
    }

    private void OnDisable()
    {
        battleManager.OnBattleEnded -= HandleBattleEnd;
    }

    private void HandleBattleEnd(BattleManager.BattleResult result)
    {
        //EXECUTA A MUDANcaDO MUNDO
        if (result == BattleManager.BattleResult.Victory)
        {
            // If the combat reference is null or the warehouse is not active, a victory only logs.
            if (wareHouseJavaliCombat !=null && warehouseStructure.IsStructureActive())
            {
                wareHouseJavaliCombat.Destroy();
                missionManager.CompletaMissao(7);
            }

            Debug.Log("Vitória. Retornando ao mundo normalmente.");
        }

        else if (result == BattleManager.BattleResult.Defeat)
        {
            Debug.Log("Derrota. Executando retorno forçado.");

            
            if (warehouseStructure.IsStructureActive())
            {
                warehouseStructure.PlayerFora();
            }

            playerHouseStructure.PlayerDentro();

            playerTransform.position = bedPosition.position;
            // Makes "MiaPrimeiroResgate" visible if NPCManager has it, and "MiaResgate" otherwise.
            if(NPCManager.Instance.NPCExists("MiaPrimeiroResgate"))
            {
                NPCManager.Instance.SetNPCVisible("MiaPrimeiroResgate", true);
            }
            else
            {
                NPCManager.Instance.SetNPCVisible("MiaResgate", true); 
            }
        }
        else if (result == BattleManager.BattleResult.Escape)
        {
            // If the warehouse is active it calls PlayerDentro and then ToggleHouse with the
            // player; otherwise it only calls Fade.
            if (warehouseStructure.IsStructureActive())
            {
                warehouseStructure.PlayerDentro();
                warehouseStructure.ToggleHouse(playerController);
            }
            else
            {
                warehouseStructure.Fade();
            }
        }
        // Runs after every result, including one that matches none of the branches above.
        playerController.GetComponent<Animator>().SetFloat("LastDirectionY", -1);
        // Invoke finds the method by its name string, so renaming liberarJogador without updating
        // this string leaves the player never released after a battle.
        Invoke("liberarJogador", 4f); // Delay para liberar o jogador após a batalha, evitando bugs de input ou animação
    }

    private void liberarJogador()
    {
        playerController.EmBatalha(false);
        playerController.LiberarPlayer();
    }
}
