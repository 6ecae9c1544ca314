/*
 * Drives WaterPumpUI with a simulated mouse: once the button is pressed, each 0.02 s frame moves
 * the pointer up or down, and the piston follows between mode A's pivots at 0 and 300. The
 * progress bar fills with the piston's speed, doubled inside an ideal band and halved above it,
 * and drains when the piston is still. A full bar of 3 sets off a timed geyser that shows its
 * spouts by percent, or leaks at the side when the piston is at the end. The tests also cover the
 * auto speeds, the two modes and closing mid-geyser.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static BattleScene;

public class WaterPumpTests : EngineTest
{
    private WaterPumpUI pump;
    private RectTransform piston;
    private RectTransform endA;
    private Slider progress;
    private GameObject geyser;
    private GameObject[] leaks;
    private GameObject[] spouts;
    private Button auto;
    private Button mode;
    private Button close;
    private TMP_Text autoText;
    private TMP_Text modeText;
    private Image fill;
    private Image pumpImage;
    /// <summary>
    /// Three stage sprites: two for mode A, with triggers 0 and 0.5, and one for mode B.
    /// </summary>
    private readonly Sprite[] sprites = { new Sprite(), new Sprite(), new Sprite() };

    public WaterPumpTests()
    {
        EngineHost.LoadScene(() =>
        {
            GameObject go = new GameObject("WaterPump");
            pump = go.AddComponent<WaterPumpUI>();
            piston = Add<RectTransform>("Piston");
            endA = Pivot(0f, 300f);
            leaks = new[] { Inactive("LeakA"), Inactive("LeakB") };
            spouts = new[] { Inactive("Spout1"), Inactive("Spout2") };
            pump.SetField("startPivotA", Pivot(0f, 0f)).SetField("endPivotA", endA)
                .SetField("startPivotB", Pivot(50f, 0f)).SetField("endPivotB", Pivot(50f, 300f))
                .SetField("piston", piston).SetField("progressSlider", progress = Add<Slider>("Progress"))
                .SetField("geyserEffect", geyser = Inactive("Geyser")).SetField("sideLeakParticle", leaks)
                .SetField("autoButton", auto = Add<Button>("Auto")).SetField("autoButtonText", autoText = Add<TMP_Text>("AutoText"))
                .SetField("pumpModeButton", mode = Add<Button>("Mode")).SetField("pumpModeText", modeText = Add<TMP_Text>("ModeText"))
                .SetField("audioSourceSwap", Add<AudioSource>("Swap")).SetField("audioSourceGeyser", Add<AudioSource>("GeyserSound"))
                .SetField("fillImage", fill = Add<Image>("Fill")).SetField("pumpImage", pumpImage = Add<Image>("Pump"))
                .SetField("pumpStagesA", new[] { Stage(0f, sprites[0]), Stage(0.5f, sprites[1]) })
                .SetField("pumpStagesB", new[] { Stage(0f, sprites[2]) })
                .SetField("characterAnimator", Add<Animator>("Character"))
                .SetField("geyserParticles", new[] { Spout(spouts[0], 0.5f), Spout(spouts[1], 1f) })
                .SetField("closePumpPainelBtn", close = Add<Button>("Close"))
                .SetField("smoothSpeed", 50f).SetField("maxProgress", 3f);
        });
    }

    private static RectTransform Pivot(float x, float y)
    {
        RectTransform pivot = Add<RectTransform>("Pivot");
        pivot.anchoredPosition = new Vector2(x, y);
        return pivot;
    }

    private static WaterPumpUI.PumpStage Stage(float trigger, Sprite sprite) => new WaterPumpUI.PumpStage { triggerPoint = trigger, sprite = sprite };

    private static WaterPumpUI.GeyserParticle Spout(GameObject particle, float percent) => new WaterPumpUI.GeyserParticle { particle = particle, triggerPercent = percent };

    /// <summary>
    /// Each frame moves the pointer by the given pixels and runs one 0.02 s frame, so the piston
    /// speed comes from pixels per frame.
    /// </summary>
    private void Drag(float pixelsPerFrame, int frames)
    {
        for (int i = 0; i < frames; i++)
        {
            Input.mousePosition += new Vector3(0f, pixelsPerFrame, 0f);
            EngineHost.RunFrame(0.02f);
        }
    }

    /// <summary>
    /// Up and down by 10 pixels a frame, so the piston moves 300 units a second, until the geyser
    /// goes off; returns the frames that took.
    /// </summary>
    private int PumpUntilTheGeyser(float firstStep)
    {
        int frames = 0;
        while (!geyser.activeSelf && frames < 500)
            Drag(frames++ % 2 == 0 ? firstStep : -firstStep, 1);
        return frames;
    }

    private void StartDragging()
    {
        // Pressing the button and running a frame starts the drag before any movement.
        Input.PressMouseButton(0);
        EngineHost.RunFrame(0.02f);
    }

    [Fact]
    public void Pumping_fills_the_bar_and_a_full_bar_sets_off_the_geyser_spout_by_spout_then_resets()
    {
        StartDragging();
        // 3 / (300 / 200 * 2 * 0.02) is 50 frames, and float sums take one more.
        Assert.Equal(51, PumpUntilTheGeyser(10f));
        Assert.Equal(3f, progress.value);

        // The geyser runs for about 3 s and shows each spout at its share of that time: the 0.5
        // spout between 1.48 s and 1.52 s, the 1.0 spout by 3 s.
        EngineHost.Run(1.48f);
        Assert.False(spouts[0].activeSelf);
        EngineHost.Run(0.04f);
        Assert.True(spouts[0].activeSelf);
        Assert.False(spouts[1].activeSelf);
        EngineHost.Run(1.48f);
        Assert.True(spouts[1].activeSelf);
        // The frame after the geyser ends hides every effect and resets the bar to 0.
        EngineHost.Run(0.02f);

        Assert.False(geyser.activeSelf);
        Assert.False(spouts[0].activeSelf || spouts[1].activeSelf || leaks[0].activeSelf);
        Assert.Equal(0f, progress.value);
    }

    [Fact]
    public void The_bar_drains_below_the_ideal_speed_fills_double_inside_it_and_half_above_it()
    {
        StartDragging();

        Drag(10f, 20);
        // 10 pixels a frame is 300 units a second, inside the ideal band: 20 frames × 300 / 200 ×
        // 2 × 0.02 = 1.2, with a green bar.
        Assert.Equal(20 * 300f / 200f * 2f * 0.02f, progress.value, 3);
        Assert.Equal(Color.green, fill.color);
        Drag(25f, 10);
        // 25 pixels a frame is 750 units a second, above the band: 10 × 750 / 200 × 0.5 × 0.02
        // adds 0.375, reaching 1.575, with a red bar.
        Assert.Equal(1.2f + 10 * 750f / 200f * 0.5f * 0.02f, progress.value, 3);
        Assert.Equal(Color.red, fill.color);
        Drag(0f, 5);
        // A still piston drains 5 a second: 5 frames of 0.02 s take off 0.5, leaving 1.075, with a
        // white bar.
        Assert.Equal(1.575f - 5 * 5f * 0.02f, progress.value, 3);
        Assert.Equal(Color.white, fill.color);
    }

    [Fact]
    public void With_the_piston_at_the_end_the_geyser_leaks_at_the_side()
    {
        StartDragging();
        // 20 frames at 750 units a second, 0.4 s, carry the piston 300 units to the end, and the
        // pumping then starts downward from there.
        Drag(25f, 20);
        PumpUntilTheGeyser(-10f);

        EngineHost.Run(1.52f);
        // With the piston at the end, only the first side leak shows, around 1.5 s, and no spout;
        // it is gone with the geyser about 1.5 s later.
        Assert.True(leaks[0].activeSelf);
        Assert.False(leaks[1].activeSelf || spouts[0].activeSelf || spouts[1].activeSelf);
        EngineHost.Run(1.52f);
        Assert.False(leaks[0].activeSelf || geyser.activeSelf);
    }

    [Fact]
    public void Closing_mid_geyser_in_mode_B_and_reopening_starts_clean_in_mode_A()
    {
        // Mode B is chosen before pumping, so reopening must also reset the mode.
        mode.onClick.Invoke();
        StartDragging();
        PumpUntilTheGeyser(10f);
        EngineHost.Run(1.52f);
        Assert.True(spouts[0].activeSelf);

        // Closing mid-geyser and switching the object back on must leave no geyser or spout, and
        // mode A with its first sprite.
        close.onClick.Invoke();
        pump.gameObject.SetActive(true);
        EngineHost.RunFrame(0.02f);

        Assert.False(geyser.activeSelf || spouts[0].activeSelf);
        Assert.Equal("MODE A", modeText.text);
        Assert.Same(sprites[0], pumpImage.sprite);
        mode.onClick.Invoke();
        Assert.Equal("MODE B", modeText.text);
    }

    [Fact]
    public void Auto_mode_cycles_its_speeds_and_pumps_alone_mode_B_resets_onto_its_own_pivots_and_close_hides()
    {
        // Each click moves to the next auto speed: the first shows 1x, four more reach 5x, and one
        // more goes back to manual.
        auto.onClick.Invoke();
        Assert.Equal("AUTO 1x", autoText.text);
        for (int i = 0; i < 4; i++)
            auto.onClick.Invoke();
        Assert.Equal("AUTO 5x", autoText.text);
        EngineHost.Run(0.1f);
        // At 5x the piston moves with no mouse input, past 50 units within 0.1 s.
        Assert.True(piston.anchoredPosition.y > 50f);
        auto.onClick.Invoke();
        Assert.Equal("MANUAL", autoText.text);

        // Switching to mode B puts the piston at mode B's start pivot (50, 0), empties the bar and
        // shows mode B's sprite; switching back shows mode A's first sprite.
        mode.onClick.Invoke();
        Assert.Equal("MODE B", modeText.text);
        Assert.Equal(new Vector2(50f, 0f), piston.anchoredPosition);
        EngineHost.RunFrame(0.02f);
        Assert.Equal(0f, progress.value);
        Assert.Same(sprites[2], pumpImage.sprite);
        mode.onClick.Invoke();
        EngineHost.RunFrame(0.02f);
        Assert.Equal("MODE A", modeText.text);
        Assert.Same(sprites[0], pumpImage.sprite);

        // The close button switches the pump object off.
        close.onClick.Invoke();
        Assert.False(pump.gameObject.activeSelf);
    }
}
