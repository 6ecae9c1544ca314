using UnityEngine;

/// <summary>
/// The boar in the warehouse that the player fights.
/// </summary>
public class JavaliCombat : MonoBehaviour
{
    public void Destroy()
    {
        Debug.Log("Javali do armazém removido");
        Destroy(gameObject);
    }
}
