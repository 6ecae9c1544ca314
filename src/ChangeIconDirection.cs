/*
 * Flips a text box between two characters on each ChangeDirection call, showing text1 on the first
 * call and text2 on the next.
 */
using TMPro;
using UnityEngine;

public class ChangeIconDirection : MonoBehaviour
{
    [SerializeField] TMP_Text caixaDeText;
    [SerializeField] char text1;
    [SerializeField] char text2;

    private bool directionTrocada;
    public void ChangeDirection()
    {
        if(!directionTrocada)
        {
            directionTrocada = true;
            caixaDeText.text = text1.ToString();
        }
        else
        {
            directionTrocada = false;
            caixaDeText.text = text2.ToString();
        }
    }
}
