// Stand-in for the Unity engine and TextMesh Pro, not them: the UI that src/ wires. Setting a value
// fires onValueChanged when it changes, as Unity's UI does; the host invokes a Button's onClick.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public class UnityEvent
    {
        readonly List<Action> listeners = new List<Action>();

        public void AddListener(Action call) => listeners.Add(call);
        public void RemoveAllListeners() => listeners.Clear();
        public void Invoke() => listeners.ToList().ForEach(call => call());
    }

    public class UnityEvent<T>
    {
        readonly List<Action<T>> listeners = new List<Action<T>>();

        public void AddListener(Action<T> call) => listeners.Add(call);
        public void Invoke(T value) => listeners.ToList().ForEach(call => call(value));
    }
}

namespace UnityEngine.UI
{
    public class Button : Behaviour
    {
        public bool interactable = true;
        public UnityEvent onClick = new UnityEvent();
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
    }

    public class Slider : Behaviour
    {
        float current;

        public UnityEvent<float> onValueChanged = new UnityEvent<float>();

        /// <summary>
        /// The value is stored as given here, unlike Unity's Slider, which clamps it to
        /// minValue..maxValue (0 to 1 by default).
        /// </summary>
        public float value
        {
            get => current;
            set
            {
                if (current == value) return;
                current = value;
                onValueChanged.Invoke(value);
            }
        }
    }
}

namespace TMPro
{
    using UnityEngine;

    public class TextMeshProUGUI : Behaviour
    {
        public string text = "";
    }

    public class TMP_Dropdown : Behaviour
    {
        int current;

        public readonly List<string> options = new List<string>();
        public UnityEvent<int> onValueChanged = new UnityEvent<int>();

        public int value
        {
            get => current;
            set
            {
                if (current == value) return;
                current = value;
                onValueChanged.Invoke(value);
            }
        }

        public void ClearOptions() => options.Clear();
        public void AddOptions(List<string> newOptions) => options.AddRange(newOptions);
        /// <summary>
        /// Does nothing in this stub; TMP_Dropdown's version updates the caption to the selected
        /// option.
        /// </summary>
        public void RefreshShownValue() { }
    }
}

namespace UnityEngine.SceneManagement
{
    // Loads at the end of the current frame, by the builder the host registered under that name.
    public static class SceneManager
    {
        public static void LoadScene(string sceneName) => Engine.LoadScene(sceneName);
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        readonly Dictionary<string, float> parameters = new Dictionary<string, float>();

        /// <summary>
        /// Accepts any name here and returns true; Unity returns false for a name that is not an
        /// exposed parameter.
        /// </summary>
        public bool SetFloat(string name, float value)
        {
            parameters[name] = value;
            return true;
        }

        public bool GetFloat(string name, out float value) => parameters.TryGetValue(name, out value);
    }
}

namespace UnityEngine.AI
{
    // The ground is all walkable.
    public struct NavMeshHit
    {
        public Vector3 position;
    }

    public static class NavMesh
    {
        /// <summary>
        /// maxDistance and areaMask are ignored here; Unity returns false when no NavMesh point
        /// lies within maxDistance.
        /// </summary>
        public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask)
        {
            hit = new NavMeshHit { position = new Vector3(sourcePosition.x, 0, sourcePosition.z) };
            return true;
        }
    }

    // Walks straight to its destination at its speed each frame unless stopped.
    public class NavMeshAgent : Behaviour
    {
        Vector3 destination;

        public float speed = 3.5f;
        public float stoppingDistance;
        public bool isStopped;
        public bool pathPending => false;
        public bool hasPath { get; private set; }
        public Vector3 velocity { get; private set; }
        public float remainingDistance => hasPath ? Vector3.Distance(transform.position, destination) : 0;

        public bool SetDestination(Vector3 target)
        {
            destination = target;
            hasPath = true;
            return true;
        }

        void Update()
        {
            velocity = Vector3.zero;
            if (!hasPath || isStopped) return;
            if (remainingDistance <= speed * Time.deltaTime)
            {
                transform.position = destination;
                hasPath = false;
                return;
            }
            velocity = (destination - transform.position).normalized * speed;
            transform.position += velocity * Time.deltaTime;
        }
    }
}
