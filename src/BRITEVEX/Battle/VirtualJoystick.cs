using UnityEngine;
using UnityEngine.EventSystems;

namespace BRITEVEX.Battle
{
    /// <summary>
    /// The on-screen stick: the pointer's offset from its centre, at most 1 long, and zero on release.
    /// </summary>
    public class VirtualJoystick : MonoBehaviour, IPointerDownHandler, IDragHandler, IPointerUpHandler
    {
        [SerializeField] private float radius = 1f;
        public Vector3 InputDirection { get; private set; }

        public void OnPointerDown(PointerEventData eventData)
        {
            OnDrag(eventData);
        }

        public void OnDrag(PointerEventData eventData)
        {
            Vector2 direction = (eventData.position - (Vector2)transform.position) / radius;
            InputDirection = direction.magnitude > 1 ? direction.normalized : direction;
        }

        public void OnPointerUp(PointerEventData eventData)
        {
            InputDirection = Vector3.zero;
        }
    }
}
