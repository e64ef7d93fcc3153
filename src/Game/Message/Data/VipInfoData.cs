/*
 * Data model for one VIP level: the level, a list of description strings and an open flag.
 */
using Assets.Scripts.Game;
using Assets.Scripts.Game.Net;
using System.Collections.Generic;
namespace Assets.Scripts.Game.Message.Data
{
	public class VipInfoData : Model
    {
		public  int level;   //vip等级
		public  List<string> descriptions ;	//Vip特权描述
		public  bool isOpen;	//此类型特权是否开启
		public  string extraInfo;
    }
}
