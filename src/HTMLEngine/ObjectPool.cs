/*
 * Delegate type for handlers that receive a PoolableObject and return nothing.
 */
namespace HTMLEngine
{
    internal delegate void ObjectPoolHandler(PoolableObject obj);
}
