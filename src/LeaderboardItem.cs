/*
 * One leaderboard row: shows rank and name, swaps the rank text for a crown at rank 1, and colors
 * the row by whether it is the player's own, not by rank.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class LeaderboardItem : MonoBehaviour
{
   public TextMeshProUGUI rankText;
   public TextMeshProUGUI playerNameText;
   public Image crownImage;
   public Color firstPlayerBgColor;
   public Color defaultBgColor;
   public Color firstPlayerNameColor;
   public Color defaultNameColor;

   private Image _bgImage;

   private void Awake()
   {
      // The row's own background Image; SetItem needs Awake to have run.
      _bgImage = GetComponent<Image>();
   }

   public void SetItem(int rank, string username, bool isMyPlayer)
   {
      rankText.text = $"{rank}.";
      playerNameText.text = username;
      crownImage.gameObject.SetActive(rank == 1);
      rankText.gameObject.SetActive(!(rank == 1));
      _bgImage.color = isMyPlayer ? firstPlayerBgColor : defaultBgColor;
      playerNameText.color = isMyPlayer ? firstPlayerNameColor : defaultNameColor;
   }
}
