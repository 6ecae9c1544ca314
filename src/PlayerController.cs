using UnityEngine;

/// <summary>
/// Walks by the movement axes while it is free and not in a battle.
/// </summary>
public class PlayerController : MonoBehaviour
{
    [Header("Movimento")]
    [SerializeField] private float velocidade = 3f;
    [Tooltip("Se o jogador pode andar")]
    [SerializeField] private bool livre = true;

    private bool emBatalha;

    private void Update()
    {
        if (!livre || emBatalha)
            return;

        Vector2 direcao = new Vector2(Input.GetAxisRaw("Horizontal"), Input.GetAxisRaw("Vertical"));
        transform.position += (Vector3)(direcao.normalized * velocidade * Time.deltaTime);
    }

    public void LiberarPlayer()
    {
        livre = true;
    }

    public void EmBatalha(bool valor)
    {
        emBatalha = valor;
    }
}
