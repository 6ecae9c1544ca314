using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps each mission's state by its id; a mission never activated counts as not complete.
/// </summary>
public class MissionManager : MonoBehaviour
{
    public enum EstadoMissao
    {
        Ativa,
        Completa
    }

    private Dictionary<int, EstadoMissao> missoes = new Dictionary<int, EstadoMissao>();

    public void ActiveMissao(int id)
    {
        missoes[id] = EstadoMissao.Ativa;
        Debug.Log("Missão ativada: " + id);
    }

    public void CompletaMissao(int id)
    {
        missoes[id] = EstadoMissao.Completa;
        Debug.Log("Missão concluída: " + id);
    }

    public bool VerificaSeMissaoTaCompleta(int id)
    {
        return missoes.TryGetValue(id, out EstadoMissao estado) && estado == EstadoMissao.Completa;
    }
}
