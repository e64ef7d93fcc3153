/*
 * Drag-and-drop item that forwards the base class's move, release and start callbacks as
 * parameterless events. Each override runs the base behaviour first, then raises its event,
 * skipping it when there are no subscribers.
 */
using UnityEngine;

namespace Assets.Scripts.Game.Moudles.Formation
{
    public class DragDropItem : UIDragDropItem
    {
        public event DragMove DragMoveEvent;
        public event DragRelease DragReleaseEvent;
        public event DragStart DragStartEvent;

        protected override void OnDragDropMove(Vector2 delta)
        {
            base.OnDragDropMove(delta);
            if (this.DragMoveEvent != null)
            {
                this.DragMoveEvent();
            }
        }

        protected override void OnDragDropRelease(GameObject surface)
        {
            base.OnDragDropRelease(surface);
            if (this.DragReleaseEvent != null)
            {
                this.DragReleaseEvent();
            }
        }

        protected override void OnDragDropStart()
        {
            base.OnDragDropStart();
            if (this.DragStartEvent != null)
            {
                this.DragStartEvent();
            }
        }

        /// <summary>
        /// These delegates take no parameters, so subscribers learn only when each phase happens,
        /// not the delta or the drop surface.
        /// </summary>
        public delegate void DragMove();

        public delegate void DragRelease();

        public delegate void DragStart();
    }
}
