/*
 * Inspector values read by ModeViewUtil.ReLoad: hero template ids for the main, left and right
 * slots, and whether three heroes combine.
 */
using Assets.Scripts.Game.Moudles.Battle.BattleAction;
using UnityEngine;


namespace Assets.Scripts.Game.Moudles.Battle.PreView
{
    public class ModelViewData : MonoBehaviour {
        public int ModelTemplateId = 15200130;
        public int ModelTemplateIdLeft = 15200130;
        public int ModelTemplateIdRight = 15200130;
        public int PosType=0;
        public bool ThreeCombine=false;
    }
}
