/*
 * Wraps one building in the current 3D scene, located by name through scene object paths, for ray
 * picking, outline highlighting, name-board fading and an animated remind flag. Init must run
 * first: it gathers the building's materials and collider, attaches a box collider to its
 * billboard, caches the billboard material and a hidden remind-flag renderer, then starts a
 * self-rescheduling flag animation. Collide tests a ray against the billboard before the building,
 * Highlight swaps shaders on the gathered materials, and Update fades the billboard each frame by
 * its horizontal screen position.
 */
using UnityEngine;
using System.Collections.Generic;
using Assets.Scripts.Game.Config;
using Assets.Scripts.Core.World;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Core.Load;

namespace Assets.Scripts.Game.Moudles.Home
{
	public class HomeBuilding
    {
		private const string DefaultShader = "Mobile/Diffuse";
        private const string SelectShader = "Custom/Model_Outline";
        public string name { get; private set; }
        public Collider collider { get; private set; }
        private Collider nameBoardCollider = null;
        private Material nameBoardMtrl = null;
        private Transform nameBoardTrans = null;
        private Renderer remindFlagRender = null;
		private Material remindFlagMat = null;
		/// <summary>
		/// Filled from Renderer.materials, which gives per-renderer instances, so shader swaps here
		/// affect only this building.
		/// </summary>
		private List<Material> mtrlList;

        /// <summary>
        /// Frame number passed to ResourcePath.GetRedPoint; with isAddtion as the direction it
        /// ping-pongs 1,2,3,4,3,2,1,2 and so on.
        /// </summary>
        private int redPointIndex = 1;
        private bool isAddtion = true;
        public HomeBuilding(string _name)
        {
            name = _name;
            collider = null;
            nameBoardCollider = null;
            nameBoardMtrl = null;
            nameBoardTrans = null;
			mtrlList = new List<Material> (64);
        }

        public Color HIGHLIGHT_COLOR = new Color(1 / 1.0f, 0.925f, 0.5f);
        public float HIGHLIGHT_WIDTH = 0.0635f;
        public void Init()
        {
            GameObject building = SceneManager.Instance.CurMain3DScene.FindSceneObj("collider/"+ name + "_collider");
            // Without the building object nothing else is set up, including the billboard and the
            // flag timer, so the building stays inert.
            if (building == null) return;
            Renderer[] rs = building.GetComponentsInChildren<Renderer>();
			foreach (Renderer r in rs)
			{
				foreach (Material m in r.materials)
					mtrlList.Add(m);
			}
            collider = building.GetComponent<Collider>();


            //名字等面版挂载
            GameObject nameBoard = SceneManager.Instance.CurMain3DScene.FindSceneObj("billboard_group/" + name + "_billboard");
            if (nameBoard!=null)
            {
                // Makes the billboard itself hittable by Collide, so clicking the name picks the
                // building.
                nameBoardCollider = nameBoard.AddComponent<BoxCollider>();
                Renderer nameBoardRender = nameBoard.GetComponent<Renderer>();
                if (nameBoardRender != null)
                {
                    nameBoardMtrl = nameBoardRender.material;
                }

                Transform remindFlag = nameBoard.transform.Find(name + "_remindflag");
                if (remindFlag != null)
                {
                    remindFlagRender = remindFlag.GetComponent<Renderer>();
                    if (remindFlagRender != null)
                    {
						remindFlagMat = remindFlagRender.material;
                        // The flag stays hidden until OnChangeRemindFlagState(true) turns it on.
                        remindFlagRender.enabled = false;
                    }
                }
            }
            GameObject nameBoardC = SceneManager.Instance.CurMain3DScene.FindSceneObj("billboard_group/" + name + "_center");
            if (nameBoardC!=null)
            {
                nameBoardTrans = nameBoardC.transform;
            }

            FlagSwicth();
        }

        public void Clear()
        {
            nameBoardCollider = null;
            nameBoardMtrl = null;
            nameBoardTrans = null;
            collider = null;
            mtrlList.Clear();
        }
        /// <summary>
        /// dist is the nearest hit found so far; this returns true and lowers dist only when this
        /// building is closer. If the billboard is hit but farther, the building collider is still
        /// tried: with dist 10, billboard at 12 and building at 8, it returns true with dist 8.
        /// </summary>
        public bool Collide(Ray ray, ref float dist)
        {
            RaycastHit hit;
            if (nameBoardCollider != null && nameBoardCollider.Raycast(ray, out hit, float.MaxValue) && dist > hit.distance)
            {
                dist = hit.distance;
                return true;
            }
            else if (collider != null && collider.Raycast(ray, out hit, float.MaxValue) && dist > hit.distance)
            {
                dist = hit.distance;
                return true;
            }
            return false;
        }
        public void Highlight(bool highlight)
        {
            if (highlight)
            {
                foreach(Material m in mtrlList)
                {
                    // The texture is read before the shader swap and copied into the outline
                    // shader's own texture property.
                    Texture tex = m.mainTexture;
                    m.shader = Shader.Find(SelectShader);
                    m.SetTexture("_mainTexture", tex);
                    m.SetColor("_outlineColor", HIGHLIGHT_COLOR);
                    m.SetFloat("_outlineWidth", HIGHLIGHT_WIDTH);
                }
            }
            else
            {
                // Restoring only the shader leaves the outline properties set but unused.
                foreach(Material m in mtrlList)
                    m.shader = Shader.Find(DefaultShader);
            }
        }

        /// <summary>
        /// 提示系统的开启关闭
        /// </summary>
        public void OnChangeRemindFlagState(bool state)
        {
            if (remindFlagMat != null && remindFlagRender != null)
            {
                remindFlagRender.enabled = state;
            }
        }

        public void Update()
        {
            if (nameBoardMtrl != null && nameBoardTrans != null && Camera.main != null)
            {
                // The billboard is opaque within 0.143 of screen centre on viewport x and fades
                // linearly to zero at 0.286 off centre: at x = 0.7, (0.2 − 0.143) / 0.143 ≈ 0.4,
                // so alpha ≈ 0.6; at x = 0.8 the ratio clamps to 1 and alpha is 0.
                float alpha = 1 - Mathf.Min(Mathf.Max(Mathf.Abs(Camera.main.WorldToViewportPoint(nameBoardTrans.position).x - 0.5f) - 0.143f, 0) / 0.143f, 1);
                Color c = nameBoardMtrl.GetColor("_Color");
                nameBoardMtrl.SetColor("_Color", new Color(c.r, c.g, c.b, alpha));
                if (remindFlagRender != null && remindFlagRender.enabled && remindFlagMat != null)
                {
                    // The flag keeps the billboard's colour and alpha so both fade together.
                    Color c1 = nameBoardMtrl.GetColor("_Color");
					remindFlagMat.SetColor("_Color", new Color(c1.r, c1.g, c1.b, alpha));
                }
            }
        }

        /// <summary>
        /// Each call applies the texture for the current frame, ignoring failed loads, and
        /// schedules the next call 0.4 seconds later, so the animation runs on from Init.
        /// </summary>
        private void FlagSwicth()
        {
            if(remindFlagMat!=null)
            {
                AssetsManager.Instance.LoadTexture(ResourcePath.GetRedPoint(redPointIndex),delegate(Texture2D obj){
                    if(obj!=null)
                        remindFlagMat.mainTexture = obj;
                });                
            }
            GameUtils.DelayExcute(0.4f,delegate{
                        if (isAddtion)
                        {
                            redPointIndex += 1;
                			if (redPointIndex >= 4)
                    		{
                        		isAddtion = false;
                    		}  
                        }
                        else
                        {
                            redPointIndex -= 1;
                			if (redPointIndex <= 1)
                    		{
                        		isAddtion = true;
                    		}  
                        }
                        FlagSwicth();
                    });
            
        }
    }
}
