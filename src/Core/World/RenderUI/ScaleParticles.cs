/*
 * Rescales every child particle system's start size, and its renderer's length and velocity scale
 * when a renderer exists, by the magnitude of this object's local scale. Awake records the
 * original values in one flat list and applies the scale once; UpdateScale reads them back by
 * position.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Core.World.RenderUI
{
    //用来修复特效缩放的
    public class ScaleParticles : MonoBehaviour
    {
        /// <summary>
        /// Holds startSize, then lengthScale and velocityScale when a renderer exists, for each
        /// particle system in GetComponentsInChildren order.
        /// </summary>
        List<float> initialSizes = new List<float>();

        void Awake()
        {
            ParticleSystem[] particleSystems = gameObject.GetComponentsInChildren<ParticleSystem>();
            foreach (ParticleSystem atom in particleSystems)
            {
                initialSizes.Add(atom.startSize);

                ParticleSystemRenderer r = atom.GetComponent<ParticleSystemRenderer>();

                if (r)
                {
                    initialSizes.Add(r.lengthScale);
                    initialSizes.Add(r.velocityScale);
                }
            }

            UpdateScale();
        }

        /// <summary>
        /// Indices must line up with Awake: the child particle systems, their order and which have
        /// renderers must stay the same in between. Example: a uniform local scale of 0.44 gives a
        /// factor of 0.44, so a start size of 2 becomes 0.88.
        /// </summary>
        public void UpdateScale()
        {
            int i = 0;
            ParticleSystem[] particleSystems = gameObject.GetComponentsInChildren<ParticleSystem>();
            foreach (ParticleSystem atom in particleSystems)
            {
                // The scale factor is the length of the scale vector relative to that of a unit
                // scale, so a uniform scale of 1 gives 1.
                atom.startSize = initialSizes[i++] * gameObject.transform.localScale.magnitude / Vector3.one.magnitude;

                ParticleSystemRenderer r = atom.GetComponent<ParticleSystemRenderer>();

                if (r)
                {
                    r.lengthScale = initialSizes[i++] * gameObject.transform.localScale.magnitude / Vector3.one.magnitude;
                    r.velocityScale = initialSizes[i++] * gameObject.transform.localScale.magnitude / Vector3.one.magnitude;
                }
            }
        }
    }
}
