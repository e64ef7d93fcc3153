using UnityEngine;

using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Core.Base;

namespace Assets.Scripts.Game.Message.ModelLocator
{
	public class MissonEnterLocator
	{
		public static MissonEnterLocator Instance
		{
			get
			{
				return SingletonProvider<MissonEnterLocator>.Instance;
			}
		}
		
		public RaidInfoData raidInfoData;
		
		public bool isPassWindow;
		
		public bool isPassWindowElite;

		public void Reset()
		{
			SingletonProvider<MissonEnterLocator>.Clear();
		}

        /// <summary>
        /// The keys carry the roleUUID, so each role on the device keeps its own flags.
        /// </summary>
        private string key
        {
            get
            {
                return PlayerModelLocator.Singleton.character.roleUUID + "_RAID_FIRST";
            }
        }
        private string key1
        {
            get
            {
                return PlayerModelLocator.Singleton.character.roleUUID + "_RAID_FIRST1";
            }
        }

		/// <summary>
		/// The value is stored inverted: true is saved as 0, and a missing key reads as true.
		/// </summary>
		public bool isRaidFirst
        {
            get
            {
                return PlayerPrefs.GetInt(key, 0) == 0;
            }
            set
            {
                int val = value ? 0 : 1;

                PlayerPrefs.SetInt(key, val);
            }
        }

        /// <summary>
        /// Stored as is, and a missing key reads as false.
        /// </summary>
        public bool isClick
        {
            get
            {
                return PlayerPrefs.GetInt(key1, 0) == 1;
            }
            set
            {
                int val = value ? 1 : 0;

                PlayerPrefs.SetInt(key1, val);
            }
        }

	}
}
