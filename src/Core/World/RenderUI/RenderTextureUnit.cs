/*
 * Holds one pooled render target: a RenderTexture and an orthographic camera that draws the
 * Default layer into it, placed at the grid point the manager computes from its index. Enable and
 * Disable switch the camera on and off and set the used flag the manager's pool reads, while
 * Destroy frees camera and texture for good.
 */
using UnityEngine;

namespace Assets.Scripts.Core.World.RenderUI
{
    public class RenderTextureUnit
    {
        public bool used { get; private set; }
        public int texWidth { get; private set; }
        public int texHeight { get; private set; }
        public Vector3 pos { get; private set; }
        public RenderTexture texture { get; private set; }
        public Camera camera { get; private set; }

        GameObject cameraObj;

        public RenderTextureUnit(int idx, int _texWidth, int _texHeight)
        {
            used = false;
            texWidth = _texWidth;
            texHeight = _texHeight;

            texture = new RenderTexture(texWidth, texHeight, 16, RenderTextureFormat.ARGB32);
            texture.Create();

            Vector3 baseCameraPos = RenderTextureManager.Instance.GetUnitPos(idx);
            // Content goes 50 units in front of the camera, midway in its 0.1 to 100 clip range;
            // callers read this as pos.
            pos = baseCameraPos + new Vector3(0, 0, 50);

            cameraObj = new GameObject("render_texture_camera");
            cameraObj.transform.parent = RenderTextureManager.Instance.root;
            cameraObj.transform.position = baseCameraPos;
            camera = cameraObj.AddComponent<Camera>();
            camera.clearFlags = CameraClearFlags.Color;
            // Clearing to transparent black leaves alpha 0 wherever nothing is drawn.
            camera.backgroundColor = new Color(0f, 0f, 0f, 0f);
            camera.cullingMask = 1<<LayerMask.NameToLayer("Default");
            camera.orthographic = true;
            camera.nearClipPlane = 0.1f;
            camera.farClipPlane = 100;
            camera.targetTexture = texture;
        }

        public void Destroy()
        {
            if (camera != null)
            {
                GameObject.Destroy(camera);
                camera = null;
            }

            if (cameraObj != null)
            {
                GameObject.Destroy(cameraObj);
                cameraObj = null;
            }

            if (texture != null)
            {
                texture.Release();
                GameObject.Destroy(texture);
                texture = null;
            }
        }

        public void Enable(float cameraWidth, float cameraHeight)
        {
            // After Destroy the camera is gone, so Enable does nothing and the unit stays marked
            // unused.
            if (cameraObj == null || camera == null)
            {
                return;
            }

            cameraObj.SetActive(true);
            // Orthographic size is half the visible height; e.g. width 5 and height 5 give size
            // 2.5 and aspect 1, a 5 by 5 view.
            camera.orthographicSize = cameraHeight / 2;
            camera.aspect = cameraWidth / cameraHeight;
            used = true;
        }

        public void Disable()
        {
            if (cameraObj == null || camera == null)
            {
                return;
            }

            cameraObj.SetActive(false);
            used = false;
        }
    }
}
