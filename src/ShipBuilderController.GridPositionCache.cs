public partial class ShipBuilderController
{
    /// <summary>
    /// Forgets the grid position of the last move, so the next move recalculates the snap status and the best rotation.
    /// </summary>
    private void ResetGridPositionCache()
    {
        // No real grid position equals int.MinValue, so the next move never matches the cached
        // one.
        this.lastMoveGridPosition = new Point(int.MinValue, int.MinValue);
    }
}
