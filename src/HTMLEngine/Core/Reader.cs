namespace HTMLEngine.Core
{
    /// <summary>
    /// The markup reader a ReaderDelegate is given; nothing in the game reads markup through it yet.
    /// </summary>
    internal class Reader
    {
    }
}
