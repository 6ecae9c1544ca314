/*
 * When InverteAFuncional runs, it disables the Animator on this object and enables the other
 * assigned Animator, handing animation over to it.
 */
using UnityEngine;

public class TitsOrder : MonoBehaviour
{
    [SerializeField] Animator outraTit;

    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    void InverteAFuncional()
    {
        GetComponent<Animator>().enabled = false;
        outraTit.enabled = true;
    }
}
