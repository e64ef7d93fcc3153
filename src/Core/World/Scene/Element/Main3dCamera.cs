using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Core.World.Scene.Element
{
    /// <summary>
    /// The battle's hold on the main 3D camera: setting this["Camera001"] to a bone hangs the camera
    /// under it, AddComponent hangs a rig in between, and the camera/fog values are set through the
    /// properties. Destroy hands the camera back to its old parent with the values it had at Init.
    /// </summary>
    public class Main3dCamera : Node
    {
        private UnityEngine.Camera camera;
        private Transform oldParent;
        private Vector3 oldPosition;
        private Quaternion oldRotation;
        private Color defaultClearColor;
        private readonly List<CameraComponent> components = new List<CameraComponent>();

        public float defaultZNear { get; private set; }
        public float defaultZFar { get; private set; }
        public float defaultFov { get; private set; }
        public Color defaultFogColor { get; private set; }
        public float defaultFogNear { get; private set; }
        public float defaultFogFar { get; private set; }

        public void Init()
        {
            camera = LayerManager.Instance.Main3dCamera;
            if (camera == null)
            {
                return;
            }
            oldParent = camera.transform.parent;
            oldPosition = camera.transform.localPosition;
            oldRotation = camera.transform.localRotation;
            defaultClearColor = camera.backgroundColor;
            defaultZNear = camera.nearClipPlane;
            defaultZFar = camera.farClipPlane;
            defaultFov = camera.fieldOfView;
            defaultFogColor = RenderSettings.fogColor;
            defaultFogNear = RenderSettings.fogStartDistance;
            defaultFogFar = RenderSettings.fogEndDistance;
            transDict["Camera001"] = camera.transform;
        }

        public Color clearColor
        {
            set { if (camera != null) camera.backgroundColor = value; }
        }

        public float zNear
        {
            set { if (camera != null) camera.nearClipPlane = value; }
        }

        public float zFar
        {
            set { if (camera != null) camera.farClipPlane = value; }
        }

        public float fov
        {
            set { if (camera != null) camera.fieldOfView = value; }
        }

        public Color fogColor
        {
            set { RenderSettings.fogColor = value; }
        }

        public float fogNear
        {
            set { RenderSettings.fogStartDistance = value; }
        }

        public float fogFar
        {
            set { RenderSettings.fogEndDistance = value; }
        }

        /// <summary>
        /// Hangs the component's rig where the camera hangs now and the camera under the rig, so
        /// rigs added later sit nearer the camera. A rig that did not load is only updated.
        /// </summary>
        public void AddComponent(CameraComponent component)
        {
            components.Add(component);
            if (camera == null || component.camera == null || component.camera.obj == null)
            {
                return;
            }
            Transform rig = component.camera.obj.transform;
            rig.parent = camera.transform.parent;
            OnChangeParent(rig, rig.parent);
            camera.transform.parent = rig;
            OnChangeParent(camera.transform, rig);
        }

        public void LateUpdate()
        {
            for (int i = 0; i < components.Count; i++)
            {
                components[i].LateUpdate();
            }
        }

        public void Destroy()
        {
            components.Clear();
            transDict.Clear();
            if (camera == null)
            {
                return;
            }
            camera.transform.parent = oldParent;
            camera.transform.localPosition = oldPosition;
            camera.transform.localRotation = oldRotation;
            camera.backgroundColor = defaultClearColor;
            camera.nearClipPlane = defaultZNear;
            camera.farClipPlane = defaultZFar;
            camera.fieldOfView = defaultFov;
            RenderSettings.fogColor = defaultFogColor;
            RenderSettings.fogStartDistance = defaultFogNear;
            RenderSettings.fogEndDistance = defaultFogFar;
            camera = null;
        }

        /// <summary>A camera or rig hung on a bone sits on the bone's origin, turned with it.</summary>
        protected override void OnChangeParent(Transform childTrans, Transform parentTrans)
        {
            childTrans.localPosition = Vector3.zero;
            childTrans.localRotation = Quaternion.identity;
        }
    }
}
