/*
 * Checks small UI components, each on its own object in a loaded scene. They are a mission text
 * that fades and is destroyed, and objects hidden or handed over by animation events sent with
 * SendMessage. The rest are a label that toggles between two characters and a panel that
 * alternates its opening and closing clips.
 */
using TMPro;
using UnityEngine;
using Xunit;

public class SmallUiTests : EngineTest
{
    [Fact]
    public void A_mission_text_fades_out_in_a_second_then_goes()
    {
        TMP_Text text = null;
        EngineHost.LoadScene(() =>
        {
            GameObject go = new GameObject("TextoMissao");
            text = go.AddComponent<TMP_Text>();
            go.AddComponent<ApagaEDestroi>().SetField("textMission", text);
        });

        EngineHost.Run(0.5f);
        // The alpha falls linearly over a second: 0.5 at 0.5 s.
        Assert.Equal(0.5f, text.color.a, 3);
        Assert.True(text.gameObject != null);
        EngineHost.Run(0.56f);
        // By 1.06 s the object is destroyed, and a destroyed object compares equal to null.
        Assert.True(text.gameObject == null);
    }

    [Fact]
    public void AutoDesActive_hides_its_object_from_an_animation_event()
    {
        GameObject go = null;
        EngineHost.LoadScene(() => (go = new GameObject("Fade")).AddComponent<AutoDesActive>());

        go.SendMessage("DesActive");

        Assert.False(go.activeSelf);
    }

    [Fact]
    public void The_direction_icon_switches_between_its_two_characters()
    {
        TMP_Text text = null;
        ChangeIconDirection icon = null;
        EngineHost.LoadScene(() =>
        {
            GameObject go = new GameObject("Icone");
            text = go.AddComponent<TMP_Text>();
            icon = go.AddComponent<ChangeIconDirection>().SetField("caixaDeText", text).SetField("text1", '<').SetField("text2", '>');
        });

        // The first call shows text1 and the next shows text2, so each call flips to the other.
        icon.ChangeDirection();
        Assert.Equal("<", text.text);
        icon.ChangeDirection();
        Assert.Equal(">", text.text);
    }

    [Fact]
    public void The_sliding_panel_plays_its_opening_and_closing_clips_in_turn()
    {
        Animation anim = null;
        UiMoveHide panel = null;
        EngineHost.LoadScene(() =>
        {
            GameObject go = new GameObject("Painel");
            anim = go.AddComponent<Animation>();
            panel = go.AddComponent<UiMoveHide>().SetField("anim", anim);
        });

        // Opening plays first, then closing on the next call.
        panel.AbreFechaUI();
        Assert.True(anim.IsPlaying("Abrindo"));
        panel.AbreFechaUI();
        Assert.True(anim.IsPlaying("Fechando"));
    }

    [Fact]
    public void An_animation_event_hands_the_title_animation_over_to_the_other_animator()
    {
        GameObject go = null;
        Animator outra = null;
        EngineHost.LoadScene(() =>
        {
            outra = new GameObject("OutraTit").AddComponent<Animator>();
            outra.enabled = false;
            go = new GameObject("Tit");
            go.AddComponent<Animator>();
            go.AddComponent<TitsOrder>().SetField("outraTit", outra);
        });

        // The event turns this object's Animator off and turns the other, which started disabled,
        // on.
        go.SendMessage("InverteAFuncional");

        Assert.False(go.GetComponent<Animator>().enabled);
        Assert.True(outra.enabled);
    }
}
