using UnityEngine;

public class RewardConstent {
	/// <summary>
	/// Members up to EliteRaidStar are numbered by position from None = 0, so inserting or
	/// reordering them changes their numbers.
	/// </summary>
	public enum CurrencyRewardType{
		None,					
		GivenCoins,				// 系统赠送金币
		ChargeCoins,         	// 充值金币
		Siliver,	     		// 银币
		Energy,			     	// 体力
		SpecialToken,        	// 英雄勋章
		Coupon,              	// 抵用券
		HeroSprit,           	// 英雄精魄
		RaidStar,			  	// 扫荡星数
		Shenghun,            	// 英魂
		Reputation,          	// 声望
		Prestige,            	// 威望
		Feat,		          	// 功勋值
		AtkFlag,			   	// 攻城军旗
		Stamina,             	// 体力
		Score,		         	// 守城积分
		/// <summary>
		/// Takes 15 implicitly; 16 to 21 stay unused before AppleRed = 22.
		/// </summary>
		EliteRaidStar,

		AppleRed = 22, 			// 红苹果
		AppleYellow = 23, 		// 青苹果
		AppleBlue = 24,  		// 蓝苹果
		Dice = 25,				// 色子
		LuckyDice = 26,			// 财运色子
		Medal = 27,				// 钻石兑幸运色子的物品id
	}

		// 奖励类型 : 奖励物品、英雄、物品碎片、英雄碎片、宝物碎片、觉醒材料、时装
	// 1 真正的物品，id
	// 2 真正的英雄，id
	// 3 物品碎片，物品id
	// 4 英雄碎片，英雄id
	// 5 宝物碎片,宝物id
	// 6 觉醒材料, 碎片id
	// 7 时装, 时装id
	// 99 货币
	// 98 Vip经验
	// 97 公会资金
	public enum RewardType
	{
		Item = 1,
		Hero = 2,
		ItemFragment = 3,
		HeroFragmet = 4,
		TreasureFragment = 5,
		AwakeItem = 6,
		FashionGoods = 7,
		Currency = 99,
		VipPoint = 98,
		GuildContrib =97
	}
}
