/*
 * Runs a turn-based fight between the player and one enemy while the battle panel is enabled.
 * OnEnable resets the turn state from the enemy and player data and picks who moves first. Update
 * keeps the menu UI in step with the panel Animator's ChoiceTurn bool and starts an enemy action
 * when it is the enemy's turn. Actions are chained through delayed Invoke calls that name the
 * method as a string, and EndBattle shows the black panel before it either sends a defeated player
 * home or saves health and closes the tab, while FixedUpdate crossfades the music.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class BattleScript : MonoBehaviour
{

    [Header("Iniciador da Batalha")]
    [SerializeField]
    private GameObject javalis;

    [Header("Enermy")]
    [Tooltip("Adicione o Scriptable Object do inimigo aqui")]
    public Enermy inimigo;
    [Tooltip("Adicione o GameObject de Imagem aonde será exibida a imagem do inimigo")]
    [SerializeField]
    private GameObject enermyImageBattle;
    [Tooltip("Adicione o Slider de Vida do inimigo aqui")]
    [SerializeField]
    private Slider sliderInimigo;

    /// <summary>
    /// Enemy damage per hit. It starts as Forca times nivel and the growl buff raises it for a
    /// limited number of hits.
    /// </summary>
    private float danoInimigo;
    /// <summary>
    /// Enemy maximum health scaled by level: vida 10 at nivel 3 gives 30.
    /// </summary>
    private float maxVidaInimigo;

    [Header("Player")]
    [Tooltip("Adicione o GameObject de Imagem aonde será exibida a imagem do Player")]
    [SerializeField]
    private Image playerImageBattle;
    [Tooltip("Script do Player aqui")]
    [SerializeField]
    private PlayerController playerScript;
    [Tooltip("Dados/Status do Player Aqui")]
    [SerializeField]
    private PlayerData playerData;
    [Tooltip("Slider de Vida do Player aqui")]
    [SerializeField]
    private Slider sliderPlayer;

    /// <summary>
    /// Damage per player hit, taken from forcaBase when the battle opens.
    /// </summary>
    private float danoPlayer;
    [Tooltip("Dados/Status da aba de Status Player Aqui")]
    [SerializeField]
    private StatusBarPlayer statusBarPlayer;

    [Header("Text Manager")]
    [SerializeField]
    private TextManagerMenus textManager;

    [Header("BattleScript")]
    [Tooltip("Battle Script Animator Aqui")]
    [SerializeField]
    private Animator anim;
    [Tooltip("Objeto do Texto que mostra o nome do inimigo")]
    [SerializeField]
    private TMP_Text enermyNameTxtComponent;
    [Tooltip("Objeto do Texto que mostra o level do inimigo")]
    [SerializeField]
    private TMP_Text enermyLevelTxtComponent;
    [Tooltip("Objeto do Texto que mostra info do ataque")]
    [SerializeField]
    private TMP_Text textAtkInfo;
    [Tooltip("Objeto do Texto que mostra info/Log da batalha")]
    [SerializeField]
    private TMP_Text textBattleLog;
    [Tooltip("Objeto do Texto que indica que ação fazer agora")]
    [SerializeField]
    private TMP_Text textBattleSelecioneUmaOption;
    [Tooltip("Objeto do que Carrega os Botoes de Options")]
    [SerializeField]
    private GameObject btnsLateral;
    [Tooltip("Botoes de ataque do jogador")]
    [SerializeField]
    private GameObject battleBtns;
    [Tooltip("Objeto do Tela Preta para inicio/fim de batalha")]
    [SerializeField]
    private GameObject painelBlack;

    [Header("Audio")]
    [SerializeField]
    private AudioSource audioHit;
    [SerializeField]
    private AudioSource musicaJogo;
    [SerializeField]
    private AudioSource musicaBatalha;
    [SerializeField]
    private Slider musicaVolume;
    [SerializeField]
    private Slider volumeGeral;


    [Header("Casa")]
    [Tooltip("Script da Casa do jogador")]
    [SerializeField]
    private GameObject casaPlayer;
    [SerializeField]
    private GameObject PrimeiraMiaInCasa;
    [SerializeField]
    private GameObject miaInCasa;

    [Header("Armazem")]
    [Tooltip("GameObject do Armazem do jogador")]
    [SerializeField]
    private GameObject armazemGameObj;

    [Header("Quest")]
    [SerializeField]
    private MissionManager missionManager;


    /// <summary>
    /// EnableBtnInfo sets this and DisableBtnInfo clears it. While it is true during the player's
    /// choice, the attack info takes the place of the side buttons.
    /// </summary>
    private bool enableInfoAtk;
    /// <summary>
    /// True while leaving battle. It switches FixedUpdate from fading the battle music in to fading
    /// the game music back in.
    /// </summary>
    private bool taSaindo;

    /// <summary>
    /// Update picks the growl action only when this is above zero and no buff is running. OnEnable
    /// resets it to zero.
    /// </summary>
    private int qtdEnermyBuff;
    /// <summary>
    /// Enemy hits that still carry the growl bonus. Each enemy hit counts it down, and the bonus is
    /// removed when it reaches zero.
    /// </summary>
    private float enermyBuffDuration;

    /// <summary>
    /// Counts completed turns; the enemy never acts while this is still zero.
    /// </summary>
    private int roundCount;
    private bool enermyTurn;
    /// <summary>
    /// Stops Update from scheduling a second enemy action while one is already queued.
    /// </summary>
    private bool enermyInAction;

    /// <summary>
    /// Set when the player's health reaches the minimum, so BlackPainel takes the defeat route.
    /// </summary>
    private bool playerIsDefeated;


    // Start is called before the first frame update
    void Start()
    {
        textBattleSelecioneUmaOption.text = textManager.GetMenuText("EscolhaOqueFazer");

    }

    /// <summary>
    /// Runs each time the panel is activated, so every battle starts with fresh counters and full
    /// enemy health. It reads inimigo, which must be set before activation.
    /// </summary>
    void OnEnable()
    {
        roundCount = 0;
        enermyTurn = false;
        enermyInAction = false;
        playerIsDefeated = false;

        qtdEnermyBuff = 0;
        enermyBuffDuration = 0f;

        enermyNameTxtComponent.text = textManager.GetMenuText(inimigo.name);
        enermyLevelTxtComponent.text = textManager.GetMenuText("Nivel") + ":" + inimigo.nivel;

        enermyImageBattle.GetComponent<Image>().sprite = inimigo.enermyImage;
        enermyImageBattle.GetComponent<Animator>().runtimeAnimatorController = inimigo.enermyAnim;

        danoInimigo = inimigo.Forca * inimigo.nivel;
        maxVidaInimigo = inimigo.vida * inimigo.nivel;
        sliderInimigo.maxValue = maxVidaInimigo;
        sliderInimigo.value = sliderInimigo.maxValue;

        // Player health is not refilled: the slider takes the stored current health, with vidaBase
        // as its maximum.
        danoPlayer = playerData.forcaBase;
        sliderPlayer.maxValue = playerData.vidaBase;
        sliderPlayer.value = playerData.vidaAtual;
        Debug.Log(" Vai começar a batalha e o jogador tem: "+ sliderPlayer.value + " De Vida no SliderPLayer");
        Debug.Log(" Vai começar a batalha e o jogador tem: " + playerData.vidaAtual+ " De Vida Atual");
        //quem inicia é o que for mais agil
        if (playerData.agilidadeBase >= (inimigo.agilidade * inimigo.nivel))
        {
            // Ties go to the player: agility 4 against an enemy with agility 2 at level 2 (also 4)
            // lets the player choose first.
            anim.SetBool("ChoiceTurn", true);
            enermyTurn = false;
        }
        else
        {
            anim.SetBool("ChoiceTurn", false);
            // Even when the enemy goes first, Update waits for roundCount to leave zero, so the
            // enemy's opening move needs an AddRound call first.
            enermyTurn = true;
        }
        textBattleLog.text=  textManager.GetMenuText("voceEncontrou") + " " + textManager.GetMenuText(inimigo.name);
    }

    /// <summary>
    /// Four exclusive cases keyed on taSaindo. Entering battle, game music falls and battle music
    /// rises at a third of the slider target per second until the game track reaches zero and
    /// stops. Leaving, game music rises and battle music falls at the target divided by 1.9 per
    /// second until the game track reaches the target, and then the battle track stops.
    /// </summary>
    private void FixedUpdate()
    {
        if(taSaindo == false && musicaJogo.volume > 0 && musicaJogo.isPlaying)
        {
            Debug.Log("toca1");
            musicaJogo.volume -= (Time.fixedDeltaTime * (musicaVolume.value* volumeGeral.value) /3) ;
            // Battle music rises only while the game track is still fading, so it ends close to
            // the game track's starting volume: a game track at 0.6 and a battle track starting
            // from 0 leave the battle track near 0.6.
            musicaBatalha.volume += (Time.fixedDeltaTime * (musicaVolume.value * volumeGeral.value) /3 );
            
        }
        else if(taSaindo == false && musicaJogo.volume <= 0 && musicaJogo.isPlaying)
        {
            Debug.Log("toca2");
            musicaJogo.Stop();
        }
        else  if(taSaindo == true && musicaJogo.volume < (musicaVolume.value* volumeGeral.value) && musicaJogo.isPlaying)
        {
            Debug.Log("toca3");
            musicaJogo.volume += (Time.fixedDeltaTime * (musicaVolume.value* volumeGeral.value)/1.9f);
            musicaBatalha.volume -= (Time.fixedDeltaTime * (musicaVolume.value* volumeGeral.value) /1.9f);
        }
        else if(taSaindo == true && musicaJogo.volume >= (musicaVolume.value* volumeGeral.value) && musicaBatalha.isPlaying)
        {
            Debug.Log("toca4");
            musicaBatalha.Stop();
        }
    }

    // Update is called once per frame
    void Update()
    {
        // The Animator's ChoiceTurn bool decides the UI. While it is true, the log is swapped for
        // the prompt; otherwise the attack buttons hide and the log comes back.
        if(anim.GetBool("ChoiceTurn") == true)
        {
            if(textBattleLog.gameObject.activeSelf == true)
            {
                textBattleLog.gameObject.SetActive(false);

                if(textBattleSelecioneUmaOption.gameObject.activeSelf == false)
                {
                    textBattleSelecioneUmaOption.gameObject.SetActive(true);
                }
            }

            if(enableInfoAtk)
            {
                textAtkInfo.gameObject.SetActive(true);
                textAtkInfo.text = textManager.GetMenuText("Tipo") + ": " + textManager.GetMenuText("Ofensivo") +"<br>"+ textManager.GetMenuText("Dano")+ ":        " + danoPlayer;
            }else
            {
                textAtkInfo.gameObject.SetActive(false);
            }

            // The side buttons and the attack info are never shown together.
            btnsLateral.SetActive(!textAtkInfo.gameObject.activeSelf);
        }else
        {   
            enableInfoAtk = false;
            battleBtns.SetActive(false);
            textBattleLog.gameObject.SetActive(true);
        }

        // Starts at most one enemy action per turn, because enermyInAction stays true until
        // EndEnermyAction clears it.
        if(enermyTurn == true && enermyInAction == false && roundCount != 0)
        {
            enermyInAction = true;

            // The enemy is told apart by its exact name. Piranha always bites; any other enemy
            // growls when a buff is queued and none is active, and otherwise attacks.
            if(this.inimigo.name == "Piranha")
            {
                Debug.Log("PiranhaVaiMorder");
                // Invoke needs the exact method name as a string, and each step adds its own
                // delay: here 1 s, then 0.2 s before the bite text.
                Invoke("piranhaBite",1.0f);   
            }else if(qtdEnermyBuff > 0 && enermyBuffDuration == 0)
            {
                Invoke("EnermyGrount",1.0f);
            }else
            {
                Debug.Log("inimigo vai atacar ");
                Invoke("EnermyAtk",1.0f);
            }
        }
    }
    private void piranhaBite()
    {
        Invoke("MordidaPiranha",0.2f);
    }

    public void EnermyAtk()
    {
        Invoke("AnimAtaque",0.2f);
    }

    private void EnermyGrount()
    {
        Invoke("AnimBuff",0.2f);
    }

    private void EnermyActionLog(string input)
    {
        textBattleLog.text = textManager.GetMenuText(input);
        textBattleLog.text = textManager.GetMenuText("PlayerName") + " " + textManager.GetMenuText("Tentar") + " " + textManager.GetMenuText("Bater") + " " +textManager.GetMenuText("Em") + " " +  textManager.GetMenuText(inimigo.name);
        enermyImageBattle.GetComponent<Animator>().SetTrigger(input);
    }

    /// <summary>
    /// Only shows the growl text and fires the Rugir trigger; the damage bonus itself comes from
    /// UsarGrountBuff.
    /// </summary>
    private void AnimBuff()
    {
        textBattleLog.text = textManager.GetMenuText(inimigo.name) + " " + textManager.GetMenuText("Tentar") + " " + textManager.GetMenuText("Grunhido"); 
        Debug.Log("vai rugir");
        enermyImageBattle.GetComponent<Animator>().SetTrigger("Rugir");
    }

    /// <summary>
    /// Only sets the text and the Atacar trigger; the damage and the end of the turn come from the
    /// public DanoAtaqueInimigo and EndEnermyAction.
    /// </summary>
    private void AnimAtaque()
    {
        textBattleLog.text = textManager.GetMenuText(inimigo.name) + " " + textManager.GetMenuText("Tentar") + " " + textManager.GetMenuText("Bater") + " " +textManager.GetMenuText("Em") + " " + textManager.GetMenuText("PlayerName");
        enermyImageBattle.GetComponent<Animator>().SetTrigger("Atacar");
    }

    /// <summary>
    /// The piranha chain is fully timed here: the bite particle fires now, damage lands 0.75 s
    /// later, and the turn is handed back at 1 s.
    /// </summary>
    private void MordidaPiranha()
    {
        textBattleLog.text = textManager.GetMenuText(inimigo.name) + " " + textManager.GetMenuText("Tentar") + " " + textManager.GetMenuText("Morder") + " " +textManager.GetMenuText("Em") + " " + textManager.GetMenuText("PlayerName");
        // Requires a BattleEnermy component on the enemy image object.
        enermyImageBattle.GetComponent<BattleEnermy>().Mordeu();
        Invoke("DanoAtaqueInimigoPiranha",0.75f);
        Invoke("EndEnermyAction",1f);
    }

    /// <summary>
    /// Closes the choice menu and starts the player's attack animation; DanoAtaquePlayer applies
    /// the damage separately.
    /// </summary>
    public void PlayerAtk()
    {
        anim.SetBool("ChoiceTurn",false);
        textBattleLog.text = textManager.GetMenuText("PlayerName") + " " + textManager.GetMenuText("Tentar") + " " + textManager.GetMenuText("Bater") + " " +textManager.GetMenuText("Em") + " " +  textManager.GetMenuText(inimigo.name); 
        playerImageBattle.GetComponent<Animator>().SetTrigger("AtkPlayer");
    }

    public void PlayerBuff(int idItem)
    {
        
        anim.SetBool("ChoiceTurn",false);
        // Item 22 restores full health; any other id heals 1 point.
        if(idItem == 22)
        {
            textBattleLog.text = textManager.GetMenuText("PlayerName") + " " + textManager.GetMenuText("Usou") + " " + textManager.GetMenuText("ItemId:" + idItem);
            // The heal lands one second later, and EndPlayerAction hands the turn over one second
            // after that.
            Invoke("HealPlayer",1f);

        }else
        {
            textBattleLog.text = textManager.GetMenuText("PlayerName") + " " + textManager.GetMenuText("Usou") + " " + textManager.GetMenuText("AlimentoCru");
            Invoke("HealzinhoPlayer",1f);
        }   
    }
    
    public void AddRound()
    {
        roundCount++;
    }

    public void EnableBtnInfo()
    {
        enableInfoAtk = true;
    }

    public void DisableBtnInfo()
    {
        enableInfoAtk = false;
    }

    /// <summary>
    /// Unity's Slider clamps its value to minValue, so an overkill hit leaves the value exactly at
    /// the minimum and the &lt;= check still catches it.
    /// </summary>
    public void DanoAtaquePlayer()
    {
        textBattleLog.text = textManager.GetMenuText("PlayerName") + " " + textManager.GetMenuText("Acertou") + " " + textManager.GetMenuText(inimigo.name);
        audioHit.Play();
        sliderInimigo.value -= danoPlayer;
        if(sliderInimigo.value <= sliderInimigo.minValue)
        {
            textBattleLog.text = textManager.GetMenuText(inimigo.name) + " " + textManager.GetMenuText("Derrotado");
            // XP is granted at once; the closing sequence follows after EndBattle's delays.
            playerData.GanharXP(inimigo.xpDrop);

            EndBattle();
        }
    }

    public void HealPlayer()
    {
        textBattleLog.text = textManager.GetMenuText("PlayerName") + " " + textManager.GetMenuText("Restaurou100%");
        // The slider's maximum is vidaBase, so this is a full heal.
        sliderPlayer.value = playerData.vidaBase;
        Invoke("EndPlayerAction",1f);
    }

    public void HealzinhoPlayer()
    {
        textBattleLog.text = textManager.GetMenuText("PlayerName") + " " + textManager.GetMenuText("Curou1");
        // The slider clamps the result at vidaBase.
        sliderPlayer.value += 1;
        Invoke("EndPlayerAction",1f);
    }
    
    /// <summary>
    /// Raises damage by twice the level for the next three enemy hits: Forca 3 at nivel 2 goes from
    /// 6 to 10, then back to 6 after the third hit.
    /// </summary>
    public void UsarGrountBuff()
    {
        Debug.Log("Usou Grunt");
        textBattleLog.text = textManager.GetMenuText(inimigo.name) + " " + textManager.GetMenuText("Grunhido");
        danoInimigo += inimigo.nivel*2;
        enermyBuffDuration = 3f;
    }

    public void DanoAtaqueInimigoPiranha()
    {
        textBattleLog.text = textManager.GetMenuText(inimigo.name) + " " + textManager.GetMenuText("Acertou") + " " + textManager.GetMenuText("Morder") + " " + textManager.GetMenuText("PlayerName");
        audioHit.Play();
        Debug.Log("vai sofrer dano e tem : " +  sliderPlayer.value + " De vida");
        sliderPlayer.value -= danoInimigo ;
        Debug.Log("Jgoador sofreu :" + danoInimigo + "de dano e ficou com " +  sliderPlayer.value + "De vida ");

            // Each landed hit uses up one buffed hit. At zero, damage returns to the base value of
            // Forca times nivel, which drops the bonus.
            if(enermyBuffDuration > 0)
            {
                enermyBuffDuration -- ;
                if(enermyBuffDuration == 0)
                {
                    danoInimigo = inimigo.Forca * inimigo.nivel;
                }
            }

        // After a defeat here, the scheduled EndEnermyAction still runs, but it skips AddRound
        // because the player's health is at the minimum.
        if(sliderPlayer.value <= sliderPlayer.minValue)
        {
            textBattleLog.text = textManager.GetMenuText("PlayerName") + " " + textManager.GetMenuText("Derrotado") ;
            playerIsDefeated = true;

            EndBattle();
        }
    }
    /// <summary>
    /// The non-piranha counterpart of DanoAtaqueInimigoPiranha, with the same buff countdown and
    /// defeat check.
    /// </summary>
    public void DanoAtaqueInimigo()
    {
        textBattleLog.text = textManager.GetMenuText(inimigo.name) + " " + textManager.GetMenuText("Acertou") + " " +textManager.GetMenuText("PlayerName");
        audioHit.Play();
        
        sliderPlayer.value -= danoInimigo ;

            if(enermyBuffDuration > 0)
            {
                enermyBuffDuration -- ;
                if(enermyBuffDuration == 0)
                {
                    danoInimigo = inimigo.Forca * inimigo.nivel;
                }
            }

        if(sliderPlayer.value <= sliderPlayer.minValue)
        {
            textBattleLog.text = textManager.GetMenuText("PlayerName") + " " + textManager.GetMenuText("Derrotado") ;
            playerIsDefeated = true;

            EndBattle();
        }
    }

    /// <summary>
    /// Clears the enemy-turn flags so Update can schedule again later, and gives the menu back to
    /// the player only if the player is still alive.
    /// </summary>
    public void EndEnermyAction()
    {
        Debug.Log("Fim do Turno inimigo");
        enermyTurn = false;
        enermyInAction = false;
        if(sliderPlayer.value > sliderPlayer.minValue)
        {
            AddRound();
            anim.SetBool("ChoiceTurn",true);
        }
    }
    /// <summary>
    /// When the enemy survives, this passes the turn and increments roundCount, which together let
    /// Update start the enemy action.
    /// </summary>
    public void EndPlayerAction()
    {
        if(sliderInimigo.value > sliderInimigo.minValue)
        {
            enermyTurn = true;
            AddRound();
        }
    }

    /// <summary>
    /// The two-second delay keeps the final log line on screen before BlackPainel runs.
    /// </summary>
    private void EndBattle()
    {
        Invoke("BlackPainel",2f);
    }

    /// <summary>
    /// Starts the game track and sets taSaindo, so FixedUpdate fades the game music back in while
    /// the black panel is shown.
    /// </summary>
    private void BlackPainel()
    {
        musicaJogo.Play();
        taSaindo = true;

        painelBlack.SetActive(true);

        if(playerIsDefeated)
        {
            playerIsDefeated = false;
            Invoke("PlayerDerrotado",2f);
        }else
        {
            // Only a win writes the slider's health back to playerData; after a defeat,
            // PlayerDerrotado restores full health instead.
            playerData.vidaAtual = sliderPlayer.value;
            statusBarPlayer.UpdateData();
            Invoke("CloseBattleTab", 2f);
        }
    }

    /// <summary>
    /// Sends the defeated player home: health is restored to full, the house is shown, the player
    /// is moved to a fixed position, and control returns two seconds later.
    /// </summary>
    private void PlayerDerrotado()
    {
        playerData.vidaAtual = playerData.vidaBase;
        Debug.Log("PLayerDerrotado");
        // A set javalis reference is what causes the warehouse to be hidden on defeat.
        if(javalis != null)
        {
            Debug.Log("ArmazemDesativado");
            armazemGameObj.SetActive(false);
        }
        // Shows PrimeiraMiaInCasa while it is assigned, and miaInCasa otherwise.
        if(PrimeiraMiaInCasa != null)
        {
            PrimeiraMiaInCasa.SetActive(true);        
        }else
        {
            miaInCasa.SetActive(true);
        }
        
        this.gameObject.SetActive(false);
        casaPlayer.SetActive(true);
        // Hard-coded return position; LastDirectionY is set to -1 for the player's idle facing.
        playerScript.transform.position = new Vector2(-3.6666f,2.75f);
        playerScript.GetComponent<Animator>().SetFloat("LastDirectionY", -1);
        Invoke("LiberarJogador", 2f);
    }

    /// <summary>
    /// On a win, destroys the javalis object if one was set, and two seconds later completes and
    /// activates missions.
    /// </summary>
    private void CloseBattleTab()
    {
        if(javalis != null)
        {
            Debug.Log("Javali derrotado missao concluida");
            Destroy(javalis);
            Invoke("MissionComplete",2f);
        }
        this.gameObject.SetActive(false);
        Invoke("LiberarJogador", 2f);
    }
    private void MissionComplete()
    {
        // Fixed mission ids: one mission is completed and another is activated.
        missionManager.CompletaMissao(7);
        missionManager.ActiveMissao(9);
    }

    private void LiberarJogador()
    {
        playerScript.LiberarPlayer();
    }
     /// <summary>
     /// An exit path without the black panel or any win or defeat handling: it saves the current
     /// health, starts the game music fade and hides the panel after two seconds.
     /// </summary>
     public void CloseBattelPainel()
    {
        musicaJogo.Play();
        taSaindo = true;

        playerData.vidaAtual = sliderPlayer.value;
        Invoke("DesactiveBattlePainel",2f);
    }

    private void DesactiveBattlePainel()
    {
        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// Playing the battle track from volume zero with taSaindo false lets FixedUpdate fade it up as
    /// the game track fades down.
    /// </summary>
    public void EnableBattleMusic()
    {
        taSaindo = false;
        musicaBatalha.Play();
        musicaBatalha.volume = 0;
    }
}
