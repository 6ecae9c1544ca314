using UnityEngine;

public class BattleEnermy : MonoBehaviour
{

    /// <summary>
    /// Each value is an index into particleAnim, so the array order in the inspector must follow
    /// grount, hit, bite.
    /// </summary>
    public enum ParticleName
    {
        grount,
        hit,
        bite
    }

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

    public void CallParticle(ParticleName type)
    {
        // A value with no matching array slot throws IndexOutOfRangeException.
        particleAnim[(int)type].SetActive(true);
        Debug.Log("Usada a particula de ID:" +(int)type+ ", que é = "+ particleAnim[(int)type]);
    }

    /// <summary>
    /// Atacou, Grount and Mordeu turn on the slots of hit, grount and bite.
    /// </summary>
    public void Atacou()
    {
        particleAnim[(int)ParticleName.hit].SetActive(true);
    }

    public void Grount()
    {
        particleAnim[(int)ParticleName.grount].SetActive(true);
    }
    public void Mordeu()
    {
        particleAnim[(int)ParticleName.bite].SetActive(true);
    }


    public void EndAnim()
    {
    }
}
