/*
 * Holds the mail list, which is null until assigned. It supports filtering by type, deleting by
 * uuid and replacing a mail by uuid without moving it. It also gives a comparer that sorts newest
 * first. Reset clears the provider, so the next Instance read starts without a list.
 */
using System;
using System.Collections.Generic;

using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Net;
using Assets.Scripts.Core.Base;
using Assets.Scripts.Game.Moudles.EMail;

namespace Assets.Scripts.Game.Message.ModelLocator
{
	public class MailModelLocator : Model
	{
		public static MailModelLocator Instance
		{
			get
			{
				return SingletonProvider<MailModelLocator>.Instance;
			}
		}
		
		public List<MailInfoData> MailInfos;
		
		public void Reset()
		{
			SingletonProvider<MailModelLocator>.Clear();
		}

		/// <summary>
		/// Builds a new list in the original order. MailInfos must be assigned before calling,
		/// because there is no null check here, unlike the delete and update methods.
		/// </summary>
		public List<MailInfoData> GetInfosByType(MailType mailType)
		{
			int type = (int)mailType;
			List<MailInfoData> infos = new List<MailInfoData>();
			int mailCount = MailInfos.Count;
			for (int i = 0; i < mailCount; i++)
			{
				MailInfoData info = MailInfos[i];
				if (info.mailType == type)
				{
					infos.Add(info);
				}
			}
			return infos;
		}

		/// <summary>
		/// Each uuid removes the first mail that matches it. Uuids with no match are skipped.
		/// </summary>
		public void DelSomeMailInfos(List<string> delMailUuids)
		{
			if (MailInfos != null && delMailUuids != null)
			{
				int stringCount = delMailUuids.Count;
				for (int i = 0; i < stringCount; i++)
				{
					string delUuid = delMailUuids[i];
					MailInfoData info = MailInfos.Find(delegate(MailInfoData mail){return mail.uuid == delUuid;});
					if (info != null)
					{
						MailInfos.Remove(info);
					}
				}
			}
		}
		
		/// <summary>
		/// Orders by createTime, newest first, and works as a List.Sort comparison. For example,
		/// left 200 and right 100 returns -1, so left comes first.
		/// </summary>
		public int MailInfoCompare(MailInfoData left, MailInfoData right)
		{
			
			long leftValue = left.createTime;
			long rightValue = right.createTime;
			if (leftValue < rightValue)
			{
				return 1;
			}
			else if (leftValue > rightValue)
			{
				return -1;
			}
			return 0;
		}
		
		/// <summary>
		/// 更新邮件，以便显示已领
		/// </summary>
		/// <param name="mail">Mail.</param>
		public void UpdateMailInfo(MailInfoData mail)
		{
			if (MailInfos != null && mail != null)
			{
				var old = MailInfos.Find(delegate(MailInfoData item){return item.uuid == mail.uuid;});
				if (old != null)
				{
						// Inserting the new mail at the old one's index pushes the old one back
						// one place, and removing the old one then leaves the new mail in its
						// position. For example, [a, b, c] with b' becomes [a, b', b, c], then [a,
						// b', c].
						int replaceIndex = MailInfos.IndexOf(old);
						MailInfos.Insert(replaceIndex, mail);
						MailInfos.Remove(old);
				}
			}
		}
	}
}
