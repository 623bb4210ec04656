/*
 * Wires its Button at Start to go back through the UI system or quit the application, as set by
 * the serialized action.
 */
using UnityEngine;
using UnityEngine.UI;

namespace BRITEVEX.UISystem
{
    public class UINavigator : MonoBehaviour
    {
        [SerializeField] private Actions actions;
        [SerializeField] private bool isFake;
        private Button button;
        private void Start()
        {
            button = GetComponent<Button>();
            // The listener is chosen once; any action other than Back quits.
            if (actions == Actions.Back)
            {
                button.onClick.AddListener(Back);
            }
            else
            {
                button.onClick.AddListener(Exit);

            }
        }
        void Back()
        {
            // Back is ignored only when both the global fake flag and this button's own flag are
            // set.
            if (Perloader.ins.isFake && isFake)
            {
                return;
            }
            UISystemManager.Back();
        }
        void Exit()
        {
            Application.Quit();
        }

    }
}
