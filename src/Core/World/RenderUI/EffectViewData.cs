/*
 * Unity component holding an editable effect resource id string.
 */
using Assets.Scripts.Core.World;
using UnityEngine;

namespace Assets.Scripts.Core.World.RenderUI
{
    public class EffectViewData : MonoBehaviour
    {
       public string EffectResId= "eff_001_guidao_bullet";
    }
}
