/*
 * Starts a fishing battle in timed steps. After two seconds it shows the transition panel, writes
 * the configured level into enemyData and passes it to battleManager. Two seconds later it
 * activates the battle panel and clears the player's Pescar animation bool.
 */
using UnityEngine;
using UnityEngine.UI;

public class IniciarBatalhaScript : MonoBehaviour
{
    [SerializeField]
    private GameObject acendeApagaPainel;
    [SerializeField]
    private BattleScript battleScript;
    [SerializeField]
    private Enermy piranha;

    [SerializeField]
    private PlayerController playerScript;

    [Header("Battle Manager Script")]
    [SerializeField]
    private BattleManager battleManager;


    [Header("Dados Inimigo")]
    [SerializeField]
    private Enermy enemyData;
    [SerializeField]
    private int enemyNivel;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void IniciarBatalhaComPeixe()
    {
         Invoke("TempoDeEsperaDaPesca", 2f);
    }

    private void TempoDeEsperaDaPesca()
    {
        acendeApagaPainel.SetActive(true);
        enemyData.nivel = enemyNivel;
        battleManager.SelectEnemy(enemyData);

        Invoke("IniciarBatalha", 2f);
    }

    private void IniciarBatalha()
    {
        // Activating the panel runs BattleScript.OnEnable, which reads that script's own inimigo
        // field rather than enemyData.
        battleScript.gameObject.SetActive(true);
        playerScript.GetComponent<Animator>().SetBool("Pescar", false);
    }
}
