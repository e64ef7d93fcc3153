/*
 * Caches integer properties by id and broadcasts each change. UpdateProperties creates the
 * dictionary the first time a list arrives. It then inserts or overwrites every pair and sends a
 * notification built from SYSTEM_PROPERTY_CHANGED and the key, carrying the new value.
 * GetEngageProperty reads that cache.
 */
using System.Collections.Generic;

using Assets.Scripts.Core.Base;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Game.Constant;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Net;

namespace Assets.Scripts.Game.Message.ModelLocator
{
	public class EngageModelLocator : Model
	{
		public static EngageModelLocator Instance
		{
			get
			{
				return SingletonProvider<EngageModelLocator>.Instance;
			}
		}

		private Dictionary<int, int> engageProperties;

		public void Reset()
		{
			SingletonProvider<EngageModelLocator>.Clear();
		}

		public void UpdateProperties(List<KeyValuePairIntData> properties)
		{
			if (properties == null)
			{
				return;
			}

			if (engageProperties == null)
			{
				engageProperties = new Dictionary<int, int>();
			}

			int propertyCount = properties.Count;
			for (int i = 0; i < propertyCount; i++)
			{
				KeyValuePairIntData property = properties[i];
				int key = property.key;
				int value = property.value;
				if (engageProperties.ContainsKey(key))
				{
					engageProperties[key] = value;
				}
				else
				{
					engageProperties.Add(key, value);
				}

				// Fires for every pair in the list, even when the value has not changed.
				NotificationManager.Instance.Notify(NotificationType.SYSTEM_PROPERTY_CHANGED + key, value);
			}
		}

		/// <summary>
		/// Returns -1 while no list has arrived yet. After that, a key that is absent returns 0,
		/// because TryGetValue leaves the default, so 0 cannot be told apart from a missing key.
		/// </summary>
		public int GetEngageProperty(int key)
		{
			if (engageProperties == null)
			{
				return -1;
			}

			int value;
			engageProperties.TryGetValue(key, out value);
			return value;
		}
	}
}
