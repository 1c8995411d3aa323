/*
 * Runs alternating player and enemy turns. The end-turn button starts EnemyTurnTimer, which
 * launches EnemyTurn and ends the turn after 10 seconds if it has not finished by then. EnemyTurn
 * has each enemy move and then attack, one second apart, and waits until OnEnemyActionComplete has
 * been called once per action. Whichever finishes first calls EndEnemyTurn, which stops both
 * coroutines, resets enemy movement and hands the turn back to the player.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TurnManager : MonoBehaviour
{
    public static TurnManager Instance { get; private set; }

    private bool isPlayerTurn = true;
    private DisplaySelectedCharacters _displaySelectedCharacters;

    [SerializeField] private Button endTurnButton;

    /// <summary>
    /// Blocks a second timer from starting while an enemy turn is running.
    /// </summary>
    private bool enemyTurnInProgress = false;

    private List<EnemyMovement> enemyMovements;
    private List<EnemyAttack> enemyAttacks;

    /// <summary>
    /// Kept so that EndEnemyTurn can stop these exact coroutine instances.
    /// </summary>
    private IEnumerator enemyTurn;
    private IEnumerator enemyTurnTimer;

    private int enemyActionsCount = 0;
    private int totalEnemyActions = 0;

    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
        else
        {
            Destroy(gameObject);
        }
    }

    private void Start()
    {
        _displaySelectedCharacters = FindObjectOfType<DisplaySelectedCharacters>();

        endTurnButton.onClick.AddListener(EndPlayerTurn);
        // StartPlayerTurn needs the DisplaySelectedCharacters found above in order to reset
        // points.
        StartPlayerTurn();

        // Enemies are collected only here, so ones added to the scene later are never included.
        enemyMovements = new List<EnemyMovement>(FindObjectsOfType<EnemyMovement>());
        enemyAttacks = new List<EnemyAttack>(FindObjectsOfType<EnemyAttack>());
    }

    private void StartPlayerTurn()
    {
        isPlayerTurn = true;
        endTurnButton.interactable = true;
        _displaySelectedCharacters.ResetPoints();
        Debug.Log("Player's Turn");
    }

    private void EndPlayerTurn()
    {
        // The button stays disabled until StartPlayerTurn enables it again, so clicks during the
        // enemy turn do not fire.
        endTurnButton.interactable = false;
        enemyTurnTimer = EnemyTurnTimer();
        StartCoroutine(enemyTurnTimer);
    }

    private IEnumerator EnemyTurnTimer()
    {
        if (enemyTurnInProgress)
            yield break;

        enemyTurnInProgress = true;
        const float maxEnemyTurnDuration = 10f;
        var timer = 0f;

        enemyTurn = EnemyTurn();
        StartCoroutine(enemyTurn);

        // Counts scaled time, so a timeScale of 0 from the pause menu also halts this countdown.
        while (timer < maxEnemyTurnDuration)
        {
            timer += Time.deltaTime;
            yield return null;
        }

        // Still true here means EnemyTurn did not reach EndEnemyTurn within the 10 seconds.
        if (enemyTurnInProgress)
        {
            Debug.Log("Enemy turn ended due to timeout.");
            EndEnemyTurn();
        }
    }

    private IEnumerator EnemyTurn()
    {
        isPlayerTurn = false;
        Debug.Log("Enemy's Turn");

        enemyActionsCount = 0;
        // Destroyed enemies never report, so their null entries are dropped before counting, e.g.
        // 3 movers and 2 attackers need 5 OnEnemyActionComplete calls.
        enemyMovements.RemoveAll(movement => movement == null);
        enemyAttacks.RemoveAll(attack => attack == null);
        totalEnemyActions = enemyMovements.Count + enemyAttacks.Count;

        foreach (var movement in enemyMovements)
        {
            if (movement != null)
            {
                movement.MoveRandomly();
                // The one-second waits add up per enemy: 3 movers and 2 attackers take at least 5
                // seconds before the wait for reports, leaving the rest of the 10-second limit.
                yield return new WaitForSeconds(1f);
            }
        }

        foreach (var attack in enemyAttacks)
        {
            if (attack != null)
            {
                attack.DetectAndAttack();
                yield return new WaitForSeconds(1f);
            }
        }

        // Checks once per frame; if fewer reports arrive than expected, only the timer ends the
        // turn.
        while (enemyActionsCount < totalEnemyActions)
        {
            yield return null;
        }

        EndEnemyTurn();
    }

    private void EndEnemyTurn()
    {
        // Stops both the turn and its timer, whichever of them ends it, so neither ends a later turn.
        StopCoroutine(enemyTurn);
        StopCoroutine(enemyTurnTimer);

        foreach (var movement in enemyMovements)
        {
            if (movement != null) 
                movement.ResetMovement();
        }

        StartPlayerTurn();
        // Cleared after StartPlayerTurn so that the next end-turn click can start a new timer.
        enemyTurnInProgress = false;
    }

    // ReSharper disable once UnusedMember.Global
    public void OnEnemyActionComplete()
    {
        // Each call counts one finished enemy action toward totalEnemyActions.
        enemyActionsCount++;
    }

    /// <summary>
    /// False from the start of EnemyTurn until StartPlayerTurn runs again.
    /// </summary>
    public bool IsPlayerTurn() => isPlayerTurn;
}
