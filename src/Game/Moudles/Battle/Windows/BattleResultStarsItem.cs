/*
 * Animates a row of result stars: assigning StarCount lights the first N stars one after another
 * and hides the rest. Each lit star waits 0.4 s times its position, then drops in from seven times
 * its size with a bounce and plays the star sound. The last lit star also raises AllStarFinish, so
 * callers learn when the whole sequence ends.
 */
using UnityEngine;
using static Assets.Scripts.Core.Audio.EffectAudioDefine;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Core.World;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Core.Audio;
using Assets.Scripts.Game.Template.Raid;
using Assets.Scripts.Game.Message.ModelLocator;
using Assets.Scripts.Game.Widget;

namespace Assets.Scripts.Game.Moudles.Battle.Windows
{
    public class BattleResultStarsItem : StarsItem
    {
        /// <summary>
        /// when all star animation finished
        /// </summary>
        public EventDelegate.Callback AllStarFinish;

        public BattleResultStarsItem(Transform parent)
            : base(parent)
        {
        }

        public override byte StarCount
        {
            set
            {
                for (int i = 0; i < starTotal; ++i)
                {
                    Transform trans = stars[i];

                    if (trans != null)
                    {
                        GameObject starObj = trans.gameObject;

                        if (i < value)
                        {
                            // The starts are staggered: with value 3 the stars begin at 0.4, 0.8
                            // and 1.2 s, and each tween lasts 0.3 s.
                            float waitTime = 0.4f * (i + 1);

                            // Only the star at index value - 1 carries AllStarFinish. So it is not
                            // raised when value is 0, when value exceeds starTotal, or when that
                            // star's transform is missing.
                            if (value - 1 == i) //last star
                            {
                                StarAnimation(starObj, AllStarFinish, waitTime);
                            }
                            else
                            {
                                StarAnimation(starObj, null, waitTime);
                            }
                        }
                        else
                        {
                            starObj.SetActive(false);
                        }
                    }
                }
            }
        }

        void StarAnimation(GameObject starObj, EventDelegate.Callback starFinish, float waitTime_)
        {
            starObj.SetActive(true);

            Vector3 tarScale = Vector3.one;
            Vector3 fromScale = Vector3.one * 7f;

            // The star starts at zero scale so it stays invisible until its delay passes; the
            // tween then runs from 7x down to normal size.
            starObj.transform.localScale = Vector3.zero;

            UITweener scaleT = TweenScale.Begin(starObj, 0.3f, tarScale);
            (scaleT as TweenScale).from = fromScale;
            scaleT.animationCurve = UITools.GetUiCurve(UICurveType.SUI_CURVE_BOUNCE_IN);
            scaleT.delay = waitTime_;
            scaleT.onFinished.Clear();

            EventDelegate.Callback func = () =>
            {
                AudioManager.Instance.PlayEffectSound(AudioEffectSoundType.OnStar);
                if (starFinish != null)
                {
                    starFinish();    
                }
            };

            // One-shot handler on a list cleared just before, so reusing a star does not repeat
            // earlier callbacks.
            EventDelegate.Add(scaleT.onFinished, func, true);
        }
    }
}
