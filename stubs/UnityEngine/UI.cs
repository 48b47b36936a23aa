// Stand-in for the Unity engine's UI and navigation: events and their listeners, Button, Image,
// VerticalLayoutGroup, the pointer handler interface, and a NavMeshAgent whose route is the
// straight line to its destination (there is no navigation mesh here).
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) { listeners.Add(call); }
        public void RemoveAllListeners() { listeners.Clear(); }
        public void Invoke() { foreach (var call in listeners.ToArray()) call(); }
    }

    public class UnityEvent<T0>
    {
        readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call) { listeners.Add(call); }
        public void Invoke(T0 arg0) { foreach (var call in listeners.ToArray()) call(arg0); }
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public class Button : MonoBehaviour
    {
        public UnityEvent onClick = new UnityEvent();
    }

    public class Image : MonoBehaviour
    {
        public Color color = Color.white;
    }

    public class VerticalLayoutGroup : MonoBehaviour
    {
        public RectOffset padding = new RectOffset();
        public float spacing;
    }
}

namespace UnityEngine
{
    public class RectOffset
    {
        public int top;
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData { }

    public interface IPointerDownHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }
}

namespace UnityEngine.AI
{
    public class NavMeshPath
    {
        public Vector3[] corners = new Vector3[0];
    }

    public class NavMeshAgent : Behaviour
    {
        public NavMeshPath path = new NavMeshPath();
        /// <summary>
        /// Always false here because SetDestination sets the path at once; Unity keeps it true
        /// while a path is computed.
        /// </summary>
        public bool pathPending => false;
        public bool hasPath { get; private set; }

        /// <summary>
        /// Always true here; Unity returns false when no navigation mesh is near the position.
        /// </summary>
        public bool Warp(Vector3 newPosition)
        {
            transform.position = newPosition;
            return true;
        }

        public bool SetDestination(Vector3 target)
        {
            path.corners = new[] { transform.position, target };
            hasPath = true;
            return true;
        }
    }
}
