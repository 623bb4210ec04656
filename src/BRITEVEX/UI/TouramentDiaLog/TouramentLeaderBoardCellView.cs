/*
 * Fills one tournament leaderboard row. The row's position picks a rewards sprite and a rank
 * sprite, and the rank index also picks the panel background sprite. The score and name are then
 * copied from the container into the text fields.
 */
using EnhancedUI.EnhancedScroller;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace BRITEVEX.UI.TouramentDiaLog
{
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

        /// <summary>
        /// Rows 0 and 1 share reward 0, and rank stops at 3 from row 3 on; rows 6–10, 11–20 and
        /// 21–30 share rewards 5, 6 and 7, so row 15 gets reward 6 and rank 3. Any index above 30
        /// or below 0 keeps both at 0 and looks like the top row.
        /// </summary>
        public void SetData(int dataIndex, TouramentLeaderBoardContainer data)
        {
            var rewardIndex = 0;
            var rankIndex = 0;
            if (dataIndex == 0)
            {
                rankIndex = 0;
            }
            else if (dataIndex == 1)
            {
                rewardIndex = 0;
                rankIndex = 1;
            }
            else if (dataIndex == 2)
            {
                rewardIndex = 1;
                rankIndex = 2;
            }
            else if (dataIndex == 3)
            {
                rewardIndex = 2;
                rankIndex = 3;
            }
            else if (dataIndex == 4)
            {
                rewardIndex = 3;
                rankIndex = 3;
            }
            else if (dataIndex == 5)
            {
                rewardIndex = 4;
                rankIndex = 3;
            }
            else if (dataIndex > 5 && dataIndex < 11)
            {
                rewardIndex = 5;
                rankIndex = 3;
            }
            else if (dataIndex > 10 && dataIndex < 21)
            {
                rewardIndex = 6;
                rankIndex = 3;
            }
            else if (dataIndex > 20 && dataIndex < 31)
            {
                rewardIndex = 7;
                rankIndex = 3;
            }


            // The arrays are indexed without checks, so spritesRewards needs 8 entries and
            // spritesRank and spritesPanel need 4 each.
            rewardsImg.sprite = spritesRewards[rewardIndex];
            rankImg.sprite = spritesRank[rankIndex];
            panelImg.sprite = spritesPanel[rankIndex];
            scoreText.text = data.score.ToString();
            nameText.text = data.name;
        }
    }
}
