/*
 * Creates and owns three RestoreItem regenerators, one each for energy, stamina and the attack
 * flag, using recovery intervals from the recover base template. It exposes each one's seconds
 * until the next tick and turns each one's OnRestoreFull into its own notification. Init builds
 * the items once; Reset stops them and discards the singleton.
 */
using Assets.Scripts.Core.Base;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Game.Constant;
using Assets.Scripts.Game.Message.ModelLocator;
using Assets.Scripts.Game.Template.Level;

namespace Assets.Scripts.Game.Manager
{
	/// <summary>
	/// 体力回复管理器
	/// </summary>
	public class RestoreManager
	{
		private bool isInit;

		private RestoreItem energyRestoreItem;

		private RestoreItem staminaRestoreItem;

		private RestoreItem atkFlagRestoreItem;

		public RestoreManager() { }
		public static RestoreManager Instance
		{
			get
			{
				return SingletonProvider<RestoreManager>.Instance;
			}
		}

		public void Reset()
		{
			if (energyRestoreItem != null)
			{
				energyRestoreItem.Reset();
			}

			if (staminaRestoreItem != null)
			{
				staminaRestoreItem.Reset();
			}

			if (atkFlagRestoreItem != null)
			{
				atkFlagRestoreItem.Reset();
			}

			// Clearing the provider makes the next Instance access build a new manager with isInit
			// false, so Init must be called again.
			SingletonProvider<RestoreManager>.Clear();
		}

		/// <summary>
		/// 行动力下一次回复秒数
		/// </summary>
		public int EnergyNextRestoreSeconds	{
			get
			{
				// Returns 0 before Init has created the item.
				if (energyRestoreItem != null)
				{
					return energyRestoreItem.NextRestoreSeconds;
				}
				return 0;
			}
		}

		public int StaminaNextRestoreSeconds {
			get
			{
				if(staminaRestoreItem!=null)
				{
					return staminaRestoreItem.NextRestoreSeconds;
				}
				return 0;
			}
		}
		public int AtkFlagNextRestoreSeconds{
			get
			{
				if(atkFlagRestoreItem!=null)
				{
					return atkFlagRestoreItem.NextRestoreSeconds;
				}
				return 0;
			}
		}
		public void Init()
		{
			// The guard stops a second Init from creating duplicate items and duplicate
			// notification subscriptions.
			if (!isInit)
			{
				isInit = true;
				RecoverBaseTemplate recoverBaseTempalte = LevelUpManager.Instance.GetRecoverBaseTemplate();
				// Each item receives three property keys, for the current value, the maximum and
				// the rest time, plus its interval in seconds from the template.
				energyRestoreItem = new RestoreItem(404, 405, 445, recoverBaseTempalte.EnergyRecoverTimeSecs);
				staminaRestoreItem = new RestoreItem(406, 407, 446, recoverBaseTempalte.EnduranceRecoverTimeSecs);
				atkFlagRestoreItem = new RestoreItem(442, 443, 444, recoverBaseTempalte.AtkFlagRecoverTimeSecs);
				energyRestoreItem.OnRestoreFull += OnEnergyRestoreFullHandler;
				staminaRestoreItem.OnRestoreFull += OnStaminaFullHandler;
				atkFlagRestoreItem.OnRestoreFull += OnAtkFlagFullHandler;
			}
		}

		private void OnAtkFlagFullHandler()
		{
			NotificationManager.Instance.Notify(NotificationType.GC_CHARACTER_ATKFLAG_RESTORE_FULL);
		}

		private void OnStaminaFullHandler()
		{
			NotificationManager.Instance.Notify(NotificationType.GC_CHARACTER_STAMINA_RESTORE_FULL);
		}

		private void OnEnergyRestoreFullHandler()
		{
			NotificationManager.Instance.Notify(NotificationType.GC_CHARACTER_ENERGY_RESTORE_FULL);
		}
	}
}
