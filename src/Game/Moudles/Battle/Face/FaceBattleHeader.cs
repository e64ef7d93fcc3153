/*
 * Draws a fighter's overhead header: the name, an HP bar, an anger bar with an overflow label and
 * effect, and a row of up to eight buff icons. Positions arrive as world points and are mapped
 * into UI space on each call. Values are cached in fields even while the header is hidden, and
 * most setters redraw only when it is not hidden. Buffs are kept as templates in buffDataList and
 * redrawn into the fixed sprite slots after each add or remove.
 */
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Moudles.Battle.BattleAction;
using Assets.Scripts.Game.Template.Buff;
using Assets.Scripts.Core.World.RenderUI;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Manager;

using UnityEngine;
using System.Collections.Generic;
using System;
using System.Linq;

namespace Assets.Scripts.Game.Moudles.Battle.Face
{
	public class FaceBattleHeader : UIView
	{
		/// <summary>
		/// These start at 1 so the bar divisions have a non-zero divisor before real values arrive.
		/// </summary>
		private float maxHp = 1;
		private float curHp = 1;
		private float curAnger;
		private float defaultAnger;
		private float maxAnger = 1;

		public float CurHp {
			get { return curHp; }
		}

		public float MaxHp {
			get { return maxHp; }
		}

		private bool isHide;
		private Vector3 pos;
		private float nameOffset;

		private UIProgressBar barHp;
		private UIProgressBar barAnger;

		private UIPlus labelName;
		private string name;

		private UITable table;
		/// <summary>
		/// This is the number of sprite slots named Buff_0 to Buff_7 in the prefab, and also the
		/// most icons shown at once.
		/// </summary>
		private int maxItem = 8;
		private List<UISprite> buffItemList;
		private List<BuffTemplate> buffDataList;

		private UIEffect uiEffect;

		private UILabel mpValueLabel;



		public FaceBattleHeader()
		{
			Load("Battle/Face_Header_Battle");
		}        

		protected override void OnInitComponents()
		{
			base.OnInitComponents ();

			labelName = FindChildComponent<UIPlus>("ContentLabel");
			barHp = FindChildComponent<UIProgressBar>("bar_hp");
			barAnger = FindChildComponent<UIProgressBar>("bar_mp");

			table = FindChildComponent<UITable>("BuffList");

			buffItemList = new List<UISprite>(maxItem);
			for(int i = 0; i < maxItem; ++i)
			{
				UISprite cmpSprite = FindChildComponent<UISprite>("Buff_" + i);
				if(cmpSprite != null)
				{
					buffItemList.Insert(i,cmpSprite);
					// The sprite name "none" marks an empty slot.
					cmpSprite.spriteName = "none";
				}
			}
			buffDataList = new List<BuffTemplate>();

			uiEffect = new UIEffect(FindChild("UIEffect").transform);

			mpValueLabel = FindChildComponent<UILabel>("Label_MpValue");
		}

		public void AddBuff(string id)
		{
			// The id string is parsed as an int, so a non-numeric id throws. Ids with no template
			// are ignored.
			BuffTemplate buffData = SkillManager.Singleton.GetBuffTemplate(int.Parse(id));
			if(buffData == null)
				return;
			
			buffDataList.Add(buffData);
			RefreshBuffList();
		}

		public void RemoveBuff(string id)
		{
			// Only the first entry with a matching id is removed, so a buff added twice needs two
			// removals.
			for(int i = 0; i < buffDataList.Count; ++i)
			{
				BuffTemplate buffData = buffDataList[i];
				if(buffData != null && buffData.Id == int.Parse(id))
				{
					buffDataList.RemoveAt(i);
					RefreshBuffList();
					break;
				}
			}
		}

		private void RefreshBuffList()
		{
			// extra counts the slots taken by extra icons, so the buff index is the slot index
			// minus extra. Example: buffs A (Icon 5, ExtraIcon 6) and B (Icon 7) put buff_5 in
			// slot 0, buff_6 in slot 1 and buff_7 in slot 2, and hide slots 3 to 7.
			int extra = 0;
			for(int i = 0; i < maxItem; ++i)
			{
				UISprite cmpSprite = buffItemList[i];
				if(cmpSprite != null)
				{
					if(i - extra < buffDataList.Count)
					{
						BuffTemplate buffData = buffDataList[i - extra];
						if(buffData != null)
						{
							// An Icon of 0 leaves this slot's current sprite and active state
							// unchanged.
							if(buffData.Icon != 0)
							{
								cmpSprite.gameObject.SetActive(true);
								cmpSprite.spriteName = "buff_"+buffData.Icon;
							}

							if(buffData.ExtraIcon != 0)
							{
								i++;
								extra++;
								if(i < maxItem)
								{
									cmpSprite = buffItemList[i];
									cmpSprite.gameObject.SetActive(true);
									cmpSprite.spriteName = "buff_"+buffData.ExtraIcon;
								}
							}
						}
						else
						{
							cmpSprite.gameObject.SetActive(false);
							cmpSprite.spriteName = "none";
						}
					}
					else
					{
						cmpSprite.gameObject.SetActive(false);
						cmpSprite.spriteName = "none";
					}
				}
			}
			// Reposition lays out the table again after icons are shown or hidden.
			table.Reposition();
		}

		private void ClearAllBuff()
		{
			for(int i = 0; i < maxItem; ++i)
			{
				UISprite cmpSprite = buffItemList[i];
				if(cmpSprite != null)
				{
					// Sprites are renamed to "none" but their active state is not changed here,
					// and the data list is emptied.
					cmpSprite.spriteName = "none";
				}
			}
			buffDataList.Clear();
		}

		public void SetCharName(string characterName, CSS.Styles characterNameColor)
		{
			name = characterName;
            if (labelName != null)
            {
                labelName.Text = name;
                labelName.Color = characterNameColor;
            }
		}

		public void SetPosition(Vector3 pos_)
		{          
			Vector3 uiPos = Vector3.zero;
			// Without a main camera the screen point stays at zero.
			if (Camera.main != null){
				uiPos = Camera.main.WorldToScreenPoint(pos_);
			}
			
			if (UICamera.currentCamera == null)
			{
				// Without a UI camera the header is moved far off screen instead.
				ViewRoot.transform.position = new Vector3(-1000, -1000, -1000);
				return;
			}
			
			Vector3 worldPos = UICamera.currentCamera.ScreenToWorldPoint(uiPos);
            worldPos.z = 0;
			// The position is stored even while the header is hidden, but the root moves only when
			// it is visible.
			this.pos = worldPos;
			
			if (null != ViewRoot && !isHide)
			{
				ViewRoot.transform.position = pos;
			}
		}

		public void SetMaxHp(int v)
		{
			maxHp = v;
			if (!isHide)
			{
				// The bar fraction is current over max; for example, 300 of 1200 gives 0.25.
				barHp.value = CurHp / MaxHp;
			}
		}

		public void SetCurrHp(int v)
		{
			curHp = v;
            if (null != ViewRoot && !isHide)
            {
                barHp.value = CurHp / MaxHp;                
            }			
		}

		public void SetMaxAnger(int v)
		{
			maxAnger = v;
			if (!isHide)
			{				
				// The fraction is capped at 1, and the label shows only above max, so 150 of 100
				// fills the bar and shows X150.
				barAnger.value = Math.Min(1, curAnger / maxAnger);

                mpValueLabel.gameObject.SetActive(curAnger > maxAnger);
                mpValueLabel.text = string.Format("X{0}", curAnger);

				ShowAngerEffect();
			}
		}

		public void SetCurAnger(int v)
		{
			curAnger = v;
            if (null != ViewRoot && !isHide)
            {
				barAnger.value = Math.Min(1, curAnger / maxAnger);

                mpValueLabel.gameObject.SetActive(curAnger > maxAnger);
                mpValueLabel.text = string.Format("X{0}", curAnger);

				ShowAngerEffect();
            }			
		}

		private void ShowAngerEffect()
		{
			// The effect is loaded at full anger and cleared below it.
			if (curAnger >= maxAnger)
            {
                uiEffect.Load("eff_502_nuqi", UIEffect.EffectLayerType.UI, true, 0.44f);
                uiEffect.SetShaderRenderQueue(3100, false);
			}
			else
			{
				uiEffect.Clear();
			}
		}

		public void SetAngerEffectEnable(bool value)
		{
			if(uiEffect != null)
            {
                uiEffect.IsActive = value;
			}			
        }

		public void SetDefaultAnger(int _curAnger,int _maxAnger)
		{
			defaultAnger = _curAnger;
			// Current anger is set before max, so the redraw in SetMaxAnger uses both new values.
			SetCurAnger (_curAnger);
			SetMaxAnger (_maxAnger);
		}

		public void ResetDefault()
		{
			// HP is refilled to max and redrawn through SetMaxHp, anger goes back to the value
			// from SetDefaultAnger, and buffs are cleared.
			curHp = MaxHp;
			SetMaxHp ((int)CurHp);
			
			curAnger = defaultAnger;
			SetMaxAnger ((int)maxAnger);
			
			ClearAllBuff ();
		}

		public void Hide(bool b)
		{
			isHide = b;
			// isHide gates the setters above, so values set while hidden are drawn only by later
			// setter calls.
			IsActive = ! isHide;
		}
		         

		protected override void OnDestroy()
		{
			labelName = null;
			barHp = null;
			barAnger = null;
			
			if(uiEffect != null)
			{
				uiEffect.Clear();
			}
		}
	}
}
