using System;
using UnityEngine;

namespace Assets.Scripts.Game.Widget
{
    /// <summary>
    /// Dragging on this object turns Target about the y axis by Speed degrees per pixel of
    /// horizontal drag, kept between MinYEuler and MaxYEuler when MinYEuler is below MaxYEuler,
    /// then calls CallBack.
    /// </summary>
    public class ShowModelRotate : MonoBehaviour
    {
        public Transform Target;
        public float Speed = 1f;
        public float MinYEuler;
        public float MaxYEuler;
        public Action CallBack;

        void OnDrag(Vector2 delta)
        {
            if (Target == null)
            {
                return;
            }
            Vector3 euler = Target.eulerAngles;
            float y = euler.y - delta.x * Speed;
            if (MinYEuler < MaxYEuler)
            {
                y = Mathf.Clamp(y, MinYEuler, MaxYEuler);
            }
            Target.eulerAngles = new Vector3(euler.x, y, euler.z);
            if (CallBack != null)
            {
                CallBack();
            }
        }
    }
}
