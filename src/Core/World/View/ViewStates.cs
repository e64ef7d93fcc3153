namespace Assets.Scripts.Core.World.View
{
    /// <summary>
    /// ViewData.State values: Hidden, then Actived once a show starts (the view may still be
    /// loading), then Open when the view's open callback has run.
    /// </summary>
    public class ViewStates
    {
        public const int Hidden = 0;
        public const int Actived = 1;
        public const int Open = 2;
    }
}
