/*
 * Hides its own GameObject when DesActive is called.
 */
using UnityEngine;

public class AutoDesActive : MonoBehaviour
{
    public void DesActive()
    {
        gameObject.SetActive(false);
    }
}
