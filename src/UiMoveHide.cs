/*
 * AbreFechaUI toggles a panel by playing the "Abrindo" or "Fechando" clip on the assigned
 * Animation, tracking the open state in a bool that starts false.
 */
using UnityEngine;


public class UiMoveHide : MonoBehaviour
{
    [SerializeField] Animation anim;
    bool aberto;
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void AbreFechaUI()
    {
        if (!aberto)
        {
            anim.Play("Abrindo");
            aberto = true;
            return;

        }
        aberto = false;
        anim.Play("Fechando");
        return;
    }
}
