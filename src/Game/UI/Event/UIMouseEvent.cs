/*
 * Base component that gives each mouse-event script one settable MouseEvent handler, which the
 * subclasses call with their GameObject as sender.
 */
namespace Assets.Scripts.Game.UI.Event
{
	using System;
	using UnityEngine;
	
	public abstract class UIMouseEvent : MonoBehaviour
	{
		public EventHandler<EventArgs> MouseEvent{get; set;}
	}
}
