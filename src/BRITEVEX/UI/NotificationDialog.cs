/*
 * A dialog whose message is set through SetText, then opened with the inherited Show.
 */
using BRITEVEX.UISystem;
using TMPro;
using UnityEngine;

namespace BRITEVEX.UI
{
    public class NotificationDialog : UISystemScreen
    {
        [SerializeField] private TextMeshProUGUI contentText;

        public void SetText(string text)
        {
            contentText.text = text;
        }
    }
}
