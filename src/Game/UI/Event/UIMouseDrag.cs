/*
 * Reports only the first drag delta of each press. The cleared flag blocks later OnDrag calls
 * until OnPress(false) re-arms it, and the delta travels in a DragEvent.
 */
namespace Assets.Scripts.Game.UI.Event
{
	using System;
	using UnityEngine;
	
	public class UIMouseDrag : UIMouseEvent
	{
		private bool isPressd = true;
		
		private void OnDrag(Vector2 delta)
		{
			// Without a handler the flag stays true, so the first drag after a handler is set is
			// still reported.
			if(MouseEvent != null && isPressd)
			{
				isPressd = false;
				
				DragEvent arg = new DragEvent();
				arg.mDelta = delta;
				
				MouseEvent(this.gameObject, arg);
			}
		}
		
		private void OnPress(bool isDown)
		{			
			if(isDown == false)
			{
				isPressd = true;
			}
		}
	}
	
	public class DragEvent : EventArgs
	{
		public Vector2 mDelta;				
	}
}
