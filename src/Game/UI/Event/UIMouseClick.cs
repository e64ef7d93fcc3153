/*
 * When a handler is set, a click plays the UIPlus sound type, or the default OnClick sound if
 * there is no UIPlus. It then runs the global interceptor, then the handler with null args.
 */
namespace Assets.Scripts.Game.UI.Event
{
	using UnityEngine;
	using Assets.Scripts.Core.Audio;
	
	public class UIMouseClick : UIMouseEvent
	{
		private UIPlus m_UIPlus;
		
		private void OnClick()
		{
			if(MouseEvent != null)
			{
				// The UIPlus lookup is cached after the first click that finds one; Clear resets
				// it.
				if(null == m_UIPlus)
					m_UIPlus = GetComponent<UIPlus>();
				if (null != m_UIPlus) {
					AudioManager.Instance.PlayUISound(m_UIPlus.SoundType);
                } else {
                    AudioManager.Instance.PlayUISound(UISoundAudioDefine.AudioUISoundType.OnClick);
                }

				UIEventInterceptor.RunMouseClick(this.gameObject);
				MouseEvent(this.gameObject, null);
			}
		}
		
		/// <summary>
		/// With MouseEvent cleared, later clicks play no sound and call nothing until a handler is
		/// set again.
		/// </summary>
		public void Clear()
		{
			m_UIPlus = null;
			MouseEvent = null;
		}
	}
}
