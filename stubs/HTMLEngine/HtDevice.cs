// Stands in for HTMLEngine's drawing device base class, which a toolkit binding such as NGUIDevice fills in.
namespace HTMLEngine
{
    public abstract class HtDevice
    {
    }
}
