/*
 * Gives lookups into the VIP package template, which is fetched from TemplateManager on every
 * access, behind a singleton held by SingletonProvider that Reset clears. Each id lookup uses
 * TryGetValue, so an unknown id returns null instead of throwing.
 */
using Assets.Scripts.Core.Base;
using Assets.Scripts.Game.Message.ModelLocator;
using Assets.Scripts.Game.Template.vipPackage;
using Assets.Scripts.Game.UI;
using UnityEngine;

namespace Assets.Scripts.Game.Manager
{
    public class VipPackageManager
    {
       public static VipPackageManager Instance
        {
            get
            {
                return SingletonProvider<VipPackageManager>.Instance;
            }
        }

        public void Reset()
        {
            SingletonProvider<VipPackageManager>.Clear();
        }
        
        public VipPackage VipPackage
        {
            get
            {
                return Template.TemplateManager.GetTemplate<VipPackage>();
            }
        }

        //每日Vip奖励配置
         public VipDailyRewardTemplate GetVipDailyRewardTemplate(int id)
        {
            VipDailyRewardTemplate template;
            VipPackage.DailyTmpls.TryGetValue(id, out template);
            return template;
        }

        //每周vip礼包
        public VipWeekPackageTemplate GetVipWeekPackageTempalte(int id)
        {
            VipWeekPackageTemplate template;
            VipPackage.WeekTmpls.TryGetValue(id, out template);
            return template;
        }

        //   加载vip礼包参数配置
        public VipPackageConfigTemplate GetVipPackageConfigTemplate(int id)
        {
            VipPackageConfigTemplate template;
            VipPackage.CfgTmpls.TryGetValue(id, out template);
            return template;
        }

        public int GetMaxVipLevel()
        {
            // One less than the number of daily reward entries: 16 entries give 15, and an empty
            // table gives -1.
            return VipPackage.DailyTmpls.Count - 1;
        }
    }
}
