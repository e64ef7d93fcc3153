/*
 * Keeps battle settings in static fields. Writing SpeedBase or SpeedScale sets Unity's
 * Time.timeScale to their product, so base 2 and scale 1.5 give 3. Reset restores speed 1, turns
 * camera rotation off and shows names again.
 */
using UnityEngine;

namespace Assets.Scripts.Game.Moudles.Battle.Face
{
	public class BattleStateData
	{
		private static float mSpeedBase = 1.0f;
		private static float mSpeedScale = 1.0f;
		public static bool IsShowFighterName = true;
		public static bool IsCanRotatorCamera = false;

		public static float SpeedBase
		{
			set			
			{
				mSpeedBase = value;
				Time.timeScale = mSpeedBase * mSpeedScale;
			}

			get
			{
				return mSpeedBase;
			}
		}

		public static float SpeedScale
		{
			set
			{
                mSpeedScale = value;
				Time.timeScale = mSpeedBase * mSpeedScale;
			}

			get
			{
				return mSpeedScale;
			}
		}

		public static void Reset()
		{
			SpeedBase = 1.0f;
			SpeedScale = 1.0f;
			IsCanRotatorCamera = false;
			IsShowFighterName = true;
		}
	}
}
