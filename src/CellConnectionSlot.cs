/*
 * Tracks which ship modules and snap-point connectors occupy one of a cell's connection slots, and
 * shows this by tinting a visible object. Connect and disconnect calls keep a reference count for
 * each module and each connector, so the same pair may attach more than once. The slot stays
 * occupied until every attach has been undone. The static helpers compare two slots and map a snap
 * direction onto slot positions that wrap around modulo eight.
 */
using System.Collections.Generic;
using UnityEngine;

public class CellConnectionSlot
{
    public const int MaxConnectionSlots = 8;

    public GameObject VisibleConnection;
    private bool forceOccupied = false;
    /// <summary>
    /// Reference count per module. A key is removed when its count returns to zero, so Count is the
    /// number of distinct modules attached.
    /// </summary>
    private Dictionary<ShipModuleSB, int> connectedModules = new Dictionary<ShipModuleSB, int>();
    private Dictionary<CellSnapPoint, int> connectedConnectors = new Dictionary<CellSnapPoint, int>();

    public CellConnectionSlot(GameObject visibleConnection)
    {
        VisibleConnection = visibleConnection;
        ResetColor();
    }

    public bool ForceOccupied
    {
        get
        {
            return forceOccupied;
        }

        set
        {
            forceOccupied = value;
            ResetColor();
        }
    }

    /// <summary>
    /// Only modules and the force flag decide emptiness; connector counts are not consulted.
    /// </summary>
    public bool Empty
    {
        get
        {
            if (ForceOccupied)
            {
                return false;
            }

            return connectedModules.Count == 0;
        }
    }

    /// <summary>
    /// A slot holds at most two distinct modules and two distinct connectors. Repeating an attached
    /// module or connector only raises its count. Example: connecting A, then A again, then B gives
    /// A=2 and B=1; a third distinct module throws.
    /// </summary>
    public void ConnectModule(ShipModuleSB module, CellSnapPoint connector)
    {
        if (connectedModules.Count >= 2 && !connectedModules.ContainsKey(module))
        {
            throw new System.Exception("Can't connect more than two modules to one connection slot");
        }
        if (connectedModules.ContainsKey(module))
        {
            connectedModules[module]++;
        }
        else
        {
            connectedModules.Add(module, 1);
        }
        ResetColor();

        if (connectedConnectors.Count >= 2 && !connectedConnectors.ContainsKey(connector))
        {
            throw new System.Exception("Can't connect more than two connectors to one connection slot");
        }
        if (connectedConnectors.ContainsKey(connector))
        {
            connectedConnectors[connector]++;
        }
        else
        {
            connectedConnectors.Add(connector, 1);
        }
    }

    /// <summary>
    /// Both module and connector must already be attached, because the dictionary indexer throws
    /// for a missing key. Each call undoes one connect, and an entry is removed only when its count
    /// reaches zero.
    /// </summary>
    public void DisconnectModule(ShipModuleSB module, CellSnapPoint connector)
    {
        int moduleLink = --connectedModules[module];
        int connectorLink = --connectedConnectors[connector];

        if (moduleLink == 0)
        {
            connectedModules.Remove(module);
        }
        if (connectorLink == 0)
        {
            connectedConnectors.Remove(connector);
        }
        ResetColor();
    }

    public static bool IsConnectedToSameModule(CellConnectionSlot lhs, CellConnectionSlot rhs)
    {
        bool connectedToSameModule = false;
        foreach (var module in lhs.connectedModules.Keys)
        {
            if (rhs.connectedModules.ContainsKey(module))
            {
                connectedToSameModule = true;
                break;
            }
        }

        return connectedToSameModule;
    }

    public static bool IsUsingSameConnector(CellConnectionSlot lhs, CellConnectionSlot rhs)
    {
        bool usingSameConnector = false;
        foreach (var connector in lhs.connectedConnectors.Keys)
        {
            if (rhs.connectedConnectors.ContainsKey(connector))
            {
                usingSameConnector = true;
                break;
            }
        }

        return usingSameConnector;
    }

    /// <summary>
    /// Adds or subtracts eight until the value falls in 0..7. Example: -1 becomes 7, and 9 becomes
    /// 1.
    /// </summary>
    public static SlotPosition Clamp(SlotPosition position)
    {
        while (position < 0)
        {
            position += CellConnectionSlot.MaxConnectionSlots;
        }
        while (position >= (SlotPosition)CellConnectionSlot.MaxConnectionSlots)
        {
            position -= CellConnectionSlot.MaxConnectionSlots;
        }
        return position;
    }

    /// <summary>
    /// Returns the slot with the same number as the direction and the slot just before it, wrapping
    /// around. Example: direction 0 gives 0 and 7, and direction 3 gives 3 and 2.
    /// </summary>
    public static SlotPosition[] ConvertToPositions(SnapDirection snapDirection)
    {
        var positions = new SlotPosition[2];
        positions[0] = (SlotPosition)snapDirection;
        positions[1] = Clamp((SlotPosition)((int)snapDirection - 1));
        return positions;
    }

    /// <summary>
    /// Green while any module is attached or the slot is forced occupied, gray otherwise. Called
    /// after every change to module counts or to the force flag, so the colour always matches
    /// Empty.
    /// </summary>
    public void ResetColor()
    {
        if (VisibleConnection != null)
        {
            if (connectedModules.Count > 0 || ForceOccupied)
            {
                VisibleConnection.renderer.material.color = Color.green;
            }
            else
            {
                VisibleConnection.renderer.material.color = Color.gray;
            }
        }

    }
}
