/*
 * Presents the battle on screen: two health sliders, enemy name and level, a single battle-log
 * line, skill damage previews and the visibility of the action panels. Every shown string is
 * looked up through TextManagerMenus by key, and unit and action names are passed in as keys as
 * well. BattleManager calls InitializeUI once per battle, which stores the player unit the
 * previews read, and then pushes log messages and health updates as turns run.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class BattleUIController : MonoBehaviour
{
    [Header("Player Status Bar")]
    [SerializeField] private StatusBarPlayer StatusBarPlayer;

    [Header("Player UI")]
    [SerializeField] private Slider playerHealthSlider;

    [Header("Enemy UI")]
    [SerializeField] private Slider enemyHealthSlider;
    [SerializeField] private TMP_Text txtEnermyName;
    [SerializeField] private TMP_Text txtEnermyLevel;
    
    [Header("Battle Log")]
    [Tooltip("Texto que mostra info/Log da batalha")]
    [SerializeField] private TMP_Text txtBattleLog;
    [Tooltip("Texto que mostra info do ataque")]
    [SerializeField] private TMP_Text txtAtkInfo;
    [Tooltip("Texto que indica que ação fazer agora")]
    [SerializeField] private TMP_Text txtBtlSlcOpt;

    [Header("Action Buttons")]
    [SerializeField] private GameObject btnsLateral;
    [SerializeField] private GameObject UiBtnsAtk;

    [SerializeField] private GameObject btlItemsConsumiveis;

    [Header("Text Manager")]
    [SerializeField] private TextManagerMenus textManager;

    private BattleUnit playerInfo;

    private void Start()
    {
        txtBtlSlcOpt.text = textManager.GetMenuText("EscolhaOqueFazer");
    }

    /// <summary>
    /// Slider ranges are set here from MaxHealth, so later UpdateHealth calls only move the values.
    /// </summary>
    public void InitializeUI(BattleUnit player, BattleUnit enemy)
    {
        playerHealthSlider.maxValue = player.MaxHealth;
        playerHealthSlider.value = player.CurrentHealth;
        // Kept for the EnableBtnInfo previews, which therefore need InitializeUI to have run
        // first.
        playerInfo = player;

        enemyHealthSlider.maxValue = enemy.MaxHealth;
        enemyHealthSlider.value = enemy.CurrentHealth;

        txtEnermyName.text = textManager.GetMenuText(enemy.UnitName);
        txtEnermyLevel.text = textManager.GetMenuText("Nivel")+ ":" + enemy.Level.ToString();


        VoceEncontrou(enemy);
        UpdateHealthTexts(player, enemy);
    }

    public void UpdateHealth(BattleUnit player, BattleUnit enemy)
    {
        playerHealthSlider.value = player.CurrentHealth;
        enemyHealthSlider.value = enemy.CurrentHealth;

        UpdateHealthTexts(player, enemy);
    }

    private void UpdateHealthTexts(BattleUnit player, BattleUnit enemy)
    {
        Debug.Log("por enquanto não tem Txt UI para mostrar a vida em combate, apenas slider");
    }

    public void UpdateStatusBarPlayer()
    {
        StatusBarPlayer.UpdateData();
    }

    public void MsgBatalhaFinalizada(BattleUnit unit)
    {
        txtBattleLog.text = textManager.GetMenuText(unit.UnitName)+ " " + textManager.GetMenuText("Derrotado");
    }

    /// <summary>
    /// The battle log and the "choose what to do" prompt share the space: on the player's turn the
    /// side buttons and prompt show and the log hides, on the enemy's turn the reverse.
    /// </summary>
    public void SetButtonsInteractable(bool value)
    {
        btnsLateral.SetActive(value);
        txtBattleLog.gameObject.SetActive(!value);
        txtBtlSlcOpt.gameObject.SetActive(value);
    }

    /// <summary>
    /// Runs when the player commits an action: every selection panel closes and the log takes over
    /// for the action messages.
    /// </summary>
    public void DisableUiAttackBtns()
    {
        UiBtnsAtk.SetActive(false);     
        txtAtkInfo.gameObject.SetActive(false);
        txtBtlSlcOpt.gameObject.SetActive(false);
        btlItemsConsumiveis.SetActive(false);
        txtBattleLog.gameObject.SetActive(true);
    }

    /// <summary>
    /// Damage previews are computed from the player's current stats rather than from SkillData;
    /// this one shows FinalStrength, e.g. 10.
    /// </summary>
    public void EnableBtnInfo()
    {
        btnsLateral.SetActive(false);
        txtAtkInfo.gameObject.SetActive(true);
        // The TextMeshPro "<br>" tag puts type and damage on two lines.
        txtAtkInfo.text = textManager.GetMenuText("Tipo") +": " + textManager.GetMenuText("Ofensivo") + "<br>" + textManager.GetMenuText("Dano") + ":        " + playerInfo.FinalStrength.ToString();
    }

    public void EnableBtnInfoGrunhido()
    {
        btnsLateral.SetActive(false);
        txtAtkInfo.gameObject.SetActive(true);
        txtAtkInfo.text = textManager.GetMenuText("Tipo") + ": " + textManager.GetMenuText("Buff") + "<br>" + textManager.GetMenuText("Dano") + ":   + x2";
    }

    /// <summary>
    /// Previews FinalStrength plus Agility, e.g. 10 + 4 shows 14.
    /// </summary>
    public void EnableBtnInfoAtaqueRapido()
    {
        btnsLateral.SetActive(false);
        txtAtkInfo.gameObject.SetActive(true);
        txtAtkInfo.text = textManager.GetMenuText("Tipo") + ": " + textManager.GetMenuText("Ofensivo") + "<br>" + textManager.GetMenuText("Dano") + ":        " + (playerInfo.FinalStrength + playerInfo.Agility).ToString();
    }

    /// <summary>
    /// Previews twice FinalStrength, e.g. 10 shows 20.
    /// </summary>
    public void EnableBtnInfoMorder()
    {
        btnsLateral.SetActive(false);
        txtAtkInfo.gameObject.SetActive(true);

        txtAtkInfo.text = textManager.GetMenuText("Tipo") + ": " + textManager.GetMenuText("Ofensivo") + "<br>" + textManager.GetMenuText("Dano") + ":        " + (playerInfo.FinalStrength*2).ToString();
    }
    /// <summary>
    /// Undoes any EnableBtnInfo variant and brings the side buttons back.
    /// </summary>
    public void DisableBtnInfo()
    {
        txtAtkInfo.gameObject.SetActive(false);
        btnsLateral.SetActive(true);
    }

    public void VoceEncontrou(BattleUnit enemy)
    {
        txtBattleLog.text = textManager.GetMenuText("voceEncontrou") + " " + textManager.GetMenuText(enemy.UnitName);
    }

    /// <summary>
    /// acaoName serves as a text key; BattleManager passes a skill name or "Fugir" for fleeing.
    /// </summary>
    public void TentativaDeAcao(BattleUnit attacker ,string acaoName)
    {
        txtBattleLog.text = textManager.GetMenuText(attacker.UnitName) + " " + textManager.GetMenuText("Tentar") +" " + textManager.GetMenuText(acaoName);
    }

    public void ConcluiuAcao(BattleUnit attacker, string acaoName)
    {
        txtBattleLog.text = textManager.GetMenuText(attacker.UnitName) + " " + textManager.GetMenuText(acaoName);
    }

    /// <summary>
    /// The second line shows the item's listed healAmount.
    /// </summary>
    public void UsarItem(BattleUnit attacker, Item item)
    {

        txtBattleLog.text = $"{textManager.GetMenuText(attacker.UnitName)} {textManager.GetMenuText("Usou")} {textManager.GetMenuText(item.itemId)}<br>" +
                            $"{textManager.GetMenuText("ParaObter")} +{item.healAmount} {textManager.GetMenuText("DeVida")}";
    }

    public void VezDaUnidade(BattleUnit unit)
    {
        txtBattleLog.text = textManager.GetMenuText("VezDe") +" "+ textManager.GetMenuText(unit.UnitName);
    }
}
