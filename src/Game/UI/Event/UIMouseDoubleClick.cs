/*
 * Forwards a double click on its GameObject to MouseEvent, with null args, when a handler is set.
 */
namespace Assets.Scripts.Game.UI.Event
{
	using UnityEngine;
	
	public class UIMouseDoubleClick : UIMouseEvent
	{
		private void OnDoubleClick()
		{
			if(MouseEvent != null)
			{
				MouseEvent(this.gameObject, null);
			}
		}
	}
}
