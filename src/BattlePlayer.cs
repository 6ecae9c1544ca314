using UnityEngine;
using UnityEngine.UI;

public class BattlePlayer : MonoBehaviour
{
    [SerializeField]
    private BattleScript battleScript;
    [SerializeField]
    private GameObject[] particleAnim;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// This turns on particleAnim slot 0, so that slot must hold the player's attack particle.
    /// </summary>
    public void Atacou()
    {
        particleAnim[0].SetActive(true);
    }
    public void EndAnim()
    {
    }
}
