using BRITEVEX.Battle;
using BRITEVEX.Contans;
using BRITEVEX.UI.Tourament;
using BRITEVEX.UISystem;
using UnityEngine;
using UnityEngine.UI;

namespace BRITEVEX.UI
{
    /// <summary>
    /// Starts a tournament battle. The entry costs the tournament screen's cards when the player
    /// has them; without them the entry is the one a watched video gave. Each entry uses a turn
    /// while any is left.
    /// </summary>
    public class PlayTourDialog : UISystemScreen
    {
        [SerializeField] private Button btnPlay;
        [SerializeField] private TouramentScreen touramentScreen;

        private void Start()
        {
            btnPlay.onClick.AddListener(OnPlay);
        }

        private void OnPlay()
        {
            if (Perloader.ins.Card >= touramentScreen.numberCard)
            {
                Perloader.ins.Card -= touramentScreen.numberCard;
            }
            if (Perloader.ins.numberTurnTour > 0)
                Perloader.ins.numberTurnTour--;
            LevelManager.ins.typeManager = CONSTANTS.TypeManager.Arena;
            LoadingPanel.ins.LoadLevel("Battle");
        }
    }
}
