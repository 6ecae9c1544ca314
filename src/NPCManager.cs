using UnityEngine;

public class NPCManager : MonoBehaviour
{
    public static NPCManager Instance { get; private set; }

    [SerializeField] private GameObject[] npcs;

    private void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// A destroyed NPC no longer exists.
    /// </summary>
    public bool NPCExists(string npcName)
    {
        return FindNPC(npcName) != null;
    }

    public void SetNPCVisible(string npcName, bool visible)
    {
        GameObject npc = FindNPC(npcName);

        if (npc == null)
        {
            Debug.LogWarning("NPC não encontrado: " + npcName);
            return;
        }
        npc.SetActive(visible);
    }

    private GameObject FindNPC(string npcName)
    {
        foreach (GameObject npc in npcs)
        {
            // The truth test skips destroyed or unset entries. If several entries share a name,
            // the first match wins.
            if (npc && npc.name == npcName)
                return npc;
        }
        return null;
    }
}
