/*
 * Tracks the remaining count, the accumulated total, the receive state and the next allowed time.
 * UpdateMammonInfo sets all of them from server values. The two success methods then adjust the
 * state locally until the next server update. This class does not derive from Model and has no
 * Reset.
 */
using System;

using UnityEngine;

using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Net;
using Assets.Scripts.Core.Base;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Template.engage;
using Assets.Scripts.Game.Template;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Game.Constant;

namespace Assets.Scripts.Game.Message.ModelLocator
{
	public class MammonModelLocator
	{
		public static MammonModelLocator Instance
		{
			get
			{
				return SingletonProvider<MammonModelLocator>.Instance;
			}
		}
		
		private int leftTime;
		
		public int LeftTime
		{
			get
			{
				return leftTime;
			}
		}
		
		private int totalTime;
		
		public int TotalTime
		{
			get
			{
				return totalTime;
			}
		}
		
		public int ReceiveState
		{
			get;
			set;
		}
		
		//领取财神最近的时间
		public DateTime NextMammonTime;
		
		public void UpdateMammonInfo(int left, int total, int cdSec, int mammonButton)
		{
			leftTime = left;
			totalTime = total;
			// TimeSpan takes days, hours, minutes and seconds, so cdSec is a number of seconds
			// from the local clock. For example, 90 gives now plus 1 minute 30 seconds.
			NextMammonTime = System.DateTime.Now + new System.TimeSpan(0,0,0,cdSec);
			ReceiveState = mammonButton;
		}
		
		public void ReceiveMammonSuccessUpdate()
		{
			leftTime -= 1;
			totalTime += 1;

            MammonConfigTemplate mammonConfigTemplate = ActivitysManager.Singleton.GetMammonConfigTemplate();
			// Switches the state to CanReceive once the total reaches the configured maximum;
			// below that, the state is unchanged.
			if (totalTime >= mammonConfigTemplate.MaxCumulativeTime)
			{
				ReceiveState = (int)MammonReceiveState.CanReceive;
			}
			
            // The cooldown restarts from the configured Cooling seconds, not from a server value.
            NextMammonTime = System.DateTime.Now + new System.TimeSpan(0, 0, 0, mammonConfigTemplate.Cooling);
		}
		
		public void ReceiveCamulativeMammonSuccessUpdate()
		{
			totalTime = 0;
			ReceiveState = (int)MammonReceiveState.Received;
		}
	}
}
