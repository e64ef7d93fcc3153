/*
 * Holds a static click hook that UIMouseClick calls before its own handler. RunMouseClick returns
 * true only when the hook was set and called.
 */
namespace Assets.Scripts.Game.UI.Event
{
	using System;
	using UnityEngine;
	
	public class UIEventInterceptor
	{
		public static Action<GameObject> ClickInterceptor = null;
		public static Action<GameObject> DBClickInterceptor;
		
		public static bool RunMouseClick(GameObject Target)
		{
			if(ClickInterceptor != null)
			{
				ClickInterceptor(Target);
				return true;
			}
			
			return false;
		}
	}
}
