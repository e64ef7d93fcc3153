/*
 * Shows a rating prompt. The go button opens FiveStarManager's address, marks the prompt complete
 * and hides the window, and the close button only hides it.
 */
using System;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Widget;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Game.Config;
using Assets.Scripts.Game.Config.Platform;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Message.Message;
using UnityEngine;

namespace Assets.Scripts.Game.Moudles.Activitys
{
	internal class WindowFiveStar : UIWindow 
	{
		private SimpleButton goBtn;
		private UILabel titleLabel;
		
		public WindowFiveStar() : base()
		{
		}
		
		protected override void OnInitComponents()
		{
			base.OnInitComponents();
			titleLabel = FindChildComponent<UILabel>("Label_Title");
			titleLabel.text = Lang.GetValue(MoudleName.activity, "niceEvaluateTitle");
			goBtn = FindChildComponent<SimpleButton>("SimpleButton_Go");
			goBtn.Label = Lang.GetValue(MoudleName.activity, "goEvaluate");
			AddMouseClickEvent(goBtn.gameObject, OnClickGo);
			
			AddChildMouseClickEvent("IconButton_Close", OnClose);
		}
		
		private void OnClickGo(object sender, EventArgs e)
		{
			// Under the qq SDK the address is opened through the current platform object;
			// otherwise it goes through Unity's Application.OpenURL.
			if(PlatformConfig.SdkType == PlatformConfig.SDKs.qq)
			{
				PlatformManager.Instance.CurPlatform.OpenUrl(FiveStarManager.Singleton.address);
			}
			else
			{
				Application.OpenURL(FiveStarManager.Singleton.address);
			}
			// Complete is called after the open request, whichever path was taken.
			FiveStarManager.Singleton.Complete();
			Hide();
		}
		
		private void OnClose(object sender, EventArgs e)
		{
			Hide();
		}
	}
}
