/*
 * Keeps raid entry data and window flags in memory. Two flags are stored in PlayerPrefs under keys
 * that include the role UUID, so they outlast the session and stay separate for each character.
 * Reset clears only the in-memory instance and leaves PlayerPrefs untouched. The key properties
 * read PlayerModelLocator.Singleton.character, so a character must be loaded first.
 */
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

        private string raidFirstKey
        {
            get
            {
                return PlayerModelLocator.Singleton.character.roleUUID + "_RAID_FIRST";
            }
        }
        private string clickKey
        {
            get
            {
                return PlayerModelLocator.Singleton.character.roleUUID + "_RAID_FIRST1";
            }
        }

		/// <summary>
		/// The stored value is inverted: a missing value or 0 means true, and setting true writes
		/// 0. A new role therefore counts as raid-first.
		/// </summary>
		public bool isRaidFirst
        {
            get
            {
                return PlayerPrefs.GetInt(raidFirstKey, 0) == 0;
            }
            set
            {
                PlayerPrefs.SetInt(raidFirstKey, value ? 0 : 1);
            }
        }

        /// <summary>
        /// Stored 1 means true, so the flag defaults to false when nothing is stored.
        /// </summary>
        public bool isClick
        {
            get
            {
                return PlayerPrefs.GetInt(clickKey, 0) == 1;
            }
            set
            {
                PlayerPrefs.SetInt(clickKey, value ? 1 : 0);
            }
        }

	}
}
