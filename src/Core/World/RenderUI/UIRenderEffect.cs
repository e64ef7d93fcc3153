/*
 * Renders a particle effect into a pooled RenderTexture for UI display. OnBuild starts loading the
 * effect and returns true at once; the load callback moves it onto the render layer and root,
 * sizes the texture from UIEffectData, then calls Enable, which places the effect in front of the
 * unit's camera, before invoking OnLoad.
 */
using Assets.Scripts.Game.Moudles.Battle;
using UnityEngine;

namespace Assets.Scripts.Core.World.RenderUI
{
    /// <summary>
    /// Requested texture size and camera view; TexHeight is scaled to the screen height and the
    /// width follows from the TexWidth to TexHeight ratio.
    /// </summary>
    public class UIEffectData
    {
        public int TexWidth = 16;
        public int TexHeight = 16;
        public float CameraWidth = 1;
        public float CameraHeight = 1;

        public UIEffectData(int texWidth, int texHeight, float cameraWidth, float cameraHeight)
        {
            TexWidth = texWidth;
            TexHeight = texHeight;
            CameraWidth = cameraWidth;
            CameraHeight = cameraHeight;
        }
    }

    public class UIRenderEffect : UIRenderTextureUnit
    {
        public GameObject agentObj { get; private set; }
        public bool valid { get; private set; }
        public Effect effect { get; private set; }

        int texWidth;
        int texHeight;
        float cameraWidth;
        float cameraHeight;
        Vector3 basePos = Vector3.zero;

        protected override bool OnBuild(string param)
        {
            valid = false;
            effect = new Effect();
            effect.Init(param, delegate(GameObject obj)
            {
                agentObj = obj;
                // World position before reparenting; assigning parent keeps world position, and
                // OnEnable adds this to the unit's content position.
                basePos = agentObj.transform.position;

                RenderTextureManager.Instance.SetCullLayer(agentObj);
                RenderTextureManager.Instance.SetRoot(agentObj.transform);
            if (Data != null)
            {
                var type = (UIEffectData) Data;
                // Example: TexHeight 360 and TexWidth 200 on a 1080-pixel-high screen give 360 /
                // 720 * 1080 + 0.5 = 540.5, truncated to 540, and a width of 200 / 360 * 540 =
                // 300.
                texHeight = (int)(type.TexHeight / 720f * Screen.height+0.5f);
                texWidth = (int) ((float)type.TexWidth/type.TexHeight*texHeight);
                cameraWidth = type.CameraWidth;
                cameraHeight = type.CameraHeight;
            }
                valid = true;

                // Enable must come after the size computation, since it reads GetTexWidth and
                // GetTexHeight to pick a pooled target.
                Enable();
                if (OnLoad != null)
                {
                    OnLoad(this);
                }
            },true);

            return true;
        }

        protected override void OnDestroy()
        {
            // Nothing is destroyed if the effect never finished loading.
            if (effect == null || agentObj == null)
            {
                return;
            }

            GameObject.Destroy(agentObj);
            effect = null;
        }

        protected override void OnUpdate()
        {
            
        }

        protected override void OnLateUpdate()
        {

        }

        protected override void OnEnable(RenderTextureUnit rt)
        {
            if (agentObj == null)
            {
                return;
            }

            agentObj.transform.position = basePos + rt.pos;
        }

        protected override void OnDisable()
        {

        }

        protected override void OnShow()
        {
            if (agentObj != null)
            {
                agentObj.SetActive(true);
            }
        }

        protected override void OnHide()
        {
            if (agentObj != null)
            {
                agentObj.SetActive(false);
            }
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
