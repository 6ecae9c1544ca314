/*
 * Loads key/text pairs for menus from a CSV in StreamingAssets/TextFiles and tells listeners
 * through OnTextsLoaded when a load ends. Each call to Load sets IsReady to false. The coroutine
 * sets it back to true and raises the event after either branch, whether or not the request
 * succeeded. ChangeText components read IsReady on enable and otherwise wait for the event.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

using UnityEngine.Networking;

public class TextManagerMenus : MonoBehaviour
{
    public Action OnTextsLoaded;
    public bool IsReady { get; private set; }
    public string menusFile;
    private Dictionary<string, string> menuTextsDictionary;

    private void Awake()
    {
        menuTextsDictionary = new Dictionary<string, string>();
        Load();
    }

    public void Load()
    {
        // Components enabled from here until the coroutine ends will not read texts and will wait
        // for OnTextsLoaded instead.
        IsReady = false;

        string path = Path.Combine(Application.streamingAssetsPath, "TextFiles", menusFile + ".csv");
        StartCoroutine(LoadMenusFile(path));
    }

    private System.Collections.IEnumerator LoadMenusFile(string filePath)
{
    if (filePath.Contains("://"))
    {
        using UnityWebRequest www = UnityWebRequest.Get(filePath);
        yield return www.SendWebRequest();

        if (www.result == UnityWebRequest.Result.ConnectionError ||
            www.result == UnityWebRequest.Result.ProtocolError)
        {
            Debug.LogError(www.error);
        }
        else
        {
            string fileContents = www.downloadHandler.text;
            Debug.Log("Arquivo carregado com sucesso.");
            ParseFileContents(fileContents);
        }
    }
    else
    {
        string fileContents = File.ReadAllText(filePath);
        Debug.Log("Arquivo local carregado.");
        ParseFileContents(fileContents);
    }
    // Reached after a failed request as well, so listeners are notified and read whatever the
    // dictionary holds: empty on a first failure, or the previous texts on a later one.
    IsReady = true;
    OnTextsLoaded?.Invoke();
}

    private void ParseFileContents(string fileContents)
{
    // Cleared only when contents were actually received, which is why a failed reload keeps the
    // old entries.
    menuTextsDictionary.Clear();

    // separa por linha real
    string[] lines = fileContents.Split(new[] { "\r\n", "\n", "\r" },
                                        StringSplitOptions.None);

    // Lines were split on CRLF, LF and CR, so no '\r' remains on a text. Index 1 skips the header,
    // and blank lines are ignored.
    for (int i = 1; i < lines.Length; i++)
    {
        if (string.IsNullOrWhiteSpace(lines[i]))
            continue;

        string[] values = lines[i].Split(',');

        if (values.Length >= 2)
        {
            string key = values[0].Trim();

            // Takes everything after the first comma and trims it: "menu.play, Play, now" gives
            // key "menu.play" and text "Play, now".
            string text = string.Join(",", values.Skip(1)).Trim();

            // Assigning through the indexer means a repeated key keeps its last row instead of
            // throwing.
            menuTextsDictionary[key] = text;
        }
    }
}

    public string GetMenuText(string key)
    {
        if (menuTextsDictionary.TryGetValue(key, out string text))
        {
            return text;
        }

        Debug.LogWarning("Texto do menu não encontrado para a chave: " + key);
        return "";
    }

    public void ReloadMenuTexts()
    {
        Load();
    }
}
