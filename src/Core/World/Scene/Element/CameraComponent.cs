using UnityEngine;

namespace Assets.Scripts.Core.World.Scene.Element
{
    /// <summary>
    /// A camera rig model that Main3dCamera.AddComponent puts between the cutscene's camera bone and
    /// the 3D camera; playing clips on camera.anim moves the camera on top of the cutscene pose.
    /// </summary>
    public abstract class CameraComponent
    {
        private readonly string modelName;

        protected CameraComponent(string modelName)
        {
            this.modelName = modelName;
        }

        /// <summary>Null until Init.</summary>
        public ModelEntiy camera { get; private set; }

        /// <summary>
        /// Loads the rig synchronously, so its clips can be played as soon as Init returns.
        /// </summary>
        public virtual void Init()
        {
            camera = new ModelEntiy(modelName);
            camera.Load(null, false);
        }

        public virtual void LateUpdate()
        {
            if (camera != null)
            {
                camera.Update();
            }
        }

        public virtual void Destroy()
        {
            if (camera != null)
            {
                camera.Destroy();
                camera = null;
            }
        }
    }

    /// <summary>Rig for the battle's camera sweeps ("map_rotator_01_N"); the player may turn it by dragging.</summary>
    public class CameraTouchRotator : CameraComponent
    {
        public enum ControlType
        {
            DISABLE,
            ANYWHERE,
        }

        /// <summary>Degrees of turn per pixel dragged.</summary>
        private const float DegreesPerPixel = 0.2f;

        private ControlType controlType = ControlType.DISABLE;
        private float lastMouseX = -1;

        public CameraTouchRotator() : base("Battle/camera_rotator")
        {
        }

        public void ChangeControlType(ControlType type)
        {
            controlType = type;
            lastMouseX = -1;
        }

        /// <summary>Takes back the turn the player dragged in.</summary>
        public void Reset()
        {
            if (camera != null && camera.obj != null)
            {
                camera.obj.transform.localRotation = Quaternion.identity;
            }
        }

        public override void LateUpdate()
        {
            base.LateUpdate();
            if (controlType != ControlType.ANYWHERE || camera == null || camera.obj == null || !Input.GetMouseButton(0))
            {
                lastMouseX = -1;
                return;
            }
            float x = Input.mousePosition.x;
            if (lastMouseX >= 0)
            {
                camera.obj.transform.Rotate(0, (x - lastMouseX) * DegreesPerPixel, 0);
            }
            lastMouseX = x;
        }
    }

    /// <summary>Rig for the hit shakes ("shake_2", "shake_3", "stop").</summary>
    public class CameraShaker : CameraComponent
    {
        public CameraShaker() : base("Battle/camera_shaker")
        {
        }
    }

    /// <summary>Rig for an idle float of the camera.</summary>
    public class CameraFloater : CameraComponent
    {
        public CameraFloater() : base("Battle/camera_floater")
        {
        }
    }
}
