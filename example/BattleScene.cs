using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// HOST: the game's battle scene and its assets, which Unity would load from files, made from the
/// game's real classes, their fields set by name as the scene sets them. Sprites, clips and animator
/// controllers are blank placeholders.
/// </summary>
public class BattleScene
{
    /// <summary>
    /// Seconds of game time that each RunFrame in Play advances. The default maxSeconds of 600 is
    /// 30,000 frames.
    /// </summary>
    public const float Frame = 0.02f;

    public TextManagerMenus Texts;
    public PlayerData PlayerData;
    /// <summary>
    /// Keyed by EnermyName. NewEnemy overwrites an entry if it is given the same name twice.
    /// </summary>
    public readonly Dictionary<EnermyName, Enermy> Enemies = new Dictionary<EnermyName, Enermy>();
    public Item Maca;
    public Item CarneCrua;

    public GameObject BattlePanel;
    public BattleManager Battle;
    public BattleUIController BattleUI;
    public TMP_Text BattleLog;
    public GameObject Buttons;
    public Slider PlayerHealth;
    public Slider EnemyHealth;
    public BattleAnimationUnitController PlayerUnitView;
    public BattleAudioController BattleAudio;
    public AudioSource Effect;
    public AudioSource MusicGame;
    public AudioSource MusicBattle;
    public GameObject FadePanel;
    public MissionManager Missions;
    public StatusBarPlayer StatusBar;
    public InventoryManager Inventory;
    public GameSystems Systems;
    public GameObject ConfirmPanel;
    public TMP_Text ConfirmText;
    public Button ConfirmYes;
    public Button ConfirmNo;
    public HouseManager House;
    public HouseManager Warehouse;
    public Transform Bed;
    public GameObject MiaPrimeiroResgate;
    public GameObject MiaResgate;
    public JavaliCombat Javali;
    public PlayerController Player;
    public Clips Clips;
    public readonly List<GameObject> Particles = new List<GameObject>();

    /// <summary>
    /// Loads the scene; the hotbar starts with three Maçãs.
    /// </summary>
    public static BattleScene Build()
    {
        BattleScene scene = new BattleScene();
        EngineHost.LoadScene(scene.Make);
        // Inventory is only set inside Make, so the Maçãs can go in only after LoadScene. They
        // fill hotbar slot 0, and the loot test expects that slot to stay at 3.
        scene.Inventory.AddItemSmart(scene.Maca, 3);
        return scene;
    }

    /// <summary>
    /// Starts a battle against the enemy and, each time the player's buttons show, presses the next
    /// of presses in turn (0 to 3: that skill, 4: a healing item from the hotbar, 5: flee), until the
    /// panel closes or maxSeconds of game time pass. Each new battle log line and health change goes
    /// to print with the game time.
    /// </summary>
    public void Play(EnermyName enemy, int[] presses, Action<string> print, float maxSeconds = 600f)
    {
        Player.EmBatalha(true);
        // The enemy is chosen before the panel switches on. The panel was built inactive, so
        // switching it on is what runs its scripts' OnEnable, and Awake the first time.
        Battle.SelectEnemy(Enemies[enemy]);
        BattlePanel.SetActive(true);

        // Both start as null, so the first frame always prints the log line and the health line.
        string log = null;
        string health = null;
        bool buttonsShown = false;
        int next = 0;
        // Game-time deadline. The loop also stops as soon as the battle closes its panel.
        float end = Time.time + maxSeconds;
        while (BattlePanel.activeSelf && Time.time < end)
        {
            EngineHost.RunFrame(Frame);
            if (BattleLog.text != log)
            {
                log = BattleLog.text;
                print($"[{Time.time,6:0.00}s] {log.Replace("<br>", " ")}");
            }
            string nowHealth = $"player {PlayerHealth.value}/{PlayerHealth.maxValue}, enemy {EnemyHealth.value}/{EnemyHealth.maxValue}";
            if (nowHealth != health)
            {
                health = nowHealth;
                print($"[{Time.time,6:0.00}s] health: {health}");
            }
            // This presses only on the frame the buttons appear, not on every frame they stay up.
            // Presses cycle, so { 0 } keeps using skill 0. An empty presses array throws
            // DivideByZeroException on the first press.
            if (Buttons.activeSelf && !buttonsShown)
                Press(presses[next++ % presses.Length], print);
            buttonsShown = Buttons.activeSelf;
        }
    }

    /// <summary>
    /// Button 4 uses the first healing item in the hotbar, and falls back to skill 0 when none is
    /// left. Every other number goes straight to BtnAcao.
    /// </summary>
    private void Press(int button, Action<string> print)
    {
        print($"[{Time.time,6:0.00}s] > {button}");
        InventorySlot[] hotbar = Inventory.Hotbar.GetInventory().Slots;
        int slot = Array.FindIndex(hotbar, s => !s.IsEmpty && s.Item.type == ItemType.Healing);
        if (button != 4 || slot < 0)
        {
            if (button == 4)
                print("no healing item left: 0 instead");
            Battle.BtnAcao(button == 4 ? 0 : button);
            return;
        }
        Systems.UseItem(slot, Inventory.Hotbar);
        // Sim is clicked at once, on the confirm panel that GameSystems was given, answering for
        // the player.
        ConfirmYes.onClick.Invoke();
    }

    private void Make()
    {
        // Texts and the assets come first. SetField receives the value at the time of the call, so
        // Texts and PlayerData must exist before any component is handed them.
        Texts = Add<TextManagerMenus>("TextManager").SetField("menusFile", "Menus");
        MakeAssets();

        FadePanel = Inactive("Fade");
        FadePanel.AddComponent<AutoDesActive>();
        ScreenTransitionController transition = Add<ScreenTransitionController>("ScreenTransition").SetField("fadePanel", FadePanel);
        Missions = Add<MissionManager>("MissionManager");

        GameObject audio = new GameObject("BattleAudio");
        Effect = audio.AddComponent<AudioSource>();
        MusicGame = audio.AddComponent<AudioSource>();
        MusicBattle = audio.AddComponent<AudioSource>();
        // 0.8 is master 1 times the music slider's 0.8. The audio test expects the exploration
        // music to return to this level.
        MusicGame.volume = 0.8f;
        MusicGame.Play();
        BattleAudio = audio.AddComponent<BattleAudioController>()
            .SetField("audioEffect", Effect).SetField("musicGame", MusicGame).SetField("musicBattle", MusicBattle)
            .SetField("masterVolume", NewSlider("MasterVolume", 1f, 1f)).SetField("musicVolume", NewSlider("MusicVolume", 1f, 0.8f));

        StatusBar = Add<StatusBarPlayer>("StatusBar")
            .SetField("playerData", PlayerData).SetField("sliderVida", NewSlider("StatusVida", 1f, 0f))
            .SetField("txtNivel", Add<TMP_Text>("StatusNivel")).SetField("textManager", Texts);

        PlayerUnitView = UnitView("PlayerUnit");
        BattleAnimationUnitController enemyUnitView = UnitView("EnemyUnit");

        // The battle scripts added to this panel stay asleep until Play switches it on.
        BattlePanel = Inactive("BattlePanel");
        Animator panelAnimator = BattlePanel.AddComponent<Animator>();
        Battle = BattlePanel.AddComponent<BattleManager>();
        BattleUI = BattlePanel.AddComponent<BattleUIController>();
        BattleAnimationController animationController = BattlePanel.AddComponent<BattleAnimationController>().SetField("battlePanelAnimator", panelAnimator);
        BattleLog = Add<TMP_Text>("TxtBattleLog");
        Buttons = Inactive("BtnsLateral");
        PlayerHealth = NewSlider("PlayerHealth", 1f, 0f);
        EnemyHealth = NewSlider("EnemyHealth", 1f, 0f);
        BattleUI.SetField("StatusBarPlayer", StatusBar).SetField("playerHealthSlider", PlayerHealth).SetField("enemyHealthSlider", EnemyHealth)
            .SetField("txtEnermyName", Add<TMP_Text>("TxtEnermyName")).SetField("txtEnermyLevel", Add<TMP_Text>("TxtEnermyLevel"))
            .SetField("txtBattleLog", BattleLog).SetField("txtAtkInfo", Add<TMP_Text>("TxtAtkInfo")).SetField("txtBtlSlcOpt", Add<TMP_Text>("TxtBtlSlcOpt"))
            .SetField("btnsLateral", Buttons).SetField("UiBtnsAtk", Inactive("UiBtnsAtk")).SetField("btlItemsConsumiveis", Inactive("BtlItemsConsumiveis"))
            .SetField("textManager", Texts);
        Battle.SetField("playerData", PlayerData).SetField("uiController", BattleUI).SetField("animationController", animationController)
            .SetField("animationControllerPlayer", PlayerUnitView).SetField("animationControllerEnemy", enemyUnitView)
            .SetField("audioController", BattleAudio).SetField("screenTransition", transition).SetField("missionManager", Missions);

        Inventory = Add<InventoryManager>("InventoryManager");
        Player = Add<PlayerController>("Player");
        Player.gameObject.AddComponent<Animator>();

        ConfirmPanel = Inactive("ConfirmPanel");
        ConfirmYes = Add<Button>("BtnSim");
        ConfirmNo = Add<Button>("BtnNao");
        ConfirmUseItemUI confirm = Add<ConfirmUseItemUI>("ConfirmUseItem")
            .SetField("painel", ConfirmPanel).SetField("txtItem", ConfirmText = Add<TMP_Text>("TxtItem"))
            .SetField("btnSim", ConfirmYes).SetField("btnNao", ConfirmNo).SetField("textManager", Texts);
        Systems = Add<GameSystems>("GameSystems")
            .SetField("inventory", Inventory).SetField("playerController", Player).SetField("playerData", PlayerData)
            .SetField("battleManager", Battle).SetField("confirmUI", confirm);

        House = Structure("Casa", new Vector2(0f, 0f), transition);
        Warehouse = Structure("Armazem", new Vector2(20f, 0f), transition);
        Bed = new GameObject("Cama").transform;
        Bed.position = new Vector2(-3.6666f, 2.75f);
        MiaPrimeiroResgate = Inactive("MiaPrimeiroResgate");
        MiaResgate = Inactive("MiaResgate");
        Add<NPCManager>("NPCManager").SetField("npcs", new[] { MiaPrimeiroResgate, MiaResgate });
        Javali = Add<JavaliCombat>("Javali");
        Add<WorldStateController>("WorldState")
            .SetField("battleManager", Battle).SetField("warehouseStructure", Warehouse).SetField("playerHouseStructure", House)
            .SetField("playerTransform", Player.transform).SetField("bedPosition", Bed).SetField("playerController", Player)
            .SetField("wareHouseJavaliCombat", Javali).SetField("missionManager", Missions);

        // Clips come last, because Particles is only complete once both UnitView calls have run.
        Clips = Add<Clips>("Clips");
        Clips.Add(BattlePanel, 1f, "IntroFinished");
        Clips.Add(FadePanel, 1f, "DesActive");
        foreach (GameObject particle in Particles)
            Clips.Add(particle, 0.5f, "DesActive");
    }

    private void MakeAssets()
    {
        // BaseWeight sets how often an enemy picks a skill. The tests raise and lower it to force
        // a choice.
        SkillData bater = Skill("Bater", SkillType.Damage, 3, BattleAnimationUnitController.ParticleName.Bater);
        SkillData baterRapido = Skill("BaterRapido", SkillType.Damage, 2, BattleAnimationUnitController.ParticleName.Bater);
        SkillData morder = Skill("Morder", SkillType.Damage, 2, BattleAnimationUnitController.ParticleName.Morder);
        SkillData grunhido = Skill("Grunhido", SkillType.Buff, 1, BattleAnimationUnitController.ParticleName.Grunhido);
        // Value 2 doubles strength while the buff lasts: the player's 10 becomes 20 in the tests.
        grunhido.Value = 2f;
        grunhido.Duration = 3;

        PlayerData = ScriptableObject.CreateInstance<PlayerData>();
        // The player starts at full health, and the tests measure damage and healing against 100.
        PlayerData.nivel = 1;
        PlayerData.vidaBase = PlayerData.vidaAtual = 100f;
        PlayerData.forcaBase = 10f;
        PlayerData.agilidadeBase = 6f;
        PlayerData.skills = new List<SkillData> { bater, baterRapido, morder, grunhido };

        Maca = NewItem("Maca", ItemType.Healing);
        Maca.healAmount = 30f;
        CarneCrua = NewItem("CarneCrua", ItemType.Material);

        NewEnemy(EnermyName.Javali, 2, 4f, 30f, 2f, 20, new List<SkillData> { bater, grunhido }, Loot(CarneCrua, 1, 2, 100f), Loot(Maca, 1, 1, 50f));
        NewEnemy(EnermyName.Morcego, 1, 5f, 25f, 9f, 10, new List<SkillData> { morder });
        NewEnemy(EnermyName.Piranha, 2, 3f, 20f, 4f, 15, new List<SkillData> { morder }, Loot(CarneCrua, 1, 1, 100f));
        NewEnemy(EnermyName.Dourado, 3, 5f, 40f, 3f, 50, new List<SkillData> { bater, morder, grunhido }, Loot(Maca, 1, 3, 100f));
    }

    /// <summary>
    /// The name goes to both the Unity name and SkillName. The sound clip takes the skill's name,
    /// so each clip can be told apart.
    /// </summary>
    private static SkillData Skill(string name, SkillType type, int weight, BattleAnimationUnitController.ParticleName particle)
    {
        SkillData skill = ScriptableObject.CreateInstance<SkillData>();
        skill.name = skill.SkillName = name;
        skill.Type = type;
        skill.BaseWeight = weight;
        skill.Particle = particle;
        skill.SoundEffect = new AudioClip { name = name };
        return skill;
    }

    private static Item NewItem(string id, ItemType type)
    {
        Item item = ScriptableObject.CreateInstance<Item>();
        item.name = item.itemId = id;
        item.type = type;
        return item;
    }

    private static Enermy.LootDrop Loot(Item item, int min, int max, float chance)
    {
        // dropChance is a percentage: 100 always drops, 0 never does.
        return new Enermy.LootDrop { item = item, minAmount = min, maxAmount = max, dropChance = chance };
    }

    /// <summary>
    /// forca, vida and agilidade are per level. In the tests, Dourado's 40 life at level 3 shows as
    /// 120, and its agility of 3 counts as 9.
    /// </summary>
    private void NewEnemy(EnermyName name, int nivel, float forca, float vida, float agilidade, int xp, List<SkillData> skills, params Enermy.LootDrop[] loot)
    {
        Enermy enemy = ScriptableObject.CreateInstance<Enermy>();
        enemy.name = name.ToString();
        enemy.Name = name;
        enemy.nivel = nivel;
        enemy.Forca = forca;
        enemy.vida = vida;
        enemy.agilidade = agilidade;
        enemy.xpDrop = xp;
        enemy.skills = skills;
        enemy.lootTable = new List<Enermy.LootDrop>(loot);
        enemy.enermyImage = new Sprite { name = enemy.name };
        enemy.enermyAnim = new RuntimeAnimatorController { name = enemy.name };
        Enemies[name] = enemy;
    }

    private BattleAnimationUnitController UnitView(string name)
    {
        GameObject unit = new GameObject(name);
        Animator animator = unit.AddComponent<Animator>();
        SpriteRenderer sprite = unit.AddComponent<SpriteRenderer>();
        BattleAnimationUnitController view = unit.AddComponent<BattleAnimationUnitController>()
            .SetField("unitAnimator", animator).SetField("unitSprite", sprite);
        // This order sets the indexes in Particles. For PlayerUnit, 0 is grunhido, 1 is bater and
        // 2 is morder, and the tests rely on that.
        foreach (string field in new[] { "grunhidoParticle", "baterParticle", "morderParticle" })
        {
            GameObject particle = Inactive(name + "." + field);
            particle.AddComponent<AutoDesActive>();
            Particles.Add(particle);
            view.SetField(field, particle);
        }
        return view;
    }

    /// <summary>
    /// The doors sit one unit above and below door. Armazem at (20, 0) gets its inside door at (20,
    /// 1) and its outside door at (20, -1).
    /// </summary>
    private static HouseManager Structure(string name, Vector2 door, ScreenTransitionController transition)
    {
        Transform inside = new GameObject(name + "PortaDentro").transform;
        inside.position = door + new Vector2(0f, 1f);
        Transform outside = new GameObject(name + "PortaFora").transform;
        outside.position = door - new Vector2(0f, 1f);
        return Add<HouseManager>(name).SetField("interior", Inactive(name + "Interior"))
            .SetField("portaDentro", inside).SetField("portaFora", outside).SetField("screenTransition", transition);
    }

    private static Slider NewSlider(string name, float max, float value)
    {
        Slider slider = Add<Slider>(name);
        slider.maxValue = max;
        slider.value = value;
        return slider;
    }

    /// <summary>
    /// Each component gets its own GameObject, so GetComponent on it finds only that component and
    /// its Transform.
    /// </summary>
    public static T Add<T>(string name) where T : Component, new()
    {
        return new GameObject(name).AddComponent<T>();
    }

    /// <summary>
    /// While the scene loads, SetActive only clears activeSelf. Scripts added afterwards wake when
    /// the object is switched on.
    /// </summary>
    public static GameObject Inactive(string name)
    {
        GameObject go = new GameObject(name);
        go.SetActive(false);
        return go;
    }
}
