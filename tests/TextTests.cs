/*
 * Reads menu texts and dialogue from CSV files under streaming assets and checks the ChangeText
 * labels and the typing DialogManager. Menus and Label build a TextManagerMenus for a named file
 * and a label bound to one key. One test writes its own file, reloads it after changing it, and
 * deletes it in a finally block even when an assertion fails.
 */
using System.IO;
using TMPro;
using UnityEngine;
using Xunit;

public class TextTests : EngineTest
{
    private static TextManagerMenus Menus(string file) =>
        new GameObject("TextManager").AddComponent<TextManagerMenus>().SetField("menusFile", file);

    private static TMP_Text Label(TextManagerMenus texts, string key)
    {
        GameObject go = new GameObject("Label");
        TMP_Text label = go.AddComponent<TMP_Text>();
        go.AddComponent<ChangeText>().SetField("textManager", texts).SetField("textInput", key);
        return label;
    }

    [Fact]
    public void Menu_texts_load_from_the_csv_an_unknown_key_gives_empty_and_a_warning_and_labels_fill_in_once_loaded()
    {
        TextManagerMenus texts = null;
        TMP_Text label = null;
        EngineHost.LoadScene(() =>
        {
            // The label is created before the text manager in the same scene, yet must still get
            // its text once the texts are loaded.
            GameObject labelObject = new GameObject("Label");
            label = labelObject.AddComponent<TMP_Text>();
            texts = Menus("Menus");
            labelObject.AddComponent<ChangeText>().SetField("textManager", texts).SetField("textInput", "Fugir");
        });

        Assert.Equal("Fugir", label.text);
        Assert.Equal("Você encontrou", texts.GetMenuText("voceEncontrou"));
        // An unknown key gives an empty string and writes a warning naming the key to the console,
        // which ConsoleOf captures.
        string console = ConsoleOf(() => Assert.Equal("", texts.GetMenuText("NaoExiste")));
        Assert.Contains("Warning", console);
        Assert.Contains("NaoExiste", console);
    }

    [Fact]
    public void Menu_texts_take_crlf_lines_and_the_last_of_a_duplicate_key_and_reload_into_switched_off_labels()
    {
        string path = Path.Combine(Application.streamingAssetsPath, "TextFiles", "TesteMenus.csv");
        // The file has CRLF line ends, a header row, a value with a comma and outer spaces, an
        // empty line and a repeated key A. The expected results are "dois, tres", trimmed with its
        // inner comma kept, and A's later value "outro".
        File.WriteAllText(path, "key,text\r\nA,um\r\nB, dois, tres \r\n\r\nA,outro\r\n");
        try
        {
            TextManagerMenus texts = null;
            TMP_Text label = null;
            EngineHost.LoadScene(() =>
            {
                texts = Menus("TesteMenus");
                label = Label(texts, "B");
            });
            Assert.Equal("outro", texts.GetMenuText("A"));
            Assert.Equal("dois, tres", label.text);

            File.WriteAllText(path, "key,text\nB,novo\n");
            // The label is off while the texts reload and takes the new value "novo" when switched
            // back on; A is gone because the new file lacks it.
            label.gameObject.SetActive(false);
            texts.ReloadMenuTexts();
            Assert.Equal("", texts.GetMenuText("A"));
            label.gameObject.SetActive(true);
            Assert.Equal("novo", label.text);
        }
        finally
        {
            File.Delete(path);
        }
    }

    [Fact]
    public void Dialogue_texts_give_the_text_and_speaker_by_id_and_empty_for_an_unknown_id()
    {
        TextManager dialogues = null;
        // Dialogue entries are looked up by id for both the text and the speaker.
        EngineHost.LoadScene(() => dialogues = new GameObject("Dialogos").AddComponent<TextManager>().SetField("dialogueFile", "Dialogos"));

        Assert.Equal("Você desmaiou no armazém, eu te trouxe para casa.", dialogues.GetDialogueText("MiaPrimeiroResgate"));
        Assert.Equal("Mia", dialogues.GetSpeakerName("MiaResgate"));
        Assert.Equal("", dialogues.GetDialogueText("NaoExiste"));
        Assert.Equal("", dialogues.GetSpeakerName("NaoExiste"));
    }

    [Fact]
    public void A_sentence_is_typed_a_letter_every_0_05_s_and_can_be_shown_whole_at_once()
    {
        TMP_Text text = null;
        DialogManager dialog = null;
        EngineHost.LoadScene(() =>
        {
            GameObject go = new GameObject("Dialog");
            text = go.AddComponent<TMP_Text>();
            dialog = go.AddComponent<DialogManager>().SetField("dialogText", text);
        });

        // The first letter shows at once and each 0.05 s adds one more, so two steps give "Olá".
        dialog.StartDialog("Olá, tudo bem?");
        Assert.Equal("O", text.text);
        EngineHost.Run(0.1f, 0.05f);
        Assert.Equal("Olá", text.text);
        Assert.True(dialog.IsDisplayingText());

        // CompleteTextDisplay shows the whole sentence and ends the typing.
        dialog.CompleteTextDisplay();
        EngineHost.Run(1f, 0.05f);
        Assert.Equal("Olá, tudo bem?", text.text);
        Assert.False(dialog.IsDisplayingText());
    }
}
