using Assets.Scripts.Core.Base;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Core.World;
using Assets.Scripts.Game.Constant;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Message.ModelLocator;
using Assets.Scripts.Game.Template.Level;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Widget;
using System.Linq;

namespace Assets.Scripts.Game.Manager
{
    /// <summary>
    /// Answers whether a function is open: the server's open-function list (filled by the
    /// character handler into PlayerModelLocator.CharFuncOpenList) or, failing that, the player
    /// level against the function's OpenLevel; functions named in the remote closeFuncIds list are
    /// closed by the service.
    /// </summary>
    public class FuncOpenManager
    {
        public static string DEFAULT_TIP
        {
            get { return Lang.GetValue(MoudleName.common, "funcNotOpen"); }
        }

        public static string DEFAULT_TIP2
        {
            get { return Lang.GetValue(MoudleName.common, "funcNotOpen2"); }
        }

        public static string DEFAULT_TIP3
        {
            get { return Lang.GetValue(MoudleName.common, "funcNotOpen3"); }
        }

        public static FuncOpenManager Instance
        {
            get { return SingletonProvider<FuncOpenManager>.Instance; }
        }

        public void Reset()
        {
            SingletonProvider<FuncOpenManager>.Clear();
        }

        private int PlayerLevel
        {
            get { return PlayerModelLocator.Singleton.GetProperty(RoleProperties.CHARACTER_LEVEL); }
        }

        /// <summary>
        /// Open when the server lists the function with state 1; a function the server never
        /// named is open once the player reaches its OpenLevel. showTip bubbles the reason.
        /// </summary>
        public bool IsFuncOpen(int funcId, bool showTip = false, long roleUuid = 0L)
        {
            bool open;
            var list = PlayerModelLocator.Singleton.CharFuncOpenList;
            ConditionCharFuncInfoData data = list == null ? null : list.Find(f => f.funcId == funcId);
            if (data != null)
            {
                open = data.state == 1;
            }
            else
            {
                LevelFunctionTemplate template = LevelUpManager.Instance.GetLevelFunctionTemplate(funcId);
                open = template == null || PlayerLevel >= template.OpenLevel;
            }
            if (!open && showTip)
            {
                ShowNotOpenTip(funcId);
            }
            return open;
        }

        public bool IsFuncOpen(FuncType funcType, bool showTip = false, long roleUuid = 0L)
        {
            return IsFuncOpen((int)funcType, showTip, roleUuid);
        }

        /// <summary>
        /// Same as IsFuncOpen, but bubbles the reason when closed (by level or by the service).
        /// </summary>
        public bool CheckFun(int funcId)
        {
            if (IsCloseFuncByService(funcId))
            {
                LevelFunctionTemplate template = LevelUpManager.Instance.GetLevelFunctionTemplate(funcId);
                BubbleManager.Instance.ShowBubble(template != null && template.GmCloseClientTips != string.Empty ? template.GmCloseClientTips : DEFAULT_TIP);
                return false;
            }
            return IsFuncOpen(funcId, true);
        }

        public bool CheckFun(FuncType funcType)
        {
            return CheckFun((int)funcType);
        }

        /// <summary>
        /// Whether the function is only in view (not open yet, or closed by the service): its callers hide the
        /// function's entry then.
        /// </summary>
        public bool CheckFunViewState(int funcId)
        {
            return !IsFuncOpen(funcId) || IsCloseFuncByService(funcId);
        }

        /// <summary>
        /// True when the remote app config lists the function in its comma-separated closeFuncIds.
        /// </summary>
        public bool IsCloseFuncByService(int funcId)
        {
            string closeString = AppManager.Instance.RemoteVersion == null ? null : AppManager.Instance.RemoteVersion.AppVersion.closeFuncIds;
            return !string.IsNullOrEmpty(closeString) && closeString.Split(',').Contains(funcId.ToString());
        }

        public bool IsCloseFuncByService(FuncType funcType)
        {
            return IsCloseFuncByService((int)funcType);
        }

        /// <summary>
        /// Not closed by the service (GM).
        /// </summary>
        public bool IsFuncGmOpen(int funcId)
        {
            return !IsCloseFuncByService(funcId);
        }

        /// <summary>
        /// Name of the building/button object that enters the function in the home view.
        /// </summary>
        public string GetFuncObjName(FuncType funcType)
        {
            return funcType.ToString();
        }

        /// <summary>
        /// Player level needed to use a team position (1-based).
        /// </summary>
        public int GetTeamNeedLevel(int teamPosition)
        {
            var template = HeroManager.Singleton.GetTeamPosTemplate(teamPosition);
            return template == null ? 0 : template.OpenLevel;
        }

        public bool GetTeamNeedLevelOpen(int teamPosition)
        {
            return PlayerLevel >= GetTeamNeedLevel(teamPosition);
        }

        /// <summary>
        /// The first team position (1 to 6) not yet open, or 7 when all are open.
        /// </summary>
        public int FindMinNotOpenPos()
        {
            for (int pos = 1; pos <= 6; pos++)
            {
                if (!GetTeamNeedLevelOpen(pos))
                {
                    return pos;
                }
            }
            return 7;
        }

        public void ShowTeamNeedLevelTip(int teamPosition)
        {
            BubbleManager.Instance.ShowBubble(Lang.GetValue(MoudleName.common, "teamPosNeedLevel", GetTeamNeedLevel(teamPosition)));
        }

        private void ShowNotOpenTip(int funcId)
        {
            LevelFunctionTemplate template = LevelUpManager.Instance.GetLevelFunctionTemplate(funcId);
            BubbleManager.Instance.ShowBubble(template == null ? DEFAULT_TIP : Lang.GetValue(MoudleName.common, "funcOpenLevel", template.OpenLevel));
        }
    }
}
