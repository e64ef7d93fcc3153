/*
 * Shows a cost notice window; its only behaviour is binding the child named IconButton_Close to
 * OnClose, which hides the window without sending any request or changing shop state.
 */
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Moudles.Reward;
using Assets.Scripts.Game.Widget;
using System;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Constant;

namespace Assets.Scripts.Game.Moudles.Shop
{
	/// <summary>
	/// 花费提示
	/// </summary>
	public class WindowCosttip : UIWindow
	{
		protected override void OnInitComponents()
		{
			base.OnInitComponents();
			AddChildMouseClickEvent("IconButton_Close", OnClose);
		}

		private void OnClose(object sender, EventArgs e)
		{
			Hide();
		}
	}
}
