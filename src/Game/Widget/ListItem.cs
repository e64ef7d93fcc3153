/*
 * Base view for the rows that UIList reuses. It holds any data object and a selection flag, and
 * calls the OnData and OnState hooks for subclasses when these are assigned. When its root is
 * clicked, it raises OnClick with the item itself as the argument.
 */
using Assets.Scripts.Core.World.UI;
using System;
using UnityEngine;

namespace Assets.Scripts.Game.Widget
{
	public class ListItem : UIView
	{
		private object mData;

		private bool mIsSelected;

		public event Action<object> OnClick;

		protected virtual void OnData()
		{
		}

		protected virtual void OnState()
		{
		}

		public virtual int getKey()
		{
			return 0;
		}

		protected override void OnInitComponents()
		{
			base.OnInitComponents();
			// A collider is added only when none exists, so the root can receive the click handler
			// registered below.
			if (gameObject.GetComponent<BoxCollider>() == null)
			{
				NGUITools.AddWidgetCollider(gameObject);
			}
			AddMouseClickEvent(gameObject, OnItemClick);
		}

		public object Data
		{
			get
			{
				return mData;
			}
			set
			{
				this.mData = value;
				OnData();
			}
		}

		public int ItemIndex;

		private bool isInit;

		public bool IsSelected
		{
			get
			{
				return mIsSelected;
			}
			set
			{
				// The first assignment always runs OnState, even when the value equals the default
				// false, so a new item draws its state once; later assignments run it only on a
				// real change.
				if (mIsSelected != value || !this.isInit)
				{
					this.isInit = true;
					this.mIsSelected = value;
					OnState();
				}
			}
		}

		/// <summary>
		/// Returns ViewRoot, so the collider and the click handler above attach to the view's root
		/// object.
		/// </summary>
		public GameObject gameObject
		{
			get
			{
				return ViewRoot;
			}
		}

		private void OnItemClick(object sender, EventArgs e)
		{
			if (this.OnClick != null)
			{
				this.OnClick(this);
			}
		}

		public override void Clear()
		{
		}
	}
}
