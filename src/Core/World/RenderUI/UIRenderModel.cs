/*
 * Renders a loaded 3D model into a pooled RenderTexture for UI display. OnBuild creates the model
 * and returns true at once. Its load callback parents the model under the render root, picks the
 * texture size from Data or the memory mode and sets a 5 by 5 view. It then plays "stand", moves
 * the model to the render layer and calls Enable, which hangs the model under the unit's camera in
 * a fixed pose, before OnLoad runs. The other members rotate, tint, clip, show or hide the loaded
 * model.
 */
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Core.World.Scene.Element;
using UnityEngine;

namespace Assets.Scripts.Core.World.RenderUI
{
    public class UIRenderModel : UIRenderTextureUnit
    {
        public GameObject agentObj { get; private set; }
        public bool valid { get; private set; }
        public ModelEntiy model { get; private set; }

        private float cameraWidth;
        private float cameraHeight;
        /// <summary>
        /// Defaults to 500 square and is replaced in the load callback.
        /// </summary>
        private int texWidth = 500;
        private int texHeight = 500;

        protected override bool OnBuild(string param)
        {
            valid = false;
            model = new ModelEntiy(param);
            model.Load(delegate(GameObject obj)
            {
                agentObj = model.obj;

                RenderTextureManager.Instance.SetRoot(agentObj.transform);


                // Data must be null or a boxed TextureLevelEnum, or the cast throws; LOW, MEDIUM
                // and HIGH give 256, 300 and 400, and any other level falls back to the memory
                // mode.
                if (Data != null)
                {
                    if ((TextureLevelEnum)Data == TextureLevelEnum.LOW)
                        texWidth = texHeight = 256;
                    else if ((TextureLevelEnum) Data == TextureLevelEnum.MEDIUM)
                        texWidth = texHeight = 300;
                    else if ((TextureLevelEnum) Data == TextureLevelEnum.HIGH)
                        texWidth = texHeight = 400;
                    else
                    {
                        // 500 when the memory mode is HIGH or above, else 400.
                        int resolution = AppManager.Instance.MemMode >= Assets.Scripts.Game.Constant.AppConstant.SettingLevelEnum.HIGH ? 500 : 400;
                        texWidth = texHeight = resolution;
                    }                    
                }
                else
                {
                    int resolution = AppManager.Instance.MemMode >= Assets.Scripts.Game.Constant.AppConstant.SettingLevelEnum.HIGH ? 500 : 400;
                    texWidth = texHeight = resolution;
                }


                cameraWidth = cameraHeight = 5f;
                PlayAnim("stand");

                RenderTextureManager.Instance.SetCullLayer(model.obj);
                valid = true;
                // Enable reads the sizes set above, so it must follow them; OnLoad then sees a
                // unit whose texture is assigned.
                Enable();
                if (OnLoad != null)
                {
                    OnLoad(this);
                }
            }, false);
            return true;
        }

        public void PlayAnim(string animName)
        {
            if (model == null)
            {
                return;
            }
            model.anim.Play(animName, 1f);
        }

        protected override void OnDestroy()
        {
            if (model == null)
            {
                return;
            }

            model.Destroy();
            model = null;
        }

        protected override void OnUpdate()
        {
            if (model == null || model.obj == null)
            {
                return;
            }
            if (!valid)
            {
                return;
            }
        }

        protected override void OnLateUpdate()
        {

        }

        /// <summary>
        /// Reached through UIRenderTextureManager.ReLife when the render root is shown again, and
        /// restarts the model's animation.
        /// </summary>
        public override void ReLife()
        {
            if (model == null)
            {
                return;
            }
            model.anim.ReLife();
        }

        /// <summary>
        /// Post-multiplies the rotation, so rot degrees turn the model about its own up axis on top
        /// of the pose OnEnable set, and repeated calls add up; e.g. two calls with 30 leave it 60
        /// degrees past that pose.
        /// </summary>
        public void Rot(float rot,float scale = 1f)
        {
            if (agentObj == null)
            {
                return;
            }
            agentObj.transform.rotation *= Quaternion.AngleAxis(rot, Vector3.up);
            model.SetScale(scale);
        }

        public void SetTintColor(Color color)
        {
            if (model == null)
            {
                return;
            }
            model.SetTintColor(color);
        }

        /// <summary>
        /// 设置裁剪区域
        /// </summary>
        public void SetCilp(Vector3 topLeft,Vector3 bottomRight)
        {
            if (agentObj == null)
            {
                return;
            }

            // Renderer.materials returns per-renderer copies, so only this model gets the clipping
            // shader; both corners are world positions with w set to 1.
            Renderer[] renderers = agentObj.GetComponentsInChildren<Renderer>();
            foreach (var temp in renderers)
            {
                Material[] materials = temp.materials;
                foreach (var material in materials)
                {
                    material.shader = Shader.Find("Custom/ClippingMask");
                    material.SetVector("_TopLeftWorldPosOfClip", new Vector4(topLeft.x, topLeft.y, topLeft.z, 1));
                    material.SetVector("_BottomWorldPosOfClip", new Vector4(bottomRight.x, bottomRight.y, bottomRight.z, 1));
                }
            }
        }

        /// <summary>
        /// Toggles the model object alone, without returning the render target as Disable does.
        /// </summary>
        public void SetActive(bool value)
        {
            if (model == null)
            {
                return;
            }
            if (model.obj == null)
            {
                return;
            }

            model.obj.SetActive(value);
        }

        protected override void OnEnable(RenderTextureUnit rt)
        {
            if (model == null)
            {
                return;
            }
          
            // Parented to the camera so it follows it; with height 5 the view spans 2.5 either
            // side of rt.pos.y, and the offset -2.5 + 0.5 puts the model's origin 0.5 above the
            // bottom edge.
            agentObj.transform.parent = rt.camera.transform;
            agentObj.transform.position = rt.pos + new Vector3(0, GetCameraHeight() * -0.5f + 0.5f, 0);
            agentObj.transform.rotation = Quaternion.AngleAxis(176f, Vector3.up) * Quaternion.AngleAxis(-2f, Vector3.left);
        }

        protected override void OnDisable()
        {

        }

        protected override void OnShow()
        {
            if (model == null)
            {
                return;
            }

            if (model.obj == null)
            {
                return;
            }

            model.obj.SetActive(true);
        }

        protected override void OnHide()
        {
            if (model == null)
            {
                return;
            }

            if (model.obj == null)
            {
                return;
            }

            model.obj.SetActive(false);
        }

        protected override int GetTexWidth()
        {
            return texWidth;
        }

        protected override int GetTexHeight()
        {
            return texHeight;
        }

        protected override float GetCameraWidth()
        {
            return cameraWidth;
        }

        protected override float GetCameraHeight()
        {
            return cameraHeight;
        }
    }
}
