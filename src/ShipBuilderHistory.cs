using System.Collections.Generic;

/// <summary>
/// Class containing a history of ships to undo/redo.
/// </summary>
public class ShipBuilderHistory
{
    /// <summary>
    /// List containing all possible combinations.
    /// </summary>
    private List<ShipBlueprint> history;

    /// <summary>
    /// Zero based index of the active ship.
    /// </summary>
    private int activeIndex;

    /// <summary>
    /// Constructor that starts up the history with a ship blueprint.
    /// </summary>
    /// <param name="startShip">The first blueprint of the history.</param>
    public ShipBuilderHistory(ShipBlueprint startShip)
        : this()
    {
        // The start ship becomes index 0, the entry that UndoAll returns to.
        Do(startShip);
    }

    /// <summary>
    /// Default constructor.
    /// </summary>
    public ShipBuilderHistory()
    {
        this.history = new List<ShipBlueprint>();
        // -1 marks an empty history. After any Do, activeIndex points into the list.
        this.activeIndex = -1;
    }

    /// <summary>
    /// Gets the blueprint for the current configuration.
    /// </summary>
    public ShipBlueprint CurrentBlueprint
    {
        // Throws while the history is empty, because the index is -1.
        get { return this.history[this.activeIndex]; }
    }

    /// <summary>
    /// Gets the number of possible Undo operations that can be executed.
    /// </summary>
    public int UndoCount
    {
        get { return this.activeIndex; }
    }

    /// <summary>
    /// Gets the number of possible Redo operations that can be executed.
    /// </summary>
    public int RedoCount
    {
        // Counts the entries after the active one. Example: 5 entries with active index 1 gives 3.
        get { return this.history.Count - this.activeIndex - 1; }
    }

    /// <summary>
    /// Gets the index of the active ship.
    /// </summary>
    public int ActiveIndex
    {
        get{ return activeIndex; }
    }

    /// <summary>
    /// Does a new configuration and add it as the body of the history.
    /// </summary>
    /// <param name="ship">The new configuration of a ship.</param>
    public void Do(ShipBlueprint ship)
    {
        // A new step first discards every redoable entry. Example: [A, B, C] at index 0 followed
        // by Do(D) leaves [A, D] at index 1.
        if (this.RedoCount > 0)
        {
            this.history.RemoveRange(this.activeIndex + 1, this.RedoCount);
        }

        this.history.Add(ship);
        this.activeIndex = this.history.Count - 1;
    }

    /// <summary>
    /// Goes to the previous configuration in the history.
    /// </summary>
    public void Undo()
    {
        // Stops at index 0, so the first entry can never be undone.
        if (this.activeIndex > 0)
        {
            this.activeIndex--;
        }
    }

    /// <summary>
    /// Goes one configuration forward in the history.
    /// </summary>
    public void Redo()
    {
        if (this.RedoCount > 0)
        {
            this.activeIndex++;
        }
    }

    /// <summary>
    /// Goes to the first configuration of the history.
    /// </summary>
    public void UndoAll()
    {
        this.activeIndex = 0;
    }

    /// <summary>
    /// Goes to the last configuration of the history.
    /// </summary>
    public void RedoAll()
    {
        // Lands on the last entry, the same as Count - 1.
        this.activeIndex += this.RedoCount;
    }

    /// <summary>
    /// Clears the history.
    /// </summary>
    public void Clear()
    {
        this.history.Clear();
        // Returns to the empty state. Call Do before reading CurrentBlueprint again.
        this.activeIndex = -1;
    }
}
