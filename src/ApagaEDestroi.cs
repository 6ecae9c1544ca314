/*
 * Fades the assigned text's alpha down by one unit per second of fixed time, then destroys the
 * GameObject this component is on once the alpha reaches zero.
 */
using TMPro;
using UnityEngine;

public class ApagaEDestroi : MonoBehaviour
{
    [SerializeField]TMP_Text textMission;
    void Start()
    {
        
    }

    private void FixedUpdate()
    {
        if (textMission.color.a > 0)
        {
            textMission.color -= new Color( 0f, 0f, 0f, Time.fixedDeltaTime);
        }
        else
        {
            Destroy(gameObject);
        }
    }
    void Update()
    {
        
    }
}
