/*
 * Keeps a client-side count of one regenerating character property, such as a resource that
 * refills over time, ticking it up by one every interval until it reaches its maximum. Three
 * property-change notifications drive it: the current value, the maximum and the seconds left
 * until the next tick. A DelayManager timer runs RestoreHandler, which raises the value, writes it
 * back to the player properties and rebroadcasts the change. OnRestoreFull fires once a tick finds
 * the value already at maximum.
 */
using System;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Game.Constant;
using Assets.Scripts.Game.Message.ModelLocator;

namespace Assets.Scripts.Game.Manager
{
	public class RestoreItem
	{
		/// <summary>
		/// Invoked from RestoreHandler on the first tick that finds restoreValue at or above
		/// maxValue.
		/// </summary>
		public System.Action OnRestoreFull;

		private readonly int restoreKey;

		private readonly int intervalSeconds;

		/// <summary>
		/// 用于记录每次开始恢复的时间
		/// </summary>
		private DateTime lastRestoreStartTime = new DateTime (1970,1,1);

		/// <summary>
		/// Starts at -1 and maxValue at 0, so the first value received takes the plain store path
		/// in the setter.
		/// </summary>
		private int restoreValue = -1;

		private int maxValue;

		private Timer timer;

		private bool isReset;

		public RestoreItem (int key, int maxKey,int restTimeKey, int interval)
		{
			this.restoreKey = key;
			this.intervalSeconds = interval;
			NotificationManager.Instance.Subscribe(NotificationType.GC_CHARACTER_PROPERTY_CHANGED + key, this.OnPropertyChanged);
			NotificationManager.Instance.Subscribe(NotificationType.GC_CHARACTER_PROPERTY_CHANGED + maxKey, this.OnPropertyMaxChanged);
			NotificationManager.Instance.Subscribe(NotificationType.GC_CHARACTER_PROPERTY_CHANGED + restTimeKey, this.OnPropertyRestTimeChanged);
		}

		public int MaxValue
		{
			get
			{
				return maxValue;
			}
		}

		public int NextRestoreSeconds
		{
			get
			{
				// Example: with a 300-second interval and 750 seconds passed, 2.5 intervals have
				// elapsed, so (1-0.5)*300 gives 150 seconds; an exact multiple gives the full 300.
				double passedTime = (DateTime.Now - lastRestoreStartTime).TotalSeconds;
				double passedIntervalNum = passedTime/intervalSeconds;
				return (int)((1 - (passedIntervalNum - (int)passedIntervalNum)) * intervalSeconds);
			}
		}

		private int RestoreValue
		{
			set
			{
				// Restarting happens only when the value drops from at-or-above maximum to below
				// it, which resets the interval start to now; other changes just store the value.
				if (restoreValue >= maxValue)
				{
					restoreValue = value;
					if (value < maxValue)
					{
						lastRestoreStartTime = DateTime.Now;
						this.StartRestore();
					}
				}
				else
				{
					restoreValue = value;
				}
			}
		}

		private void RestoreHandler()
		{
			// The value can reach maxValue here and a timer is still scheduled, so OnRestoreFull
			// fires one interval after the value becomes full.
			if (restoreValue < maxValue)
			{
				restoreValue ++;
				if (Assets.Scripts.Game.Message.ModelLocator.PlayerModelLocator.Singleton.playerProperty != null)
				{
					Assets.Scripts.Game.Message.ModelLocator.PlayerModelLocator.Singleton.playerProperty[restoreKey] = restoreValue;
				}
				// This notification also reaches this item's own OnPropertyChanged, which stores
				// the same value again.
				NotificationManager.Instance.Notify(NotificationType.GC_CHARACTER_PROPERTY_CHANGED + this.restoreKey, restoreValue);
				DelayManager.Instance.Destroy(timer);
				timer = DelayManager.Instance.Create(this.RestoreHandler, false, true);
				timer.Start(intervalSeconds);
			}
			else
			{
				if (timer != null)
				{
					timer.Stop();
				}
				if (OnRestoreFull != null)
				{
					OnRestoreFull();
				}
			}
		}
		
		private void StartRestore()
		{
			//假如小于最大值才需要启动恢复计时器
			if (restoreValue < maxValue)
			{
				DelayManager.Instance.Destroy(timer);
				timer = DelayManager.Instance.Create(this.RestoreHandler, false, true);
				// The first tick waits only for the remainder of the current interval, not a full
				// interval.
				timer.Start(this.NextRestoreSeconds);
			}
		}

		private void OnPropertyMaxChanged(MessageObject eb)
		{
			maxValue = (int)eb.MsgValue;
		}

		private void OnPropertyRestTimeChanged(MessageObject eb)
		{
			if (isReset)
			{
				return;
			}
			int restSeconds = (int) eb.MsgValue;
			// Backdates the interval start so that NextRestoreSeconds equals restSeconds. Example:
			// interval 300 and restSeconds 120 put the start 180 seconds ago.
			lastRestoreStartTime = DateTime.Now - new TimeSpan (0, 0, 0, intervalSeconds - restSeconds);
			StartRestore();
		}

		private void OnPropertyChanged(MessageObject eb)
		{
			if (isReset)
			{
				return;
			}
			RestoreValue = (int)eb.MsgValue;
		}

		public void Reset()
		{
			// After this, the property handlers return early and stop restarting the timer,
			// although they remain subscribed.
			isReset = true;
			if (timer != null)
			{
				DelayManager.Instance.Destroy(timer);
				timer = null;
			}
		}
	}
}
