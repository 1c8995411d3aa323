using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

/// <summary>
/// Wanders around its spawn point on the NavMesh, once per turn.
/// </summary>
public class EnemyMovement : MonoBehaviour
{
    public float moveRadius = 5f; // Raio da área de movimentação do mob

    private NavMeshAgent navMeshAgent;
    private Vector3 startPosition;
    private bool hasMovedThisTurn = false; // Flag para verificar se já moveu neste turno

    void Start()
    {
        navMeshAgent = GetComponent<NavMeshAgent>();
        startPosition = transform.position; // Guardar a posição inicial do mob
    }

    public void MoveRandomly()
    {
        // Verifica se já se moveu neste turno
        if (!hasMovedThisTurn)
        {
            // Gera uma posição aleatória dentro do raio especificado
            NavMeshHit hit;
            // The return value is ignored; if no NavMesh point is within moveRadius, hit.position
            // keeps its default value and the agent heads there.
            NavMesh.SamplePosition(Random.insideUnitSphere * moveRadius + startPosition, out hit, moveRadius, 1);
            Vector3 randomPosition = hit.position;

            if (navMeshAgent != null)
            {
                navMeshAgent.SetDestination(randomPosition);
                navMeshAgent.isStopped = false;

                // Inicia a coroutine para esperar até o movimento estar completo
                StartCoroutine(WaitForMovement());

                // Set after the coroutine starts; the coroutine reports completion later, not this
                // call.
                hasMovedThisTurn = true; // Atualiza a flag para indicar que o movimento foi realizado
            }
        }
        else
        {
            // A second call in the same turn ends the action at once so the turn never stalls.
            TurnManager.Instance.OnEnemyActionComplete();
        }
    }

    IEnumerator WaitForMovement()
    {
        float moveTimer = 0f;
        // Caps the wait so an unreachable target cannot block the turn forever.
        float maxMoveDuration = 5f; // Duração máxima do movimento em segundos

        // Espera até que o agente chegue ao destino
        while (navMeshAgent.pathPending || navMeshAgent.remainingDistance > navMeshAgent.stoppingDistance)
        {
            moveTimer += Time.deltaTime;

            if (moveTimer > maxMoveDuration)
            {
                // Parar o movimento forçadamente se o tempo máximo for excedido
                navMeshAgent.isStopped = true;
                Debug.Log("Enemy stopped moving due to timeout.");
                TurnManager.Instance.OnEnemyActionComplete();
                yield break;
            }
            yield return null;
        }

        // Para o mob e informa ao TurnManager que a fase movimento está completa
        navMeshAgent.isStopped = true;
        TurnManager.Instance.OnEnemyActionComplete();
    }


    // Chamar  esta função no início de cada turno para redefinir a flag de movimento do inimigo
    public void ResetMovement()
    {
        hasMovedThisTurn = false;
    }
}
