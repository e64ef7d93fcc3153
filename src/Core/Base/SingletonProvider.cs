/*
 * Holds one lazily created instance of T per type argument, built by the nested class's static
 * constructor on first use; Clear drops it.
 */
namespace Assets.Scripts.Core.Base
{
    public class SingletonProvider<T> where T: class, new() 
    {
        class SingletonCreator
        {
            static SingletonCreator()
            {
                Instance = new T();
            }

            internal static T Instance;
        }

        SingletonProvider()
        {
        }

        public static T Instance
        {
            get
            {
                // Rebuilds after Clear, because the static constructor runs only once per type.
                if (SingletonCreator.Instance == null)
                {
                    SingletonCreator.Instance = new T();
                }
                return SingletonCreator.Instance;
            }
        }



        public static void Clear()
        {
            SingletonCreator.Instance = null;
        }
    }
}
