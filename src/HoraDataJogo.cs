/*
 * Shows an in-game clock and weekday, advancing one game minute per real second.
 */
using TMPro;
using UnityEngine;

public class HoraDataJogo : MonoBehaviour
{
    [SerializeField] TMP_Text txtHora;
    [SerializeField] TMP_Text txtDiaDaSemana;

    [SerializeField] float horaAtual;
    int contadorDeDia = 1;

    string[] weekDays = { "Mon", "Tue", "Wed", "Thu", "Fri", "Sat", "Sun" };

    void Start()
    {
        
    }

    void Update()
    {
        //SISTEMA DE RELOGIO
        horaAtual += Time.deltaTime;

        // horaAtual counts game minutes: 810 gives hour 13 and minute 30, shown as "01:30 PM".
        int hora24 = ((int)(horaAtual / 60)) % 24;
        int minutos = (int)(horaAtual % 60);

        // Converte para formato 12 horas
        int hora12 = hora24 % 12;
        if (hora12 == 0) hora12 = 12;

        string periodo = hora24 < 12 ? "AM" : "PM";
        txtHora.text = $"{hora12:00}:{minutos:00} {periodo}";

        // Reset automático do ciclo de 24h
        if (horaAtual >= 1440f)
        {
            // Each full 1440-minute day wraps the clock and moves the weekday on, starting at
            // "Mon" and cycling every seven days.
            horaAtual -= 1440f;
            contadorDeDia++;
        }
        string diaAtual = weekDays[(contadorDeDia - 1) % 7];
        txtDiaDaSemana.text = diaAtual;
    }

}
