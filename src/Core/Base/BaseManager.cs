/*
 * Shared lifecycle base for managers: Init, Update, Reset and Destroy are empty hooks that
 * subclasses override.
 */
namespace Assets.Scripts.Core.Base
{
    public class BaseManager
    {
        public BaseManager()
        {
        }

        public virtual void Init()
        {
        }

        public virtual void Update()
        {
        }

        public virtual void Reset()
        {
        }

        public virtual void Destroy()
        {
        }
    }
}
