namespace TalviRa
{
    public partial class InputManager
    {
        /// <summary>
        /// Tells if the listener is in the buffered remove list, that is if it has the same callback as a listener
        /// that was unregistered (the layer is not compared: unregistering is done for all layers).
        /// </summary>
        private bool RemoveBufferedPredicate(InputListener listener)
        {
            return bufferedRemove.Exists(delegate(InputListener removed)
            {
                // Both callbacks must match. A listener with the same key callback but another
                // mouse callback is kept.
                return removed.KeyCallback == listener.KeyCallback && removed.MouseCallback == listener.MouseCallback;
            });
        }
    }
}
