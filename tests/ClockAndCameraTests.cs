/*
 * Checks the in-game clock and the camera by running whole scenes through EngineHost. The clock
 * tests load HoraDataJogo with its labels and a start minute set by reflection, then advance game
 * time in fixed steps. The camera test walks a player right by holding the horizontal axis and
 * watches where the camera goes.
 */
using TMPro;
using UnityEngine;
using Xunit;

public class ClockAndCameraTests : EngineTest
{
    /// <summary>
    /// horaAtual is the starting count of game minutes since midnight; both labels sit on the same
    /// object and are handed back through out parameters.
    /// </summary>
    private static HoraDataJogo Clock(float horaAtual, out TMP_Text hora, out TMP_Text dia)
    {
        GameObject go = new GameObject("Relogio");
        hora = go.AddComponent<TMP_Text>();
        dia = go.AddComponent<TMP_Text>();
        return go.AddComponent<HoraDataJogo>().SetField("txtHora", hora).SetField("txtDiaDaSemana", dia).SetField("horaAtual", horaAtual);
    }

    [Fact]
    public void The_clock_counts_a_game_minute_a_second_in_12_hour_time_on_the_week_day()
    {
        TMP_Text hora = null;
        TMP_Text dia = null;
        EngineHost.LoadScene(() => Clock(0f, out hora, out dia));

        // 754 one-second steps add 754 minutes, and 754 = 12 × 60 + 34, shown as 12:34 PM, still
        // on Monday.
        EngineHost.Run(754f, 1f);

        Assert.Equal("12:34 PM", hora.text);
        Assert.Equal("Mon", dia.text);
    }

    [Fact]
    public void Midnight_shows_12_AM_the_afternoon_counts_from_1_PM_and_the_week_wraps_to_Monday()
    {
        TMP_Text tarde = null;
        TMP_Text hora = null;
        TMP_Text dia = null;
        EngineHost.LoadScene(() =>
        {
            Clock(779f, out tarde, out _);
            Clock(1439f, out hora, out dia);
        });

        // One more minute takes 779 to 780, which is 13:00 and shows as 01:00 PM. It also takes
        // 1439 to 1440, which wraps to midnight, 12:00 AM, and moves Monday to Tuesday.
        EngineHost.RunFrame(1f);
        Assert.Equal("01:00 PM", tarde.text);
        Assert.Equal("12:00 AM", hora.text);
        Assert.Equal("Tue", dia.text);
        // Five more days go from Tuesday to Sunday and a sixth wraps to Monday, so the week has
        // seven days.
        EngineHost.Run(5 * 1440f, 60f);
        Assert.Equal("Sun", dia.text);
        EngineHost.Run(1440f, 60f);
        Assert.Equal("Mon", dia.text);
    }

    [Fact]
    public void The_camera_moves_one_screen_once_the_walking_player_passes_half_a_screen()
    {
        PlayerController player = null;
        Transform camera = null;
        EngineHost.LoadScene(() =>
        {
            player = new GameObject("Player").AddComponent<PlayerController>();
            player.gameObject.AddComponent<Animator>();
            camera = new GameObject("Camera").transform;
            camera.position = new Vector3(0f, 0f, -10f);
            camera.gameObject.AddComponent<CamFollow>().SetField("player", player.transform);
        });

        Input.SetAxisRaw("Horizontal", 1f);
        // At about 3 units a second, the player has not passed half a screen by 2.8 s, so the
        // camera has not moved.
        EngineHost.Run(2.8f);
        Assert.Equal(0f, camera.position.x);
        EngineHost.Run(0.2f);
        Input.SetAxisRaw("Horizontal", 0f);
        Assert.InRange(player.transform.position.x, 8.5f, 9.1f);
        EngineHost.Run(3f);

        // Passing the half-screen mark moves the camera one full screen of 17 units on x only, and
        // it stays there once the player stops.
        Assert.Equal(17f, camera.position.x, 4);
        Assert.Equal(0f, camera.position.y);
        float settled = camera.position.x;
        EngineHost.Run(1f);
        Assert.Equal(settled, camera.position.x);
    }
}
