namespace HTMLEngine
{
    /// <summary>
    /// Base of the objects an ObjectPoolHandler is given; nothing in the game pools any yet.
    /// </summary>
    internal abstract class PoolableObject
    {
    }
}
