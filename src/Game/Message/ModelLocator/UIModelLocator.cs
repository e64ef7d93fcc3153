/*
 * Registers UI targets by name and works out a target's position in the UI. UIModelLocator keeps a
 * static map from name to UIPointObject. Because the map is static, Reset discarding the instance
 * leaves the registrations in place. UIPointObject wraps a GameObject with end and show callbacks,
 * a delay and some flags. Its Position uses the stored GameObject or, when that is null and the
 * guide's current step is a PointStep, looks the object up in the map by the step's uiName.
 */
using Assets.Scripts.Game.Widget;
using UnityEngine;

namespace Assets.Scripts.Game.Message.ModelLocator
{
    public class UIModelLocator : Net.Model
    {
        private static UIModelLocator instance = null;
        /// <summary>
        /// Static, so it is shared across instances and survives Reset.
        /// </summary>
        private static System.Collections.Generic.Dictionary<string, UIPointObject> uiMap = new System.Collections.Generic.Dictionary<string, UIPointObject>();

        public UIModelLocator()
        {

        }
        public static UIModelLocator Singleton
        {
            get
            {
                if (instance == null)
                {
                    instance = new UIModelLocator();
                }

                return instance;
            }
        }
        public void Reset()
        {
            instance = null;
        }

        /// <summary>
        /// 存储一个页面
        /// </summary>
        public void AddUI(string name, UIPointObject instance)
        {
            // A name that is already registered is overwritten, so the latest registration wins.
            if (!uiMap.ContainsKey(name))
            {
                uiMap.Add(name, instance);
            }
            else
            {
                uiMap[name] = instance;
            }
        }

        /// <summary>
        /// 删除一个页面
        /// </summary>
        public void RemoveUI(string name)
        {
            if (uiMap.ContainsKey(name))
            {
                uiMap.Remove(name);
            }
        }

        /// <summary>
        /// 查找一个页面
        /// </summary>
        public UIPointObject GetUI(string name)
        {
            // Returns an entry only while its GameObject still exists and is active in the
            // hierarchy; Unity compares destroyed objects as equal to null. Inactive or destroyed
            // targets give null but stay in the map.
            if (uiMap.ContainsKey(name) && uiMap[name].gameObject != null && uiMap[name].gameObject.activeInHierarchy == true)
            {
                return uiMap[name];
            }
            return null;
        }
    }

    public class UIPointObject
    {
        public GameObject gameObject;
        public System.Action<object, System.EventArgs> End;
        public float delay;
        public bool isModel;
        public System.Action<object> Show;
        public bool isDrag;
        public bool isUpdate;
        public Vector3 offset = Vector3.zero;

        public Vector3 contentOffset = Vector3.zero;
        /// <summary>
        /// The constructors differ only in where the GameObject comes from. None of them sets
        /// offset or contentOffset, which start at zero.
        /// </summary>
        public UIPointObject(GameObject targetObj, System.Action<object, System.EventArgs> onEnd, float delay = 0, bool isModel = false, System.Action<object> onShow = null, bool isDrag = false, bool isUpdate = false)
        {
            this.gameObject = targetObj;
            this.End = onEnd;
            this.delay = delay;
            this.isModel = isModel;
            this.Show = onShow;
            this.isDrag = isDrag;
            this.isUpdate = isUpdate;
        }
        public UIPointObject(UISprite sprite, System.Action<object, System.EventArgs> onEnd, float delay = 0, bool isModel = false, System.Action<object> onShow = null, bool isDrag = false, bool isUpdate = false)
        {
            this.gameObject = sprite.gameObject;
            this.End = onEnd;
            this.delay = delay;
            this.isModel = isModel;
            this.Show = onShow;
            this.isDrag = isDrag;
            this.isUpdate = isUpdate;
        }
        public UIPointObject(ToggleButton tBtn, System.Action<object, System.EventArgs> onEnd, float delay = 0, bool isModel = false, System.Action<object> onShow = null, bool isDrag = false, bool isUpdate = false)
        {
            this.gameObject = tBtn.gameObject;
            this.End = onEnd;
            this.delay = delay;
            this.isModel = isModel;
            this.Show = onShow;
            this.isDrag = isDrag;
            this.isUpdate = isUpdate;
        }
        public UIPointObject(SimpleButton sBtn, System.Action<object, System.EventArgs> onEnd, float delay = 0, bool isModel = false, System.Action<object> onShow = null, bool isDrag = false, bool isUpdate = false)
        {
            // Uses the first ToggleButton found under the SimpleButton, so sBtn must contain one.
            ToggleButton tBtn = sBtn.GetComponentInChildren<ToggleButton>();
            this.gameObject = tBtn.gameObject;
            this.End = onEnd;
            this.delay = delay;
            this.isModel = isModel;
            this.Show = onShow;
            this.isDrag = isDrag;
            this.isUpdate = isUpdate;
        }
        public Vector3 Position
        {
            get
            {
                //查找引导的界面类型
                if (gameObject == null && Manager.GuideManager.Singleton.currentStep is Moudles.Guide.PointStep)
                {
                    Moudles.Guide.PointStep point = Manager.GuideManager.Singleton.currentStep as Moudles.Guide.PointStep;
                    UIPointObject ui = UIModelLocator.Singleton.GetUI(point.uiName);
                    this.gameObject = ui != null ? ui.gameObject : null;
                }
                if (this.gameObject != null)
                {
                    Vector3 position = gameObject.transform.position;
                    if (isModel == true)
                    {
                        // Model targets live in the 3D scene. Their position goes to screen space
                        // through the main 3D camera, then back to world space through the UI
                        // camera. z is set to 0 so the point lies on the UI plane.
                        position = Core.World.LayerManager.Instance.Main3dCamera.WorldToScreenPoint(position);
                        position = UICamera.currentCamera.ScreenToWorldPoint(position);
                        position.z = 0;
                    }
                    return position;
                }
                return Vector3.zero;
            }
        }
    }
}
