/*
 * Returns camera, fog and lighting settings for a battle map by name. Two map names have preset
 * values.
 */
using UnityEngine;
using Assets.Scripts.Core.World.Scene;
using Assets.Scripts.Core.World;

namespace Assets.Scripts.Game.Moudles.Battle
{
	public class BattleSceneConfig
	{
		public static SceneConfigData GetConfigByName(string mapName)
		{
			SceneConfigData sceneConfigData = new SceneConfigData();
			// A null or empty name falls back to the first preset map.
			if (string.IsNullOrEmpty(mapName))
			{
				mapName = "map_luanzanggang_01";
			}
			// A name matching neither preset gets a SceneConfigData with no fields set here.
			if ("map_luanzanggang_01" == mapName)
			{
				sceneConfigData.nearClipPlane = 1f;
				sceneConfigData.farClipPlane = 150f;
				sceneConfigData.fieldOfView = 25f;
				sceneConfigData.backgroundColor = new Color(0.19215687f, 0.3019608f, 0.4745098f, 0.019607844f);
				sceneConfigData.eulerAngles = new Vector3(0f, 0f, 0f);
				sceneConfigData.position = new Vector3(0f, 0f, 0f);
				sceneConfigData.fogStartDistance = 11f;
				sceneConfigData.fogEndDistance = 88f;
				sceneConfigData.fogDensity = 0.005f;
				// Exponential fog in Unity uses fogDensity, so the start and end distances set
				// above do not shape it.
				sceneConfigData.fogMode = FogMode.Exponential;
				sceneConfigData.fogColor = new Color(0.78431374f, 0.25490198f, 0.8156863f);
				sceneConfigData.ambientLight = new Color32(255, 255, 255, 255);
			}
			else if ("map_leitai_01" == mapName)
			{
				sceneConfigData.nearClipPlane = 1f;
				sceneConfigData.farClipPlane = 150f;
				sceneConfigData.fieldOfView = 25f;
				sceneConfigData.backgroundColor = new Color(0.19215687f, 0.3019608f, 0.4745098f, 0.019607844f);
				sceneConfigData.eulerAngles = new Vector3(0f, 0f, 0f);
				sceneConfigData.position = new Vector3(0f, 0f, 0f);
				sceneConfigData.fogStartDistance = 40f;
				sceneConfigData.fogEndDistance = 90f;
				sceneConfigData.fogDensity = 0.01f;
				// Linear fog uses the start and end distances, here 40 to 90.
				sceneConfigData.fogMode = FogMode.Linear;
				sceneConfigData.fogColor = new Color(0f, 0.41960785f, 1f);
				sceneConfigData.ambientLight = new Color(0.88235295f, 0.88235295f, 0.88235295f);
			}
			return sceneConfigData;
		}
	}
}
