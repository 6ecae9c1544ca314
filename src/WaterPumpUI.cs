/*
 * Runs a pumping minigame in the UI. Mouse drags, or an auto mode that oscillates, set a 0–1
 * target, and a piston eases toward that point between a start pivot and an end pivot. The
 * piston's speed fills a progress bar. Update runs input, auto mode, movement, speed measurement,
 * character animation, progress and the stage sprite in that order, so each step reads values set
 * earlier in the same frame. At full progress a coroutine fires geyser particles over a fixed
 * duration and then resets progress. Two modes swap the pivot pair, the sprite stages and the leak
 * particle index.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class WaterPumpUI : MonoBehaviour
{
    [System.Serializable]
    public class PumpStage
{
    /// <summary>
    /// Compared with targetValue; of the stages whose point is reached, the one with the highest
    /// index is shown.
    /// </summary>
    [Range(0f,1f)]
    public float triggerPoint;
    public Sprite sprite;
}

    [Header("Pivot Sets")]
    [SerializeField] private RectTransform startPivotA;
    [SerializeField] private RectTransform endPivotA;

    [SerializeField] private RectTransform startPivotB;
    [SerializeField] private RectTransform endPivotB;
    [Header("Movimento")]
    [SerializeField] private float smoothSpeed = 5f;
    [SerializeField] private float mouseSensitivity = 0.002f;
    [Header("Referências")]
    [SerializeField] private RectTransform piston;
    /// <summary>
    /// The active pivot pair, taken from set A or set B by OnEnable and TogglePumpMode; every
    /// movement, distance and direction calculation reads these two.
    /// </summary>
    private RectTransform startPivot;
private RectTransform endPivot;

    [SerializeField] private Slider progressSlider;
    [SerializeField] private GameObject geyserEffect;
    /// <summary>
    /// Indexed by pumpMode, so mode B needs a second entry.
    /// </summary>
    [SerializeField] private GameObject[] sideLeakParticle;
    [SerializeField] private Button autoButton;
    [SerializeField] private TMP_Text autoButtonText;

    [Header("Mode Switch")]
    [SerializeField] private Button pumpModeButton;
    [SerializeField] private TMP_Text pumpModeText;

    [Header("Áudio")]
    [SerializeField] private AudioSource audioSourceSwap;
    [SerializeField] private AudioSource audioSourceGeyser;

    [Header("Visual")]
    [SerializeField] private Image fillImage;

    [Header("Visual da Bomba")]
    [SerializeField] private Image pumpImage;

    [Header("Pump Stages")]
    [SerializeField] private PumpStage[] pumpStagesA;
    [SerializeField] private PumpStage[] pumpStagesB;
    /// <summary>
    /// Points at pumpStagesA or pumpStagesB to match the current mode.
    /// </summary>
    private PumpStage[] pumpStages;

    /// <summary>
    /// -1 matches no stage, so the next UpdatePumpVisual always sets the sprite.
    /// </summary>
    private int currentStage = -1;

    [Header("Sistema")]
    [SerializeField] private float efficiencyMultiplier = 200f;
    /// <summary>
    /// The band of piston speed, in anchored units per second, that earns the bonus rate; below
    /// idealMinSpeed progress drains, above idealMaxSpeed the penalty rate applies.
    /// </summary>
    [SerializeField] private float idealMinSpeed = 200f;
    [SerializeField] private float idealMaxSpeed = 400f;
    [SerializeField] private float idealBonusMultiplier = 2f;
    [SerializeField] private float overPumpPenalty = 0.5f;

    [Header("Progresso")]
    [SerializeField] private float maxProgress = 100f;
    [SerializeField] private float progressDecreaseSpeed = 5f;
    [SerializeField] private float geyserDuration = 3f;

    [SerializeField] private Color normalColor = Color.white;
    [SerializeField] private Color idealColor = Color.green;
    [SerializeField] private Color overColor = Color.red;

    [Header("Auto")]
    [SerializeField] private float autoSpeed = 2f;
    // referência para a animação do personagem
    [Header("Character Animation")]
    [SerializeField] private Animator characterAnimator;
    [SerializeField] private float animationSpeedMultiplier = 0.01f;
    private float animationProgress = 0f;
    [Header("Geyser Particles")]
    [SerializeField] private GeyserParticle[] geyserParticles;

    /// <summary>
    /// Each entry fires geyserDuration * triggerPercent seconds after the geyser routine starts.
    /// Entries are awaited in array order, so an entry whose time has already passed fires without
    /// further delay after the one before it.
    /// </summary>
    [System.Serializable]
    public class GeyserParticle
    {
        public GameObject particle;

        [Range(0f, 1f)]
        public float triggerPercent;  // 1 = imediato. 0.5 = metade do tempo.
    }
    private float pistonDistance;
    private float pistonMovement;
    private float pistonSpeed;
    private float lastPistonDistance;
    /// <summary>
    /// 0 selects mode A and 1 selects mode B; it also indexes sideLeakParticle.
    /// </summary>
    private int pumpMode = 0;

    private bool isDragging = false;
    private bool geyserActive = false;
    private bool hitPlayed = false;
    /// <summary>
    /// 0 is manual; 1 to 5 multiply the auto oscillation speed.
    /// </summary>
    private int autoLevel = 0;
    [Header("Geyser Visibility")]
    [SerializeField] private float endPositionTolerance = 20f;

    /// <summary>
    /// True when the piston lies within endPositionTolerance of the end pivot; the geyser routine
    /// then shows the side leak instead of the spout particle.
    /// </summary>
    private bool IsPistonBlockingGeyser()
    {
        float dist = Vector2.Distance(
            piston.anchoredPosition,
            endPivot.anchoredPosition
        );

        return dist <= endPositionTolerance;
    }

    /// <summary>
    /// Fraction of the way from startPivot to endPivot that the piston eases toward, kept within
    /// 0..1.
    /// </summary>
    private float targetValue = 0f;
    /// <summary>
    /// Despite its name, this holds the piston's height fraction from the previous frame and is
    /// used to tell the stroke direction.
    /// </summary>
    private float lastTargetValue = 0f;
    private float progress;

    private Vector2 lastMousePosition;

    [Header("DesativarPainel")]
    [SerializeField] private Button closePumpPainelBtn;

    void Awake()
    {
        // Listeners are added once in Awake, so re-enabling the panel does not add them twice.
        autoButton.onClick.AddListener(ToggleAutoMode);
        pumpModeButton.onClick.AddListener(TogglePumpMode);
        closePumpPainelBtn.onClick.AddListener(ClosePumpPainel);
    }

    void OnEnable()
    {
        // Each time the panel is enabled it returns to mode A, whatever mode was active when it
        // closed; autoLevel is kept.
        progressSlider.maxValue = maxProgress;
        progressSlider.minValue = 0f;

        pumpMode = 0;
        startPivot = startPivotA;
        endPivot = endPivotA;

        pumpStages = pumpStagesA;
        pumpModeText.text = "MODE A";
        currentStage = -1;

        ResetPump();
    }

    void Update()
    {
        // Order matters: speed is measured after the piston moves, and progress reads that speed
        // in the same frame.
        HandleInput();
        HandleAutoMode();
        MovePiston();
        CalculatePistonMovement();
        UpdateCharacterAnimation();
        UpdateProgress();
        UpdatePumpVisual();
        HandleSound();
    }

    /// <summary>
    /// While the button is held, mouse motion moves targetValue. It returns at once in auto mode
    /// and during the geyser, so the pump cannot be driven by hand then.
    /// </summary>
    void HandleInput()
    {
        // Se o auto nível estiver ativo, desativar o input manual do usuário
        if (autoLevel > 0 || geyserActive)
            return;

        if (Input.GetMouseButtonDown(0))
        {
            isDragging = true;
            lastMousePosition = Input.mousePosition;
        }
        if (Input.GetMouseButtonUp(0))
        {
            isDragging = false;
        }

        if (isDragging)
        {
            Vector2 mouseDelta = (Vector2)Input.mousePosition - lastMousePosition;

            Vector2 direction = (endPivot.anchoredPosition - startPivot.anchoredPosition).normalized;
            // Only motion along the start-to-end axis counts. With sensitivity 0.002, dragging 100
            // pixels toward the end pivot adds 0.2 to targetValue, and sideways motion adds
            // nothing.
            float projection = Vector2.Dot(mouseDelta, direction);

            targetValue += projection * mouseSensitivity;
            targetValue = Mathf.Clamp01(targetValue);

            lastMousePosition = Input.mousePosition;
        }
    }

    void HandleAutoMode()
    {
        if (autoLevel == 0 || geyserActive)
            return;

        // Maps a sine wave onto 0..1, with one full stroke every 2π/(autoSpeed·autoLevel) seconds:
        // about 3.14 s at level 1 and about 0.63 s at level 5 with autoSpeed 2.
        targetValue = (Mathf.Sin(Time.time * autoSpeed * autoLevel) + 1f) / 2f;
    }

    void ToggleAutoMode()
    {
        // Cycles through the levels 0,1,2,3,4,5 and then back to 0.
        autoLevel++;

        if (autoLevel > 5)
            autoLevel = 0;

        switch (autoLevel)
        {
            case 0:
                autoButtonText.text = "MANUAL";
                break;
            case 1:
                autoButtonText.text = "AUTO 1x";
                break;
            case 2:
                autoButtonText.text = "AUTO 2x";
                break;
            case 3:
                autoButtonText.text = "AUTO 3x";
                break;
            case 4:
                autoButtonText.text = "AUTO 4x";
                break;
            case 5:
                autoButtonText.text = "AUTO 5x";
                break;
        }
    }
    void TogglePumpMode()
    {
        // Stops a running geyser coroutine so it cannot fire particles or call StopGeyser after
        // the switch. StopGeyser runs while pumpMode still has its old value, so the current
        // mode's leak particle is the one turned off.
        StopAllCoroutines();
        StopGeyser();

        pumpMode++;
        if (pumpMode > 1)
            pumpMode = 0;

        if (pumpMode == 0)
        {
            startPivot = startPivotA;
            endPivot = endPivotA;
            pumpStages = pumpStagesA;
            pumpModeText.text = "MODE A";
        }
        else
        {
            startPivot = startPivotB;
            endPivot = endPivotB;
            pumpStages = pumpStagesB;
            pumpModeText.text = "MODE B";
        }

        // força atualização do sprite com os estágios do novo modo
        currentStage = -1;

        // Reseta posição
        ResetPump();
    }

    void MovePiston()
    {
        Vector2 start = startPivot.anchoredPosition;
        Vector2 end = endPivot.anchoredPosition;

        // Smooths in two stages: targetValue gives a point between the pivots, and the piston
        // moves deltaTime*smoothSpeed of the remaining gap toward it each frame, about 8% at 60
        // fps with a speed of 5.
        Vector2 targetPos = Vector2.Lerp(start, end, targetValue);

        piston.anchoredPosition = Vector2.Lerp(
            piston.anchoredPosition,
            targetPos,
            Time.deltaTime * smoothSpeed
        );
    }

    void CalculatePistonMovement()
    {
        pistonDistance = Vector2.Distance(
            piston.anchoredPosition,
            startPivot.anchoredPosition
        );

        // Uses the change in distance from the start pivot, as an absolute value, so both strokes
        // count. Moving 5 units in a 1/60 s frame gives 300, inside the default 200–400 band. The
        // Max guard avoids dividing by a zero deltaTime.
        pistonMovement = Mathf.Abs(pistonDistance - lastPistonDistance);
        pistonSpeed = pistonMovement / Mathf.Max(Time.deltaTime, 0.0001f);

        lastPistonDistance = pistonDistance;
    }

    void UpdateCharacterAnimation()
    {
        if (characterAnimator == null) return;

        float currentValue = Mathf.InverseLerp(
            startPivot.anchoredPosition.y,
            endPivot.anchoredPosition.y,
            piston.anchoredPosition.y
        );

        // Determina se está indo para cima ou para baixo
        if (currentValue > lastTargetValue)
        {
            // Vai para cima: progresso de 0 a 0.5
            animationProgress = currentValue * 0.5f;
        }
        else
        {
            // Vai para baixo: progresso de 0.5 a 1.0
            animationProgress = 0.5f + (1f - currentValue) * 0.5f;
        }

        // Plays Pumping at a normalized time: a rising stroke maps to the first half of the clip
        // and a falling stroke to the second half. A fraction of 0.6 gives 0.3 while rising and
        // 0.7 while falling.
        characterAnimator.Play("Pumping", 0, animationProgress);
        // Saved to tell the direction on the next frame; a piston that has not moved counts as
        // falling.
        lastTargetValue = currentValue;
    }

    void UpdateProgress()
    {
        if (geyserActive) return; // evita acumular após atingir 100%

        // At a speed of 300 with the defaults, progress gains 300/200*2 = 3 per second, so it
        // fills 100 in about 33 s. At 600 it gains 600/200*0.5 = 1.5 per second. Below 200 it
        // drains at 5 per second.
        if (pistonSpeed < idealMinSpeed)
        {
            progress -= progressDecreaseSpeed * Time.deltaTime;
            fillImage.color = normalColor;
        }
        else if (pistonSpeed <= idealMaxSpeed)
        {
            progress += (pistonSpeed / efficiencyMultiplier) * idealBonusMultiplier * Time.deltaTime;
            fillImage.color = idealColor;
        }
        else
        {
            progress += (pistonSpeed / efficiencyMultiplier) * overPumpPenalty * Time.deltaTime;
            fillImage.color = overColor;
        }

        progress = Mathf.Clamp(progress, 0f, maxProgress);
        progressSlider.value = progress;

        // ActivateGeyser sets geyserActive, which makes this method return early and blocks manual
        // and auto control until StopGeyser clears it.
        if (progress >= maxProgress)
        {
            ActivateGeyser();
        }
    }

    void UpdatePumpVisual()
    {
        if (pumpStages == null || pumpStages.Length == 0)
            return;

        int targetStage = 0;

        // With trigger points 0, 0.5 and 0.8 and a targetValue of 0.6, stage 1 is chosen; if no
        // point is reached, stage 0 is used. The choice follows the target rather than the eased
        // piston, so the sprite can change before the piston arrives.
        for (int i = 0; i < pumpStages.Length; i++)
        {
            if (targetValue >= pumpStages[i].triggerPoint)
                targetStage = i;
        }

        if (targetStage == currentStage)
            return;

        currentStage = targetStage;

        // The swap sound plays on every stage change, including the forced one after a reset or
        // mode switch.
        pumpImage.sprite = pumpStages[currentStage].sprite;
        // Toca som do swap
        audioSourceSwap.Play();
    }

    void HandleSound()
    {

    }

    void ActivateGeyser()
    {
        geyserActive = true;
        geyserEffect.SetActive(true);

        StartCoroutine(GeyserRoutine());
    }

    System.Collections.IEnumerator GeyserRoutine()
    {
        // garante que tudo está desligado antes
        foreach (var g in geyserParticles)
            g.particle.SetActive(false);

        float startTime = Time.time;

        foreach (var p in geyserParticles)
        {
            float triggerTime = geyserDuration * p.triggerPercent;

            // Each wait is measured from startTime, so delays do not add up: with a duration of 3
            // and percents 0.2 and 0.5, the waits are 0.6 s and then about 0.9 s.
            yield return new WaitForSeconds(triggerTime - (Time.time - startTime));

            audioSourceGeyser.Play();

            // Checked at each particle's firing time, so a piston near the end pivot sends that
            // burst to the current mode's side leak instead, and the leak stays on until
            // StopGeyser.
            if (IsPistonBlockingGeyser())
            {
                sideLeakParticle[pumpMode].SetActive(true);
            }
            else
            {
                p.particle.SetActive(true);
            }
        }
        // espera até o fim da duração total
        yield return new WaitForSeconds(geyserDuration - (Time.time - startTime));

        // Runs after the full geyserDuration has passed since the start, which resets progress to
        // 0 and returns control to the player.
        StopGeyser();
    }


    void StopGeyser()
    {
        // Only the current mode's leak particle is switched off, which is why a mode change calls
        // this before pumpMode changes.
        sideLeakParticle[pumpMode].SetActive(false);
        foreach (var p in geyserParticles)
            p.particle.SetActive(false);

        geyserEffect.SetActive(false);

        geyserActive = false;
        progress = 0f;
        progressSlider.value = 0f;

        // força sincronização com o Update
        lastPistonDistance = Vector2.Distance(
            piston.anchoredPosition,
            startPivot.anchoredPosition
        );
    }

    void ResetPump()
    {
        progress = 0f;
        progressSlider.value = 0f;
        geyserActive = false;

        targetValue = 0f;

        isDragging = false;
        // With lastPistonDistance at 0 and the piston snapped to the start pivot, the first speed
        // sample after a reset is zero, so there is no false burst of progress.
        lastPistonDistance = 0f;

        piston.anchoredPosition = startPivot.anchoredPosition; // reset pelo pivot inicial certo
    }

    void ClosePumpPainel()
    {
        // Clears the geyser visuals and progress before the panel is hidden; deactivating the
        // GameObject also stops its running coroutines.
        StopGeyser();
        gameObject.SetActive(false);
    }
}
