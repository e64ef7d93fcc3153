/*
 * Wraps a loaded card prefab that scales up on demand, flips to its face sprite and reports clicks
 * and finished flips through its two Action fields. OnInitComponents must run before Reset or
 * PlayFlipCard, since it fills the animation, tween, sprite and back sprite name they use.
 */
using System;
using System.Collections;
using Assets.Scripts.Core.World.UI;
using UnityEngine;

public class UIChooseCardItem : UIView
{
	private const float Douration = 0.5f;
	private const float Scaler    = 1.1f;
	private Animation  flipAnim;
	private TweenScale tweenScale;
	public Action<UIChooseCardItem> CardClickAction;
	public Action<UIChooseCardItem> FlipCardComplete;

	public UISprite Card;
	private string backSpriteName;

	public UIChooseCardItem(Transform parent)
	{
		Load("Arena/UIFlipCard", o =>
		{
			GameUtils.MoveToParent(parent, o.transform);
		});
	}

	protected override void OnInitComponents()
	{
		base.OnInitComponents();
		flipAnim = ViewRoot.GetComponent<Animation>();
		AddMouseClickEvent(ViewRoot, OnCardClicked);

		// Creates a tween toward 1.1 times full size over 0.5 seconds; disabling it keeps it idle
		// until PlayTween replays it.
		tweenScale                   = TweenScale.Begin(ViewRoot, Douration, Scaler*Vector3.one);
		tweenScale.enabled           = false;
		Card                         = FindComponent<UISprite>();
		// The sprite showing at load time is kept as the back face that Reset restores.
		backSpriteName               = Card.spriteName;
	}

	#region api function	

	public void PlayFlipCard()
	{
		StartCoroutine(DoFlipCard());
	}

	public void Reset()
	{
		ViewRoot.transform.localRotation = Quaternion.identity;
		Card.spriteName = backSpriteName;
	}

	public void PlayTween()
	{
		if (tweenScale != null)
		{
			tweenScale.Play(true);
		}
	}

	#endregion

	#region coroutine
	private IEnumerator DoFlipCard()
	{
		flipAnim.Play();
		// Waits 1.1 times the clip length, so a 1 s clip gives 1.1 s, letting the animation end
		// before scale and rotation are forced back.
		yield return new WaitForSeconds(flipAnim.clip.length*Scaler);
		ViewRoot.transform.localScale = Vector3.one;
		ViewRoot.transform.localRotation = Quaternion.identity;
		Card.spriteName = "bg_card_face";
		if (FlipCardComplete != null)
		{
			FlipCardComplete(this);
		}
	}

	private void OnCardClicked(object sender, EventArgs e)
	{
		if (CardClickAction != null)
		{
			CardClickAction(this);
		}
	}

	#endregion

}
