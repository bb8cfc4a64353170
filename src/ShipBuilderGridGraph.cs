/*
 * Treats the ship builder grid as a graph whose edges are mutual snap connections between modules,
 * and decides whether a module can be detached without cutting other modules off from a cabin.
 * Neighbour lookups return arrays indexed by snap direction. Each slot holds a cell only where
 * both modules snap toward each other. A breadth-first search from a cell to any cabin, optionally
 * treating one cell as removed, decides connectivity. GetLeafGroup uses that search to find the
 * neighbours that depend on the chosen module. It gathers each such branch into a
 * ShipModuleCollection by a second breadth-first walk, and can remove the gathered modules from
 * the grid.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ShipBuilderGridGraph : MonoBehaviour
{
    public ShipBuilderGrid Grid;

    /// <summary>
    /// A module is a leaf when every connected neighbour can still reach a cabin with this cell
    /// treated as removed. A module with no connected neighbours is therefore a leaf, while empty
    /// cells, invalid positions and cabins never are.
    /// </summary>
    public bool IsLeaf(Point gridPosition)
    {
        if (!ShipBuilderGrid.IsValidPosition(gridPosition))
            return false;

        var cell = Grid.cells[gridPosition.x, gridPosition.y];

        if (cell.Module == null || cell.Module.IsCabin)
            return false;

        var neighbours = GetGridNeighbors(cell.Module, cell.GridPosition);

        var leaf = true;

        foreach (var neighbour in neighbours)
        {
            if (neighbour != null)
            {
                if (!IsConnectedToRoot(neighbour.GridPosition, cell))
                {
                    leaf = false;
                    break;
                }
            }
        }

        return leaf;
    }

    /// <summary>
    /// Returns the module at the position plus every module that would lose its path to a cabin
    /// without it. Returns null for invalid, empty or cabin cells.
    /// </summary>
    public ShipModuleCollection GetLeafGroup(Point gridPosition, bool removeModulesFromGrid)
    {
        if (!ShipBuilderGrid.IsValidPosition(gridPosition))
            return null;

        var cell = Grid.cells[gridPosition.x, gridPosition.y];

        if (cell.Module == null || cell.Module.IsCabin)
            return null;

        var collection = new ShipModuleCollection(cell.Module);
        var neighbours = GetGridNeighbors(cell.Module, cell.GridPosition);

        for (var i = 0; i < neighbours.Length; i++)
        {
            var neighbour = neighbours[i];

            if (neighbour != null)
            {
                // Only neighbours that depend on this cell start a branch; a neighbour with
                // another path to a cabin stays out of the collection.
                if (!IsConnectedToRoot(neighbour.GridPosition, cell))
                {
                    GetBranch(cell, collection, (SnapDirection)i);
                }
            }
        }

        // When nothing beyond the starting module was gathered, it is returned only if it is
        // itself a leaf; otherwise null is returned and nothing is removed.
        if (collection.Count == 1)
        {
            if (IsLeaf(gridPosition))
            {
                if (removeModulesFromGrid)
                    Grid.RemoveModule(gridPosition, false);

                return collection;
            }

            return null;
        }
        else
        {
            collection.RecalculateOffsets();

            if (removeModulesFromGrid)
            {
                foreach (ShipModuleCollection.Node node in collection)
                {
                    // Node offsets are added to the starting position to find each cell, so after
                    // RecalculateOffsets they are used as relative to the starting module.
                    var nodeGridPosition = gridPosition + node.Offset;
                    var module = Grid.RemoveModule(nodeGridPosition, false);

                    if (module == null)
                        Debug.LogWarning("No module removed");
                }
            }
        }

        return collection;
    }

    /// <summary>
    /// For an invalid or empty position this returns an all-null array of full length, so callers
    /// can index it by direction the same way.
    /// </summary>
    public GridCell[] GetGridNeighbors(Point gridPosition)
    {
        if (ShipBuilderGrid.IsValidPosition(gridPosition))
        {
            var module = Grid.cells[gridPosition.x, gridPosition.y].Module;

            if (module != null)
                return GetGridNeighbors(module, gridPosition);
        }

        return new GridCell[CellSnapPoint.MaxSnapDirections];
    }

    /// <summary>
    /// Slot i holds the cell in direction i only when this module snaps that way and the neighbour
    /// requires the flipped direction back. For example, a module snapping east links to its
    /// eastern cell only if that cell's module requires west.
    /// </summary>
    public GridCell[] GetGridNeighbors(ShipModuleSB module, Point gridPosition)
    {
        var neighbors = new GridCell[CellSnapPoint.MaxSnapDirections];

        for (var i = 0; i < module.SnapDirections.Length; i++)
        {
            var direction = module.SnapDirections[i];
            var flippedDirection = CellSnapPoint.Flip(direction);
            var gp = gridPosition + Point.GetOffset(direction);

            if (!ShipBuilderGrid.IsValidPosition(gp))
                continue;

            var neighbor = Grid.cells[gp.x, gp.y].Module;

            if (neighbor != null && neighbor.RequiresDirection(flippedDirection))
                neighbors[(int)direction] = Grid.cells[gp.x, gp.y];
        }

        return neighbors;
    }

    /// <summary>
    /// Same mutual-snap test as GetGridNeighbors, but yields the modules instead of their cells.
    /// </summary>
    public ShipModuleSB[] GetModuleNeighbors(ShipModuleSB module, Point gridPosition)
    {
        var neighbors = new ShipModuleSB[CellSnapPoint.MaxSnapDirections];

        for (var i = 0; i < module.SnapDirections.Length; i++)
        {
            var direction = module.SnapDirections[i];
            var gp = gridPosition + Point.GetOffset(direction);

            if (!ShipBuilderGrid.IsValidPosition(gp))
                continue;

            var neighbor = Grid.cells[gp.x, gp.y].Module;

            if (neighbor != null && neighbor.RequiresDirection(CellSnapPoint.Flip(direction)))
                neighbors[(int)direction] = neighbor;
        }

        return neighbors;
    }

    public bool IsConnectedToRoot(Point gridPosition)
    {
        return IsConnectedToRoot(gridPosition, null);
    }

    /// <summary>
    /// True only if every position reaches a cabin; an empty list yields true.
    /// </summary>
    public bool IsConnectedToRoot(List<Point> gridPositions)
    {
        var connected = true;

        foreach (var gp in gridPositions)
        {
            if (!IsConnectedToRoot(gp))
            {
                connected = false;
                break;
            }
        }

        return connected;
    }

    /// <summary>
    /// Breadth-first search over mutual snap edges that stops at the first cabin. The ignore cell
    /// is never entered, which simulates removing it. The position must be valid, as it is indexed
    /// without a check.
    /// </summary>
    private bool IsConnectedToRoot(Point gridPosition, GridCell ignore)
    {
        var searchedCells = new List<GridCell>();
        var searchQueue = new Queue<GridCell>();

        var cell = Grid.cells[gridPosition.x, gridPosition.y];

        if (cell.Module == null)
            return false;
        else if (cell.Module.IsCabin)
            return true;

        searchQueue.Enqueue(cell);

        while (searchQueue.Count > 0)
        {
            var currentCell = searchQueue.Dequeue();

            if (currentCell.Module.IsCabin)
                return true;

            searchedCells.Add(currentCell);

            Point p = currentCell.GridPosition;
            var neighbors = GetGridNeighbors(currentCell.Module, p);

            for (var i = 0; i < neighbors.Length; i++)
            {
                if (neighbors[i] == null || neighbors[i] == ignore)
                    continue;

                if (searchedCells.Contains(neighbors[i]))
                    continue;

                searchQueue.Enqueue(neighbors[i]);
            }
        }

        return false;
    }

    /// <summary>
    /// Gathers the modules reached from rootCell through the given direction into moduleCollection,
    /// linking collection nodes along each mutual snap edge met. The slot for that direction must
    /// hold a cell, since it is dereferenced directly.
    /// </summary>
    private void GetBranch(GridCell rootCell, ShipModuleCollection moduleCollection, SnapDirection direction)
    {
        var visited = new List<Node>();
        var frontier = new Queue<Node>();

        var neighbors = GetGridNeighbors(rootCell.Module, rootCell.GridPosition);
        var cell = neighbors[(int)direction];

        // If an earlier branch already gathered this module, the two branches meet in a loop, so
        // only the edge from the root is added.
        if (moduleCollection.Contains(cell.Module))
        {
            moduleCollection.Root.AddNeighbor(cell.Module, direction);
            return;
        }

        var collectionNode = moduleCollection.Root.AddNeighbor(cell.Module, direction);

        // Seeding visited with the root keeps the walk from re-entering the starting module,
        // though edges back to it are still linked.
        visited.Add(new Node(rootCell, moduleCollection.Root));
        frontier.Enqueue(new Node(cell, collectionNode));

        while (frontier.Count > 0)
        {
            var node = frontier.Dequeue();

            // This branch was chosen because it cannot reach a cabin without the root, so meeting
            // a cabin means that precondition was broken.
            if (node.Cell.Module.IsCabin)
                throw new Exception("Invalid usage of AddBranch");

            visited.Add(node);

            var n = GetGridNeighbors(node.Cell.Module, node.Cell.GridPosition);

            for (var i = 0; i < n.Length; i++)
            {
                var c = n[i];

                if (c == null || c.Module == null)
                    continue;

                // Edges to already seen modules are linked too, so the collection keeps loops and
                // back edges; only unseen cells are queued.
                collectionNode = node.CollectionNode.AddNeighbor(c.Module, (SnapDirection)i);

                // Lookups compare grid positions only, so a probe without a collection node
                // suffices; List and Queue Contains use the IEquatable implementation.
                var testNode = Node.TestNode(c);

                if (!visited.Contains(testNode) && !frontier.Contains(testNode))
                    frontier.Enqueue(new Node(c, collectionNode));
            }
        }
    }

    /// <summary>
    /// Pairs a grid cell with the collection node built for it during GetBranch.
    /// </summary>
    private struct Node : IEquatable<Node>
    {
        public GridCell Cell;
        public ShipModuleCollection.Node CollectionNode;

        public Node(GridCell cell, ShipModuleCollection.Node collectionNode)
        {
            Cell = cell;
            CollectionNode = collectionNode;
        }

        /// <summary>
        /// Equality ignores CollectionNode, letting the probe from TestNode match queued or visited
        /// nodes.
        /// </summary>
        bool IEquatable<Node>.Equals(Node other)
        {
            return Cell.GridPosition == other.Cell.GridPosition;
        }

        public static Node TestNode(GridCell cell)
        {
            return new Node(cell, null);
        }
    }
}
