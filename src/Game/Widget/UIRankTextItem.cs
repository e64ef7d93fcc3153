/*
 * Shows a rank as a sprite for ranks 1 to 3 and as a label otherwise. Sprite names are the prefix
 * given at construction followed by "1st", "2nd" or "3rd". A rank of zero or less shows the
 * localized text under the rank module's "weiShangbang" key.
 */
using Assets.Scripts.Game.UI;
using Assets.Scripts.Core.World.UI;
using UnityEngine;

namespace Assets.Scripts.Game.Widget
{
	public class UIRankTextItem : UIView
	{
		private const int WinnerNum = 3;

		private UISprite rankIcon;

		private UILabel rankLbl;

		private readonly string preName;

		public UIRankTextItem(GameObject root, string pre = "")
		{
			ViewRoot = root;
			preName = pre;
		}

		protected override void OnInitComponents()
		{
			base.OnInitComponents();
			rankIcon = this.FindChildComponent<UISprite>("RankIcon", null);
			rankLbl = this.FindChildComponent<UILabel>("RankNum", null);
		}

		public void SetRank(int rank, bool isMine = false)
		{
			if (rank > 0 && rank <= 3)
			{
				rankLbl.gameObject.SetActive(false);
				rankIcon.gameObject.SetActive(true);
				rankIcon.spriteName = UIRankTextItem.GetRankSpriteName(preName, rank);
				rankIcon.MakePixelPerfect();
			}
			else
			{
				rankLbl.gameObject.SetActive(true);
				rankIcon.gameObject.SetActive(false);
				rankLbl.text = ((rank <= 0) ? Lang.GetValue(MoudleName.rank, "weiShangbang") : rank.ToString());
				// The gradient is only ever set to white; it is not restored when isMine is false.
				if (isMine)
				{
					rankLbl.gradientTop = Color.white;
					rankLbl.gradientBottom = Color.white;
				}
			}
		}

		/// <summary>
		/// Any rank other than 1, 2 or 3 returns an empty string.
		/// </summary>
		public static string GetRankSpriteName(string pre, int rank)
		{
			if (rank == 1)
			{
				return pre + "1st";
			}
			if (rank == 2)
			{
				return pre + "2nd";
			}
			if (rank == 3)
			{
				return pre + "3rd";
			}
			return string.Empty;
		}
	}
}
