/*
 * Camera and fog settings for a scene; SetCamera copies only the camera part onto a Camera,
 * leaving the fog and ambient fields unread there.
 */
using UnityEngine;

namespace Assets.Scripts.Core.World.Scene
{
    public class SceneConfigData
    {
        public CameraClearFlags clearFlags = CameraClearFlags.Skybox;

        public int depth = -1;

        public float nearClipPlane;
        public float farClipPlane;
        public float fieldOfView;
        public float orthographicSize;
        public bool orthographic;
        public Color backgroundColor;
        public Vector3 eulerAngles;
        public Vector3 position;


        public float fogStartDistance;
        public float fogEndDistance;
        public Color ambientLight;
        public Color fogColor;
        public FogMode fogMode = FogMode.Exponential;
        public bool fog = true;
        public float fogDensity;

        /// <summary>
        /// Does nothing if either argument is null; orthographic decides whether orthographicSize
        /// or fieldOfView is applied, and the other keeps the camera's value.
        /// </summary>
        public static void SetCamera(Camera target, SceneConfigData data)
        {
            if (data == null || target == null)
            {
                return;
            }
            target.depth = (float)data.depth;
            target.clearFlags = data.clearFlags;


            target.nearClipPlane = data.nearClipPlane;
            target.farClipPlane = data.farClipPlane;
            target.orthographic = data.orthographic;
            if (data.orthographic)
            {
                target.orthographicSize = data.orthographicSize;
            }
            else
            {
                target.fieldOfView = data.fieldOfView;
            }


            // Pure black counts as unset and keeps the camera's background; any positive channel,
            // e.g. (0, 0, 0.1), applies the whole color, alpha included.
            if (data.backgroundColor.r > 0 ||
                data.backgroundColor.g > 0 ||
                data.backgroundColor.b > 0)
            {
                target.backgroundColor = data.backgroundColor;
            }
            // Zero angles or a zero position likewise keep the camera's current transform, so a
            // config cannot move the camera to exactly zero.
            if (data.eulerAngles != Vector3.zero)
            {
                target.transform.localEulerAngles = data.eulerAngles;
            }
            if (data.position != Vector3.zero)
            {
                target.transform.localPosition = data.position;
            }
        }
    }
}
