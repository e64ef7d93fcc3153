/*
 * Contract for a view with an ID, a layer and attached data: Load takes a prefab name and returns
 * the GameObject through a callback, and Show places the view under a parent.
 */
using Assets.Scripts.Core.Manager;
using System;
using UnityEngine;
namespace Assets.Scripts.Core.World.View
{
	public interface IView
	{
		object Data { get; set; }

		bool IsLoaded { get; }

		int ID { get; set; }

		GameLayerType Layer { get; set; }

		void Load(string prefabName, Action<GameObject> callBack);

        void Show(Transform parent, object data = null, Action<IView> onOpen = null, Action<IView> onClose = null);

		void Hide();

		void Update();

		void Destroy();
	}
}
