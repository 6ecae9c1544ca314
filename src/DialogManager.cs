/*
 * Types a sentence into a TMP text one character every 0.05 s, so a 40-character sentence takes
 * about 2 s. CompleteTextDisplay jumps to the end by stopping the coroutine and showing the whole
 * sentence, and IsDisplayingText tells callers whether typing is still under way.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class DialogManager : MonoBehaviour
{
    [SerializeField] TMP_Text dialogText;

    private string currentSentence;
    private bool isDisplayingText;

    /// <summary>
    /// Stored so CompleteTextDisplay can stop this exact coroutine.
    /// </summary>
    private Coroutine displayCoroutine;

    public void StartDialog(string sentence)
    {
        currentSentence = sentence;
        displayCoroutine = StartCoroutine(DisplayText());
    }

    public IEnumerator DisplayText()
    {
        isDisplayingText = true;
        dialogText.text = "";

        foreach (char letter in currentSentence)
        {
            dialogText.text += letter.ToString();
            yield return new WaitForSeconds(0.05f);
        }

        isDisplayingText = false;
    }

    public void CompleteTextDisplay()
    {
        if (isDisplayingText)
        {
            StopCoroutine(displayCoroutine);
            dialogText.text = currentSentence;
            isDisplayingText = false;
        }
    }

    public bool IsDisplayingText()
    {
        return isDisplayingText;
    }

}
