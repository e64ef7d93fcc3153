using Assets.Scripts.Core.World;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Moudles.Equipment;
using Assets.Scripts.Game.Template.itemconf;
using Assets.Scripts.Game.Template.item;

namespace Assets.Scripts.Game.Manager
{
    /// <summary>
    /// Holds the item currently shown in the equipment detail window (2902) and the window that was
    /// open before it.
    /// </summary>
    public class EquipDetailManager
    {
		/// <summary>
		/// 属性
		/// </summary>
		public const int attribute = 0;

		/// <summary>
		/// 升级
		/// </summary>
		public const int level_up = 1;
		/// <summary>
		/// 洗练
		/// </summary>
		public const int refine_up = 2;
		/// <summary>
		/// 升星
		/// </summary>
		public const int star_up = 3;
		/// <summary>
		/// 单例对象
		/// </summary>
        private static EquipDetailManager instance = null;
		/// <summary>
		/// 单例属性
		/// </summary>
		/// <value>The instance.</value>
        public static EquipDetailManager Singleton {
            get {
                if (instance == null) {	
                    instance = new EquipDetailManager ();
                }
                return instance;
            }
        }

		/// <summary>
		/// 重置数据应于游戏重启或切换人物
		/// </summary>
        public void Reset()
        {
            instance = null;
        }

        /// <summary>
        /// 当前物品信息
        /// </summary>
        public CommonItemData currentItemData;
        public EquipItemTemplate currentItemTemplate;
        
		/// <summary>
		/// 是否是编队界面调用
		/// </summary>
		public bool isFormation = false;

		/// <summary>
		/// 是否是碎片
		/// </summary>
		public bool isFrag = false;

		/// <summary>
		/// Window that was current when the detail view opened; CloseDetail uses it to refresh the
		/// strengthen window.
		/// </summary>
		int previousView;
        /// <summary>
		/// 打开详细界面
		/// </summary>
        /// <param name="itemData"></param>
        /// <param name="itemTemplate"></param>
        public void OpenEquipDetail(CommonItemData itemData,EquipItemTemplate itemTemplate
            ,int index = 0,bool isFormation=false,bool isFrag = false)
		{
			currentItemData = itemData;
			currentItemTemplate = itemTemplate;

			// Captured before ToggleView, because after the toggle the current window is the
			// detail view itself.
			previousView = Assets.Scripts.Core.World.WindowManager.CurrentWindow;

			this.isFormation = isFormation;
			this.isFrag = isFrag;


			Assets.Scripts.Core.World.WindowManager.ToggleView(Constant.WindowType.WINDOW_EQUIPMENT_DETAIL, index);
        }

        /// <summary>
        /// 关闭装备详情
        /// </summary>
        public void CloseDetail()
        {
			WindowManager.HideWindow(Constant.WindowType.WINDOW_EQUIPMENT_DETAIL, false, false);
			// When the detail view was opened from the strengthen master window, that window is told to refresh
			// after the detail window is hidden; the cast result is not null-checked.
			if(previousView == Constant.WindowType.WINDOW_STRENGTHEN_MASTER)
			{
				var window = Assets.Scripts.Core.World.WindowManager.GetWindow(Constant.WindowType.WINDOW_STRENGTHEN_MASTER) as WindowStrengthenMaster;
				window.OnChange();
			}
        }
    }
}
