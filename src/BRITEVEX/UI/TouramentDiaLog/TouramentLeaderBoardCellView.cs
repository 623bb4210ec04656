using EnhancedUI.EnhancedScroller;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace BRITEVEX.UI.TouramentDiaLog
{
    /// <summary>
    /// One leaderboard row. dataIndex is the zero-based row position, and it picks the reward, rank
    /// and panel sprites.
    /// </summary>
    public class TouramentLeaderBoardCellView : EnhancedScrollerCellView
    {
        [SerializeField] private TextMeshProUGUI scoreText;
        [SerializeField] private Image rankImg;
        [SerializeField] private Image rewardsImg;
        [SerializeField] private TextMeshProUGUI nameText;
        [SerializeField] Image panelImg;
        [SerializeField] private Sprite[] spritesRewards;
        [SerializeField] private Sprite[] spritesRank;
        [SerializeField] private Sprite[] spritesPanel;

        public void SetData(int dataIndex, TouramentLeaderBoardContainer data)
        {
            // Rows outside 0..30 keep index 0 for all three sprites, so they look like the first
            // row.
            var dataR = 0;
            var dataS = 0;
            if (dataIndex == 0)
            {
                dataS = 0;
            }
            else if (dataIndex == 1)
            {
                dataR = 0;
                dataS = 1;
            }
            else if (dataIndex == 2)
            {
                dataR = 1;
                dataS = 2;
            }
            else if (dataIndex == 3)
            {
                dataR = 2;
                dataS = 3;
            }
            else if (dataIndex == 4)
            {
                dataR = 3;
                dataS = 3;
            }
            else if (dataIndex == 5)
            {
                dataR = 4;
                dataS = 3;
            }
            else if (dataIndex > 5 && dataIndex < 11)
            {
                dataR = 5;
                dataS = 3;
            }
            else if (dataIndex > 10 && dataIndex < 21)
            {
                dataR = 6;
                dataS = 3;
            }
            else if (dataIndex > 20 && dataIndex < 31)
            {
                dataR = 7;
                dataS = 3;
            }


            // spritesRewards needs at least eight entries, and spritesRank and spritesPanel at
            // least four. Rank and panel always use the same index.
            rewardsImg.sprite = spritesRewards[dataR];
            rankImg.sprite = spritesRank[dataS];
            panelImg.sprite = spritesPanel[dataS];
            scoreText.text = data.score.ToString();
            nameText.text = data.name;
        }
    }
}
