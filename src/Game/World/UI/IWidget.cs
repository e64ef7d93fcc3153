/*
 * Base for pooled widgets: all hooks are empty virtuals, and only subclasses can set IsEnable,
 * which they toggle in Init, Release and Destroy.
 */
namespace Assets.Scripts.Game.World.UI
{
    public abstract class IWidget
    {
        public bool IsEnable { get; protected set; }

        public virtual void Update()
        {

        }

        public virtual void FixedUpdate()
        {

        }

        public virtual void Init()
        {
        }

        public virtual void Release() 
        {
            
        }

        public virtual void Destroy()
        {

        }
    }



}
