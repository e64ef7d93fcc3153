// Stands in for HTMLEngine's NGUI binding: the device NGUIHTML draws through (it draws plain labels, so nothing more is needed).
namespace HTMLEngine.NGUI
{
    public class NGUIDevice : HtDevice
    {
    }
}
