namespace EvvaRo
{
    /// <summary>
    /// Marker: SingletonMgr does not track such singletons, so they are never torn down by
    /// DestroyInstancesIfPosible and live as long as the game.
    /// </summary>
    public interface IUnDestroyable
    {
    }
}
