/*
 * Plays a looping frame animation on a UITexture: Awake requests textures Images/Battle/bg_hj_1
 * through bg_hj_SequenceNum, and each Update advances currentFrame once per 1/fps seconds and
 * shows the matching loaded texture.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Game.Moudles.Battle.Face
{
    public class CombineAni:MonoBehaviour
    {
        public float fps = 60;
        public int currentFrame = 0;
        public int TargetFrame = 0;
        public UITexture TextureUI;
        public int SequenceNum = 3;
        private float timeElipsed = 0;
        private List<Texture2D> list;
 
        private void Awake()
        {
            if (TextureUI == null)
            {
                TextureUI=GetComponent<UITexture>();
            }
            // Textures are added in the order their loads complete and failed loads are skipped,
            // so the list may hold fewer than SequenceNum.
            list=new List<Texture2D>(SequenceNum);
            for (int i = 0; i < SequenceNum; i++)
            {
                Assets.Scripts.Core.Load.AssetsManager.Instance.LoadTexture("Images/Battle/bg_hj_" + (i + 1), (obj) =>
                {
                    if (obj!=null)
                    {
                        list.Add(obj);
                    }
                });
            }
        }

     

        /// <summary>
        /// Releases the textures; Update keeps running but sets nothing while the list is empty.
        /// </summary>
        public void Clear()
        {
            list.Clear();
            if (TextureUI!=null)
            {
                TextureUI.mainTexture = null;
            }
            Resources.UnloadUnusedAssets();
        }

        void Start()
        {
        }

        void Update()
        {
            AutoPlayTexture();
        }

        private void AutoPlayTexture()
        {
            timeElipsed += Time.deltaTime;
            // The remainder is dropped on reset, so at most one frame advances per Update.
            // currentFrame runs 0 to SequenceNum inclusive: with 3 it goes 0,1,2,3,0, and at 3
            // there is no texture, so the previous one stays.
            if (timeElipsed >= (1 / fps))
            {
                timeElipsed = 0;
                if (currentFrame < SequenceNum)
                {
                    currentFrame++;
                }
                else
                {
                    currentFrame = 0;
                }
                if (currentFrame < list.Count)
                {
                    TextureUI.mainTexture = list[currentFrame];
                }
            }
        }
    }
}
