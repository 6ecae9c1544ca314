using UnityEngine;
public class BattleEffect : MonoBehaviour
{
    /// <summary>
    /// These private fields start at zero; nothing shown assigns them.
    /// </summary>
    float effectDuration;
    float effectCount;
    float effectValue;

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    void ReduzirEffect()
    {

    }
}
