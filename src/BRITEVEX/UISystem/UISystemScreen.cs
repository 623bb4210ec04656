using UnityEngine;

namespace BRITEVEX.UISystem
{
    /// <summary>
    /// A screen or dialog. Show puts it on top of the screens that Back closes, Hide takes it off.
    /// </summary>
    public class UISystemScreen : MonoBehaviour
    {
        public virtual void Show()
        {
            gameObject.SetActive(true);
            UISystemManager.Push(this);
        }

        public virtual void Hide()
        {
            gameObject.SetActive(false);
            UISystemManager.Remove(this);
        }
    }
}
