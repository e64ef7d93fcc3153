/*
 * Owns every live UI render unit in a linked list. AddUnit builds and registers a unit, RemoveUnit
 * disables, destroys and unregisters it, and Update, LateUpdate and ReLife pass through to each
 * unit in turn. Destroy disables and destroys all of them.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Core.Base;
using UnityEngine;

namespace Assets.Scripts.Core.World.RenderUI
{
    public class UIRenderTextureManager : BaseManager
    {
        public static UIRenderTextureManager Instance { get { return SingletonProvider<UIRenderTextureManager>.Instance; } }
        LinkedList<UIRenderTextureUnit> unitList = new LinkedList<UIRenderTextureUnit>();

        public override void Init()
        {

        }

        public override void Destroy()
        {
            foreach (var data in unitList)
            {
                data.Disable();
                data.Destroy();
            }
            unitList.Clear();
        }

        public void ReLife()
        {
            foreach (var data in unitList)
            {
                data.ReLife();
            }
        }

        public override void Update()
        {
            LinkedListNode<UIRenderTextureUnit> node = unitList.First;
            while (node != null)
            {
                UIRenderTextureUnit unit = node.Value;
                // The next node is taken before the unit runs, so a unit removed from the list
                // during its own Update does not end the walk.
                node = node.Next;
                unit.Update();
            }
        }

        public void LateUpdate()
        {
            LinkedListNode<UIRenderTextureUnit> node = unitList.First;
            while (node != null)
            {
                UIRenderTextureUnit unit = node.Value;
                node = node.Next;
                unit.LateUpdate();
            }
        }

        public T AddUnit<T>(string param, Action<UIRenderTextureUnit> callback, object data = null) where T : UIRenderTextureUnit, new()
        {
            T unit = new T();
            // Data is set before Build so OnData and OnBuild can read it.
            unit.Data = data;
            if (!unit.Build(param, callback))
            {
                // A unit whose Build fails is not tracked and null is returned.
                return null;
            }

            unitList.AddLast(unit);
            return unit;
        }

        public void RemoveUnit(UIRenderTextureUnit unit)
        {
            if (unit == null)
            {
                return;
            }

            unit.Disable();
            unit.Destroy();
            // Removes the first node holding this unit; a unit not in the list is still disabled
            // and destroyed.
            unitList.Remove(unit);
        }
    }
}
