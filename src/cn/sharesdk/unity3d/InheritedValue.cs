/*
 * Provides one shared instance, VALUE, usable as a reference-compared marker.
 */
namespace cn.sharesdk.unity3d
{
    public class InheritedValue
    {
        public InheritedValue()
        {
        }

        public readonly static InheritedValue VALUE = new InheritedValue();
    }
}
