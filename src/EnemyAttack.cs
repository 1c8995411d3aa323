/*
 * Runs one enemy's turn action: the first collider tagged hero within detectionRadius is attacked
 * if within attackRadius, otherwise walked toward. Each outcome, including finding no hero,
 * reports completion to TurnManager once so the turn can move on.
 */
using UnityEngine;
using UnityEngine.AI;


public class EnemyAttack : MonoBehaviour
{

    /// <summary>
    /// With both radii at the default 20, any detected hero is already in attack range, so the walk
    /// branch needs a smaller attackRadius.
    /// </summary>
    public float detectionRadius = 20f; // Raio dentro do qual o mob pode detectar o herói
    public float attackRadius = 20f; // Raio dentro do qual o mob pode atacar o herói
    public float attackCooldown = 1f; // Tempo de espera entre ataques
    public float attackDamage = 30f; // Dano causado pelo ataque

    private float lastAttackTime;

    public void DetectAndAttack()
    {
        if (this.gameObject != null)
        {
            Collider[] hitColliders = Physics.OverlapSphere(transform.position, detectionRadius);
            bool heroDetected = false;
            foreach (var hitCollider in hitColliders)
            {
                // The break below keeps the action to the first hero in OverlapSphere's result
                // order.
                if (hitCollider != null && hitCollider.CompareTag("hero"))
                {
                    heroDetected = true;

                    float distance = (hitCollider.transform.position - transform.position).magnitude;
                    if (distance <= attackRadius)
                    {
                        Attack(hitCollider.gameObject);
                    }
                    else
                    {
                        MoveTowards(hitCollider.transform.position);
                    }
                    break;
                }

            }
            if (!heroDetected)
            {
                TurnManager.Instance.OnEnemyActionComplete();
            }

            
        }

    }

    private void MoveTowards(Vector3 targetPosition)
    {
        // Walks toward the hero on the NavMesh, as the turn's wander does.
        NavMeshAgent agent = GetComponent<NavMeshAgent>();
        agent.SetDestination(targetPosition);
        agent.isStopped = false;
        TurnManager.Instance.OnEnemyActionComplete();
    }

    /// <summary>
    /// Lowers health on the hero's CharacterData asset, which its health bar shows; inside the
    /// cooldown no damage is dealt but the action still completes. E.g. with a 1 second cooldown, a
    /// call 0.5 seconds after the last hit does nothing.
    /// </summary>
    private void Attack(GameObject hero)
    {
        if (Time.time > lastAttackTime + attackCooldown)
        {
            Debug.Log("Attacking hero!");
            CharacterData currentHero = hero.GetComponent<MouseMovement>().GetCharacterData();
            if (currentHero != null)
            {
                currentHero.health -= attackDamage;

            }
            lastAttackTime = Time.time;
        }
        TurnManager.Instance.OnEnemyActionComplete();
    }

    private void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.red;
        Gizmos.DrawWireSphere(transform.position, detectionRadius);
        Gizmos.color = Color.yellow;
        Gizmos.DrawWireSphere(transform.position, attackRadius);
    }


}
