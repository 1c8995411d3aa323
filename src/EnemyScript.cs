/*
 * Handles an enemy being clicked: if an attack is armed, the attack's damage is scaled by a hit
 * factor from the distance to the selected character, applied, and that character is charged 2
 * points before the attack is disarmed. At zero life the enemy is destroyed and lowers the level's
 * enemy count, and the last one records a win and loads the result scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class EnemyScript : MonoBehaviour
{
    [SerializeField] private EnemyStats enemyStat;
    [SerializeField] private EnemiesInLevel enemiesInLevel;

    private bool _isSelected;
    private DisplaySelectedCharacters _displaySelectedCharacters;
    private float _life;

    private Rigidbody _rb;
    private void Start()
    {
        _rb = GetComponent<Rigidbody>();
        _displaySelectedCharacters = FindObjectOfType<DisplaySelectedCharacters>();
        _isSelected = false;
        // Life is copied from the stats asset, so damage leaves the asset unchanged.
        _life = enemyStat.maxLife;
    }



    private void OnMouseDown()
    {
        if (!_isSelected)
        {
            _isSelected = true;

            AttacksStats attackSelected = _displaySelectedCharacters.AttackSelected();

            if(attackSelected != null)
            {
                float probabilityHit = CalculateProbability();

                //Calcular o dano real
                float actualDamage = attackSelected.attackDamage * probabilityHit;

                Debug.Log($"Calculated Damage: {actualDamage} (Probability: {probabilityHit})");

                TakeDamage(actualDamage);
                _displaySelectedCharacters.GetSelectedCharacter().points -= 2;
                _isSelected = false;
                _displaySelectedCharacters.DeselectAttack();
            }
            _isSelected = false;
        }
        _isSelected=false;
    }

    public void TakeDamage(float damage)
    {
        _life -= damage;

        if (_life <= 0)
        {
            // Destroy takes effect at the end of the frame, so the count update and scene load
            // below still run.
            Destroy(gameObject);
            //Reduzir o numero de enimigos que existem no nivel
            //Enemies in the level é um scriptable
            enemiesInLevel.DecrementEnemies();

            //caso numero de enimigos seja 0 write player prefs e carrega a cena afterLevelscene
            //Win
            //para resetar os scriptableObjects é no editor por Reset
            if(enemiesInLevel.GetCurrentEnemiesInLevel() == 0)
            {
                PlayerPrefs.SetInt("LastLevelStatus",0);
                // The level number written here is always 1, which the result scene uses to raise
                // the unlock counter.
                PlayerPrefs.SetInt("LastLevelNumber",1);
                SceneManager.LoadScene("AfterLevelScene");
            }
        }
    }


    /// <summary>
    /// The factor is maxDistance divided by the distance, capped at 1: with maxDistance 10, an
    /// enemy 20 units away gets 0.5, while one 5 units away gets 1.
    /// </summary>
    public float CalculateProbability()
    {
        Vector3 characterPosition = _displaySelectedCharacters.GetSelectedCharacterPosition();
        float distance = Vector3.Distance(characterPosition, _rb.position);

        Debug.Log($"Distance to target: {distance}");

        float probability = _displaySelectedCharacters.GetSelectedCharacter().maxDistance / distance;

        if (probability > 1f)
        {
            probability = 1f;
        }


        probability = Mathf.Clamp(probability, 0f, 1f);

        return probability;
    }
}
