/*
 * A MonoBehaviour that declares no members of its own.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Assets.Scripts.Core.World.UI
{
    public class DelegateCoroutine : MonoBehaviour
    {
    }
}
