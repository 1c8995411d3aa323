/*
 * Lets a character be selected by clicking it and then moved by right-clicking a point within a
 * fixed radius, which is drawn as a circle around it. Selection goes through SelectionManager,
 * which calls SetSelected to set the flag and show or hide the circle's LineRenderer. The shared
 * DisplaySelectedCharacters receives this character's data on selection and is charged one point
 * per accepted move. Each frame the agent's path state drives the Animator's "isMoving" bool.
 */
using UnityEngine;
using UnityEngine.AI;

public class MouseMovement : MonoBehaviour
{
    /// <summary>
    /// Passed to DisplaySelectedCharacters on selection and returned by GetCharacterData.
    /// </summary>
    [SerializeField] private CharacterData characterData;
    [SerializeField] private float speed = 5.0f;
    /// <summary>
    /// Radius in world units, used both for the click range check and for the drawn circle.
    /// </summary>
    [SerializeField] private float maxMoveDistance = 5.0f;
    [SerializeField] private float lineWidth = 0.1f;
    [SerializeField] private Color lineColor = Color.red;

    private LineRenderer lineRenderer;
    private NavMeshAgent _agent;
    private Animator _animator;
    private bool isSelected = false;
    private DisplaySelectedCharacters displaySelectedCharacters;
    
    /// <summary>
    /// The agent and animator are optional, but DrawCircle and SetSelected need the LineRenderer.
    /// </summary>
    private void Start()
    {
        _agent = GetComponent<NavMeshAgent>();
        _animator = GetComponent<Animator>();
        lineRenderer = GetComponent<LineRenderer>();
        displaySelectedCharacters = FindObjectOfType<DisplaySelectedCharacters>();

        if (_agent != null)
        {
            _agent.speed = speed;
        }

        if (_animator != null)
        {
            _animator.SetBool("isMoving", false);
        }

        if (lineRenderer != null)
        {
            lineRenderer.startWidth = lineWidth;
            lineRenderer.endWidth = lineWidth;
            lineRenderer.material = new Material(Shader.Find("Sprites/Default"));
            lineRenderer.startColor = lineColor;
            lineRenderer.endColor = lineColor;
            // Hidden until SetSelected(true) shows it.
            lineRenderer.enabled = false;
        }

        // Points are placed once here so the circle is ready as soon as it is shown.
        DrawCircle(maxMoveDistance);
    }

    private void Update()
    {
        // Only the selected character reacts, and only to the right mouse button (1).
        if (isSelected && Input.GetMouseButtonDown(1)) 
        {
            Vector3 mousePosition = Input.mousePosition;
            if (Physics.Raycast(Camera.main.ScreenPointToRay(mousePosition), out var hit))
            {
                Vector3 destination = hit.point;
                // This is straight-line distance, not path length, so a point 4 units away passes
                // a 5-unit limit even if the walkable path is longer.
                float distance = Vector3.Distance(transform.position, destination);

                if (distance <= maxMoveDistance)
                {
                    // A move needs the selected character in DisplaySelectedCharacters to have
                    // points above zero, and each move spends 1 point.
                    if (_agent != null && displaySelectedCharacters.GetSelectedCharacter().points > 0)
                    {
                        _agent.SetDestination(destination);
                        displaySelectedCharacters.TakePoint(1);
                    }
                    // The block below recomputes this flag from the agent's state in this same
                    // Update.
                    if (_animator != null)
                    {
                        _animator.SetBool("isMoving", true);
                    }
                }
            }
        }

        // Verifica se o agente chegou ao destino e desativa a animação "isMoving"
        if (_agent != null && _animator != null)
        {
            // pathPending is checked first because remainingDistance is not yet meaningful while a
            // path is still being computed.
            if (!_agent.pathPending && _agent.remainingDistance <= _agent.stoppingDistance)
            {
                // Counts as stopped once no path remains or the agent's velocity has dropped to
                // zero.
                if (!_agent.hasPath || _agent.velocity.sqrMagnitude == 0f)
                {
                    _animator.SetBool("isMoving", false);
                }
            }
            else
            {
                _animator.SetBool("isMoving", true);
            }
        }

        // Redrawn every frame while selected so the circle follows the character's current
        // position.
        if (isSelected)
        {
            DrawCircle(maxMoveDistance);
        }
    }

    /// <summary>
    /// Unity calls this when this object's collider is clicked, and clicking an already selected
    /// character does nothing. DeselectAll runs before SelectCharacter so that only one character
    /// stays selected.
    /// </summary>
    private void OnMouseDown()
    {
        if (!isSelected)
        {
            SelectionManager.Instance.DeselectAll();
            SelectionManager.Instance.SelectCharacter(this);

            if (displaySelectedCharacters != null)
            {
                displaySelectedCharacters.SetSelectedCharacter(characterData);
                displaySelectedCharacters.UpdateAttackSlotsForSelectedCharacter(characterData);
            }
        }
    }

    /// <summary>
    /// Called by SelectionManager, and it also shows or hides the range circle.
    /// </summary>
    public void SetSelected(bool selected)
    {
        isSelected = selected;
        lineRenderer.enabled = selected;
    }

    public CharacterData GetCharacterData() => characterData;

    /// <summary>
    /// Places 101 points so the last one, at 360°, closes the loop on the first. With 100 segments
    /// each step is 3.6°, and x = sin and z = cos of that angle times the radius, offset by the
    /// character's position.
    /// </summary>
    private void DrawCircle(float radius)
    {
        const int segments = 100;
        lineRenderer.positionCount = segments + 1;
        lineRenderer.useWorldSpace = true;
        const float angle = 360f / segments;

        for (var i = 0; i < (segments + 1); i++)
        {
            var radians = Mathf.Deg2Rad * (i * angle);
            var x = Mathf.Sin(radians) * radius;
            var z = Mathf.Cos(radians) * radius;
            lineRenderer.SetPosition(i, new Vector3(x, 0, z) + transform.position);
        }
    }
}
