/*
 * Base for objects that index child transforms by name in transDict, which subclasses fill. The
 * indexer returns null for an unknown name; setting it reparents a known transform and then calls
 * OnChangeParent so a subclass can adjust the child, while unknown names are ignored.
 */
using UnityEngine;
using System.Collections.Generic;
using Assets.Scripts.Core;
using Assets.Scripts.Core.Base;
using Assets.Scripts.Game.Moudles.Battle.BattleAction;

namespace Assets.Scripts.Core.World.Scene.Element
{
    public class Node
    {
        protected Dictionary<string, Transform> transDict = new Dictionary<string, Transform>(128);

        public Node()
        {
        }

        public Transform this[string name]
        {
            get
            {
                Transform trans;
                transDict.TryGetValue(name, out trans);
                return trans;
            }
            set
            {
                Transform trans;
                if (transDict.TryGetValue(name, out trans))
                {
                    trans.parent = value;
                    OnChangeParent(trans, value);
                }
            }
        }
        protected virtual void OnChangeParent(Transform childTrans, Transform parentTrans)
        {
        }
    }
}
