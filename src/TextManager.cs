/*
 * Loads a dialogue CSV from StreamingAssets/TextFiles into a dictionary keyed by ID, each entry
 * holding a speaker name and a text, and answers lookups by ID. Loading runs as a coroutine
 * started in Awake and again in ReloadTexts. Paths containing "://" are fetched with
 * UnityWebRequest, and any other path is read straight from disk. A lookup made before a load
 * finishes finds nothing, so it logs a warning and returns an empty string.
 */
using System.Collections.Generic;
using UnityEngine;
using System.IO;
using System.Linq;

using UnityEngine.Networking;

public class Dialogue
{
    public string SpeakerName { get; set; }
    public string Text { get; set; }
}

public class TextManager : MonoBehaviour
{
    public string dialogueFile;
    private Dictionary<string, Dialogue> dialogueDictionary;

    private void Awake()
    {
        dialogueDictionary = new Dictionary<string, Dialogue>();

        string path = Path.Combine(Application.streamingAssetsPath, "TextFiles", dialogueFile + ".csv");
        StartCoroutine(LoadDialogueFile(path));
    }

    private System.Collections.IEnumerator LoadDialogueFile(string filePath)
    {
        if (filePath.Contains("://"))
        {
            using UnityWebRequest www = UnityWebRequest.Get(filePath);
            // Yields until the request completes; on a connection or protocol error it only logs,
            // and the dictionary stays empty.
            yield return www.SendWebRequest();

            if (www.result == UnityWebRequest.Result.ConnectionError || www.result == UnityWebRequest.Result.ProtocolError)
            {
                Debug.LogError(www.error);
            }
            else
            {
                string fileContents = www.downloadHandler.text;
                ParseFileContents(fileContents);  // Chama a função para processar o conteúdo
            }
        }
        else
        {
            // The local branch reads and parses within the coroutine's first step, before any
            // yield.
            string fileContents = File.ReadAllText(filePath);
            ParseFileContents(fileContents);  // Chama a função para processar o conteúdo
        }
    }

    private void ParseFileContents(string fileContents)
    {
        string[] lines = fileContents.Split('\n');

        // Starts at 1 to skip the header row. The split is on '\n' only, so a file with CRLF
        // endings leaves a '\r' at the end of each text.
        for (int i = 1; i < lines.Length; i++)
        {
            string[] values = lines[i].Split(',');

            if (values.Length >= 3)
            {
                string id = values[0];
                string speakerName = values[1];
                // Joins back everything after the second comma, so a text may contain commas:
                // "7,Mia,Hi, there" gives ID "7", speaker "Mia", text "Hi, there". Quotes are not
                // treated specially and remain in the fields.
                string text = string.Join(",", values.Skip(2).ToArray());

                Dialogue dialogue = new Dialogue
                {
                    SpeakerName = speakerName,
                    Text = text
                };

                // Dictionary.Add throws on a repeated ID, which stops the parse and leaves the
                // rows after it unloaded.
                dialogueDictionary.Add(id, dialogue);
            }
        }
    }

    public string GetDialogueText(string id)
    {
        if (dialogueDictionary.ContainsKey(id))
        {
            return dialogueDictionary[id].Text;
        }
        Debug.LogWarning("Texto do diálogo não encontrado para o ID: " + id);
        return "";
    }

    public string GetSpeakerName(string id)
    {
        if (dialogueDictionary.ContainsKey(id))
        {
            return dialogueDictionary[id].SpeakerName;
        }
        Debug.LogWarning("Nome do personagem não encontrado para o ID: " + id);
        return "";
    }
    
    /// <summary>
    /// Clearing first lets the same IDs be added again without colliding; until the new load
    /// finishes, lookups return empty strings.
    /// </summary>
    public void ReloadTexts()
    {
        // Limpa o dicionário existente
        dialogueDictionary.Clear();

        // Reseta o carregamento dos textos
        string path = Path.Combine(Application.streamingAssetsPath, "TextFiles", dialogueFile + ".csv");

        StartCoroutine(LoadDialogueFile(path));
    }
}
