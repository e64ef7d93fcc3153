/*
 * Finds a furnace object and an effect object under a loaded scene root, collects their Animation
 * and ParticleSystem components, and replays them when asked. The constructor gathers the furnace
 * animations first, then reuses target for the effect object and stops each particle system it
 * finds, so the effects stay off until PlayAnimation starts them. Clear drops the target and the
 * animation list.
 */
using System;
using System.Collections.Generic;

namespace Assets.Scripts.Game.Moudles.Refine
{
    public class AlchemyBuilding
    {
        private UnityEngine.GameObject target;
        /// <summary>
        /// The capacity of 2 is only a starting size; the lists grow for any number of child
        /// components.
        /// </summary>
        private List<UnityEngine.Animation> animList = new List<UnityEngine.Animation>(2);
        private List<UnityEngine.ParticleSystem> particleList = new List<UnityEngine.ParticleSystem>(2);

        public AlchemyBuilding(UnityEngine.GameObject root)
        {
            this.target = root.transform.FindChild("scene_group/liandanlu_huolu_01").gameObject;
            if ((UnityEngine.Object)this.target == (UnityEngine.Object)null)
                return;
            foreach (UnityEngine.Animation componentsInChild in this.target.GetComponentsInChildren<UnityEngine.Animation>())
                this.animList.Add(componentsInChild);
            // target is overwritten here, so after construction it refers to the effect object,
            // not the furnace.
            this.target = root.transform.FindChild("effect_particle/eff_517_lhl_penhuo").gameObject;
            if ((UnityEngine.Object)this.target == (UnityEngine.Object)null)
                return;
            foreach (UnityEngine.ParticleSystem componentsInChild in this.target.GetComponentsInChildren<UnityEngine.ParticleSystem>())
            {
                componentsInChild.Stop();
                this.particleList.Add(componentsInChild);
            }
        }

        public void PlayAnimation()
        {
            string name = "liandan";
            foreach (UnityEngine.Animation anim in this.animList)
            {
                // Animations without this clip are skipped; CrossFadeQueued with PlayNow starts a
                // 0.2-second cross-fade at once instead of waiting for the current clip to end.
                if ((UnityEngine.Object)anim.GetClip(name) != (UnityEngine.Object)null)
                    anim.CrossFadeQueued(name, 0.2f, UnityEngine.QueueMode.PlayNow);
            }
            foreach (UnityEngine.ParticleSystem particle in this.particleList)
                particle.Play();
        }

        public void Clear()
        {
            this.target = (UnityEngine.GameObject) null;
            this.animList.Clear();
        }
    }
}
