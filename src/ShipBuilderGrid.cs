using UnityEngine;

/// <summary>
/// The grid of the ship builder: 21 x 21 cells with the cabin in the middle.
/// Neighbouring cells share their snap points and connection slots, so a module connects to the modules around it.
/// It lives on the GameObject of the ShipBuilderController: grid local positions are local to that transform,
/// and screen positions are mapped onto its XY plane through the main camera.
/// </summary>
public class ShipBuilderGrid : MonoBehaviour
{
    /// <summary>
    /// The number of cells along each side of the grid.
    /// </summary>
    private const int Size = 21;

    /// <summary>
    /// The length of a cell side in local units.
    /// </summary>
    private const float CellSize = 2f;

    private static readonly Point center = new Point(Size / 2, Size / 2);

    /// <summary>
    /// The cells of the grid, indexed [x, y]; y grows upwards.
    /// </summary>
    public GridCell[,] cells;

    /// <summary>
    /// The cabin of the ship on the grid.
    /// </summary>
    public ShipCabin cabin;

    /// <summary>
    /// The grid position of the cabin, the origin of the ship blueprint offsets.
    /// </summary>
    public readonly Point CabinPosition = center;

    /// <summary>
    /// Checks whether the grid position is inside the grid.
    /// </summary>
    public static bool IsValidPosition(Point gridPosition)
    {
        return gridPosition.x >= 0 && gridPosition.x < Size && gridPosition.y >= 0 && gridPosition.y < Size;
    }

    /// <summary>
    /// Gets the local offset of a module that is <paramref name="offset"/> cells away from the cabin.
    /// </summary>
    public static Vector3 GetWorldOffset(Point offset)
    {
        return new Vector3(offset.x * CellSize, offset.y * CellSize, 0f);
    }

    /// <summary>
    /// Gets the local position of the centre of a grid cell.
    /// </summary>
    public static Vector3 GetLocalPositionFromGrid(Point gridPosition)
    {
        return GetWorldOffset(gridPosition - center);
    }

    /// <summary>
    /// Gets the grid cell under a screen position (pixels, origin bottom-left). It may lie outside the grid.
    /// </summary>
    public Point GetGridPosition(Point screenPosition)
    {
        Vector3 local = this.GetLocalPositionFromScreen(screenPosition);
        return new Point(Mathf.FloorToInt(local.x / CellSize + 0.5f), Mathf.FloorToInt(local.y / CellSize + 0.5f)) + center;
    }

    /// <summary>
    /// Gets the local position on the grid plane under a screen position.
    /// </summary>
    public Vector3 GetLocalPositionFromScreen(Point screenPosition)
    {
        Ray ray = Camera.main.ScreenPointToRay(new Vector3(screenPosition.x, screenPosition.y, 0f));
        Plane plane = new Plane(this.transform.forward, this.transform.position);

        float distance;
        plane.Raycast(ray, out distance);

        Vector3 local = this.transform.InverseTransformPoint(ray.GetPoint(distance));
        local.z = 0f;
        return local;
    }

    /// <summary>
    /// Gets the world position of the centre of a grid cell.
    /// </summary>
    public Vector3 GetWorldPosition(Point gridPosition)
    {
        return this.transform.TransformPoint(GetLocalPositionFromGrid(gridPosition));
    }

    /// <summary>
    /// Checks whether the module fits into the cell, without needing a connection to a neighbour.
    /// </summary>
    public bool CanAttach(Point gridPosition, ShipModuleSB module)
    {
        return IsValidPosition(gridPosition) && this.cells[gridPosition.x, gridPosition.y].CanAttachModule(module);
    }

    /// <summary>
    /// Checks whether the module fits into the cell and connects to a neighbour.
    /// </summary>
    public bool CanSnap(Point gridPosition, ShipModuleSB module)
    {
        return IsValidPosition(gridPosition) && this.cells[gridPosition.x, gridPosition.y].CanSnapModule(module);
    }

    /// <summary>
    /// Puts the module into the cell if it fits, connected to a neighbour or not.
    /// </summary>
    /// <param name="placeModule">True to move the module onto the cell and show it as snapped; false to only test the grid.</param>
    /// <returns>True if the module was attached.</returns>
    public bool AttachModule(Point gridPosition, ShipModuleSB module, bool placeModule)
    {
        if (!this.CanAttach(gridPosition, module))
        {
            return false;
        }

        this.UnsafeSnapModule(gridPosition, module, placeModule);
        return true;
    }

    /// <summary>
    /// Puts the module into the cell if it fits and connects to a neighbour.
    /// </summary>
    /// <param name="placeModule">True to move the module onto the cell and show it as snapped; false to only test the grid.</param>
    /// <returns>True if the module was snapped.</returns>
    public bool SnapModule(Point gridPosition, ShipModuleSB module, bool placeModule)
    {
        if (!IsValidPosition(gridPosition) || !this.cells[gridPosition.x, gridPosition.y].SnapModule(module, false))
        {
            return false;
        }

        if (placeModule)
        {
            PlaceModule(gridPosition, module);
        }

        return true;
    }

    /// <summary>
    /// Puts the module into the cell without any check.
    /// </summary>
    /// <param name="placeModule">True to move the module onto the cell and show it as snapped.</param>
    public void UnsafeSnapModule(Point gridPosition, ShipModuleSB module, bool placeModule)
    {
        this.cells[gridPosition.x, gridPosition.y].SnapModule(module, true);

        if (placeModule)
        {
            PlaceModule(gridPosition, module);
        }
    }

    /// <summary>
    /// Puts a module that was taken off the grid for a test back into its cell, as it was.
    /// </summary>
    public void RestoreModule(Point gridPosition, ShipModuleSB module)
    {
        this.cells[gridPosition.x, gridPosition.y].SnapModule(module, true);
    }

    /// <summary>
    /// Takes the module in the cell off the grid. Cabin parts stay.
    /// </summary>
    /// <param name="destroyModule">True to destroy the module as well.</param>
    /// <returns>The module taken off, or null if there was none.</returns>
    public ShipModuleSB RemoveModule(Point gridPosition, bool destroyModule)
    {
        if (!IsValidPosition(gridPosition))
        {
            return null;
        }

        GridCell cell = this.cells[gridPosition.x, gridPosition.y];
        ShipModuleSB module = cell.Module;

        if (module == null || module.IsCabin)
        {
            return null;
        }

        cell.RemoveModule();

        if (destroyModule)
        {
            module.DestroySelf();
        }

        return module;
    }

    /// <summary>
    /// Takes the module off the grid. Cabin parts stay.
    /// </summary>
    /// <param name="destroyModule">True to destroy the module as well.</param>
    /// <returns>True if the module was on the grid and was taken off.</returns>
    public bool RemoveModule(ShipModuleSB module, bool destroyModule)
    {
        if (module.AttachedCell == null)
        {
            return false;
        }

        return this.RemoveModule(module.AttachedCell.GridPosition, destroyModule) != null;
    }

    /// <summary>
    /// Puts the cabin on the grid, each of its parts into the cell at its offset from the cabin position.
    /// </summary>
    public void AddCabin(ShipCabin cabin)
    {
        this.cabin = cabin;
        cabin.transform.localPosition = GetLocalPositionFromGrid(this.CabinPosition);

        foreach (ShipCabinPart part in cabin.CabinParts)
        {
            Point p = this.CabinPosition + part.Offset;
            this.cells[p.x, p.y].SnapModule(part.Module, true);
        }
    }

    /// <summary>
    /// Destroys the modules and the cabin on the grid and empties it.
    /// </summary>
    public void Clear()
    {
        foreach (GridCell cell in this.cells)
        {
            if (cell.Module != null && !cell.Module.IsCabin)
            {
                cell.Module.DestroySelf();
            }
        }

        if (this.cabin != null)
        {
            Destroy(this.cabin.gameObject);
            this.cabin = null;
        }

        this.CreateCells();
    }

    private void Awake()
    {
        this.CreateCells();
    }

    /// <summary>
    /// Moves the module onto its cell and shows it as snapped.
    /// </summary>
    private static void PlaceModule(Point gridPosition, ShipModuleSB module)
    {
        Vector3 position = GetLocalPositionFromGrid(gridPosition);
        module.SetPosition(position, position);
        module.RenderStatus = ShipModuleSB.Status.Snapped;
    }

    /// <summary>
    /// Creates empty cells. A cell edge holds one snap point and two connection slots (its halves), shared by the two cells
    /// beside it; a corner holds the two crossing diagonal snap points, each shared by the two cells it joins.
    /// </summary>
    private void CreateCells()
    {
        var connections = new CellSnapPoint[Size, Size][];
        var slots = new CellConnectionSlot[Size, Size][];

        for (int x = 0; x < Size; x++)
        {
            for (int y = 0; y < Size; y++)
            {
                connections[x, y] = new CellSnapPoint[CellSnapPoint.MaxSnapDirections];
                slots[x, y] = new CellConnectionSlot[CellConnectionSlot.MaxConnectionSlots];
            }
        }

        for (int x = 0; x < Size; x++)
        {
            for (int y = 0; y < Size; y++)
            {
                // The right edge, shared with the left edge of the cell to the right
                CellSnapPoint right = new CellSnapPoint(false);
                CellConnectionSlot rightTop = new CellConnectionSlot(null);
                CellConnectionSlot rightBottom = new CellConnectionSlot(null);
                connections[x, y][(int)SnapDirection.Right] = right;
                slots[x, y][(int)SlotPosition.RightTop] = rightTop;
                slots[x, y][(int)SlotPosition.RightBottom] = rightBottom;
                if (x + 1 < Size)
                {
                    connections[x + 1, y][(int)SnapDirection.Left] = right;
                    slots[x + 1, y][(int)SlotPosition.LeftTop] = rightTop;
                    slots[x + 1, y][(int)SlotPosition.LeftBottom] = rightBottom;
                }

                // The top edge, shared with the bottom edge of the cell above
                CellSnapPoint top = new CellSnapPoint(false);
                CellConnectionSlot topRight = new CellConnectionSlot(null);
                CellConnectionSlot topLeft = new CellConnectionSlot(null);
                connections[x, y][(int)SnapDirection.Top] = top;
                slots[x, y][(int)SlotPosition.TopRight] = topRight;
                slots[x, y][(int)SlotPosition.TopLeft] = topLeft;
                if (y + 1 < Size)
                {
                    connections[x, y + 1][(int)SnapDirection.Bottom] = top;
                    slots[x, y + 1][(int)SlotPosition.BottomRight] = topRight;
                    slots[x, y + 1][(int)SlotPosition.BottomLeft] = topLeft;
                }

                // The grid border: edges without a neighbour
                if (x == 0)
                {
                    connections[x, y][(int)SnapDirection.Left] = new CellSnapPoint(false);
                    slots[x, y][(int)SlotPosition.LeftTop] = new CellConnectionSlot(null);
                    slots[x, y][(int)SlotPosition.LeftBottom] = new CellConnectionSlot(null);
                }

                if (y == 0)
                {
                    connections[x, y][(int)SnapDirection.Bottom] = new CellSnapPoint(false);
                    slots[x, y][(int)SlotPosition.BottomRight] = new CellConnectionSlot(null);
                    slots[x, y][(int)SlotPosition.BottomLeft] = new CellConnectionSlot(null);
                }
            }
        }

        // The corners, between cell (x, y) and cell (x + 1, y + 1), including those on the border
        for (int x = -1; x < Size; x++)
        {
            for (int y = -1; y < Size; y++)
            {
                CellSnapPoint rising = new CellSnapPoint(true);
                CellSnapPoint falling = new CellSnapPoint(true);
                CellSnapPoint.Connect(rising, falling);

                SetCorner(connections, x, y, SnapDirection.TopRight, rising);
                SetCorner(connections, x + 1, y + 1, SnapDirection.BottomLeft, rising);
                SetCorner(connections, x + 1, y, SnapDirection.TopLeft, falling);
                SetCorner(connections, x, y + 1, SnapDirection.BottomRight, falling);
            }
        }

        this.cells = new GridCell[Size, Size];
        for (int x = 0; x < Size; x++)
        {
            for (int y = 0; y < Size; y++)
            {
                this.cells[x, y] = new GridCell(connections[x, y], slots[x, y], new Point(x, y));
            }
        }
    }

    private static void SetCorner(CellSnapPoint[,][] connections, int x, int y, SnapDirection direction, CellSnapPoint snapPoint)
    {
        if (IsValidPosition(new Point(x, y)))
        {
            connections[x, y][(int)direction] = snapPoint;
        }
    }
}
