/*
 * Represents one grid cell that holds at most one ship module, linked to its surroundings through
 * eight snap points indexed by SnapDirection and eight connection slots indexed by SlotPosition.
 * CanAttachModule tests the module's directions and extra slots against what is already occupied.
 * CanSnapModule also needs at least one point already held by a single module. SnapModule then
 * registers the module on points and slots and links it back to the cell, and RemoveModule undoes
 * the same steps. Cells compare equal by grid position alone.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GridCell
{
	private CellSnapPoint[] connections;
	private CellConnectionSlot[] connectionSlots;

	private Point gridPosition;
	private ShipModuleSB module;

	/// <summary>
	/// Both arrays must hold exactly MaxSnapDirections entries so that every SnapDirection value
	/// from 0 to 7 can index them.
	/// </summary>
	public GridCell(CellSnapPoint[] connections,
	                CellConnectionSlot[] connectionSlots, Point gridPosition)
	{
		if (connections.Length != CellSnapPoint.MaxSnapDirections)
		{
			throw new Exception("Invalid number of snap directions");
		}

		if (connectionSlots.Length != CellSnapPoint.MaxSnapDirections)
		{
			throw new Exception("Invalid number of connection slots");
		}

		this.connections = connections;
		this.connectionSlots = connectionSlots;
		this.gridPosition = gridPosition;
	}

	public ShipModuleSB Module { get { return module; } }

	public Point GridPosition
	{
		get { return gridPosition; }
	}

	/// <summary>
	/// Lists the directions whose point holds exactly one module, where another module could join.
	/// </summary>
	public List<SnapDirection> GetOpenSnapPoints()
	{
		List<SnapDirection> list = new List<SnapDirection>();

		for (int i = 0; i < this.connections.Length; i++)
		{
			if (this.connections[i].CanSnap)
			{
				list.Add((SnapDirection) i);
			}
		}

		return list;
	}

	/// <summary>
	/// A required direction passes if both of its slots are empty, if the slots use the same
	/// connector and its point can still attach, or under the diagonal rule below. The first
	/// direction that fails ends the loop.
	/// </summary>
	public bool CanAttachModule(ShipModuleSB module)
	{
		if (this.module != null) { return false; }

		bool connectionsValid = true;
        
		foreach (SnapDirection connectionDirection in module.SnapDirections)
		{
			SlotPosition[] slotPositions = CellConnectionSlot.ConvertToPositions(connectionDirection);

			CellConnectionSlot slot0 = connectionSlots[(int) slotPositions[0]];
			CellConnectionSlot slot1 = connectionSlots[(int) slotPositions[1]];
			CellSnapPoint snapPoint = connections[(int) connectionDirection];
            
			// Side effect: the tested slots are coloured yellow, and ResetConnectionColors resets
			// every slot's colour afterwards.
			if (slot0.VisibleConnection != null) {
				slot0.VisibleConnection.renderer.material.color = Color.yellow; 
				slot1.VisibleConnection.renderer.material.color = Color.yellow; 
			}
            
			if (slot0.Empty && slot1.Empty) { continue; }

			if (CellConnectionSlot.IsUsingSameConnector(slot0, slot1) &&
			    snapPoint.CanAttach)
			{
				continue;
			}

			// For example, with connectionDirection 7, direction0 is Clamp(8) = 0 and direction1
			// is 6. If the module needs both, the direction passes. If it needs only one, it
			// passes when the other neighbour's point is empty.
			if (snapPoint.Diagonally && snapPoint.CanAttach)
			{
				SnapDirection direction0 = CellSnapPoint.Clamp(connectionDirection + 1);
				SnapDirection direction1 = CellSnapPoint.Clamp(connectionDirection - 1);

				if (module.RequiresDirection(direction0) &&
				    module.RequiresDirection(direction1))
				{
					continue;
				}

				if (module.RequiresDirection(direction0))
				{
					if (connections[(int) direction1].Empty)
					{
						continue;
					}
				}
				else if (module.RequiresDirection(direction1))
				{
					if (connections[(int) direction0].Empty)
					{
						continue;
					}
				}
			}
        
			connectionsValid = false;
			break;
		}


		// Extra slots claimed by the module must all be empty, whatever the snap checks decided.
		foreach (SlotPosition extraSlotPosition in module.ExtraConnectionsSlots)
		{
			CellConnectionSlot connectionSlot = connectionSlots[(int) extraSlotPosition];

			if (!connectionSlot.Empty)
			{
				connectionsValid = false;
				break;
			}
		}

		return connectionsValid;
	}

	public bool CanSnapModule(ShipModuleSB module)
	{
		int count;
		return CanSnapModule(module, out count);
	}

	/// <summary>
	/// A count of zero means no neighbouring module to join, so this check never lets a module be
	/// placed on its own.
	/// </summary>
	public bool CanSnapModule(ShipModuleSB module, out int snapPointCount)
	{
		snapPointCount = 0;
      
		if (this.module != null) { return false; }
        
		if (!CanAttachModule(module)) { return false; }

		foreach (SnapDirection moduleDirection in module.SnapDirections)
		{
			CellSnapPoint snapPoint = connections[(int) moduleDirection];

			if (snapPoint.CanSnap)
			{
				snapPointCount++;
			}
		}
        
		return snapPointCount > 0;
	}


	/// <summary>
	/// bypassCheck skips all validation, so ConnectModule may throw if a point already holds two
	/// modules or its diagonal partner is in use.
	/// </summary>
	public bool SnapModule(ShipModuleSB module, bool bypassCheck)
	{
		if (!bypassCheck && !CanSnapModule(module))
		{
			return false;
		}

		foreach (SnapDirection moduleDirection in module.SnapDirections)
		{
			CellSnapPoint connection = connections[(int) moduleDirection];
            
			connection.ConnectModule(module);

			SlotPosition[] slotPositions = CellConnectionSlot.ConvertToPositions(moduleDirection);
			CellConnectionSlot slot0 = connectionSlots[(int) slotPositions[0]];
			CellConnectionSlot slot1 = connectionSlots[(int) slotPositions[1]];
            
			slot0.ConnectModule(module, connection);
			slot1.ConnectModule(module, connection);
		}

		foreach (SlotPosition extraSlotPosition in module.ExtraConnectionsSlots)
		{
			CellConnectionSlot connectionSlot = connectionSlots[(int) extraSlotPosition];
			connectionSlot.ForceOccupied = true;
		}

		// Links cell and module both ways, and RemoveModule clears both links.
		this.module = module;
		module.AttachedCell = this;

		return true;
	}

	/// <summary>
	/// Walks the module's own direction and slot lists, so it relies on them matching what they
	/// were when the module was snapped.
	/// </summary>
	public void RemoveModule()
	{
		if (module == null) { return; }

		foreach (SnapDirection moduleDirection in module.SnapDirections)
		{
			CellSnapPoint connection = connections[(int) moduleDirection];

			connection.DisconnectModule(module);

			SlotPosition[] slotPositions = CellConnectionSlot.ConvertToPositions(moduleDirection);
			CellConnectionSlot slot0 = connectionSlots[(int) slotPositions[0]];
			CellConnectionSlot slot1 = connectionSlots[(int) slotPositions[1]];
            
			slot0.DisconnectModule(module, connection);
			slot1.DisconnectModule(module, connection);
		}

		foreach (SlotPosition extraSlotPosition in module.ExtraConnectionsSlots)
		{
			CellConnectionSlot connectionSlot = connectionSlots[(int) extraSlotPosition];
			connectionSlot.ForceOccupied = false;
		}

		module.AttachedCell = null;
		module = null;
	}

	/// <summary>
	/// Counts the module's directions whose point is shared with a second module.
	/// </summary>
	public int CalculateSnapPointUsage()
	{
		if (module == null) { return 0; }

		int nUsed = 0;

		foreach (SnapDirection moduleDirection in module.SnapDirections)
		{
			CellSnapPoint snapPoint = connections[(int) moduleDirection];

			if (snapPoint.ConnectedModules.Count >= 2)
			{
				nUsed++;
			}
		}

		return nUsed;
	}

	public void ResetConnectionColors()
	{
		foreach (CellConnectionSlot connectionSlot in connectionSlots)
		{
			connectionSlot.ResetColor();
		}
	}


	/// <summary>
	/// Equality and hashing both use only gridPosition, so cells work consistently as set or
	/// dictionary keys, and two cells at one position are equal whatever module they hold.
	/// </summary>
	public override bool Equals(object obj)
	{
		if (obj == null)
			return false;
		
		GridCell other = (GridCell) obj;
		
		return gridPosition.Equals(other.gridPosition);
	}
	
	
    public override int GetHashCode()
	{
		return gridPosition.GetHashCode();
	}
	
	
	public static bool operator ==(GridCell lhs, GridCell rhs)
	{
		if (System.Object.ReferenceEquals(lhs, null) &&
		    System.Object.ReferenceEquals(rhs, null))
		{
			return true;
		}
		
		if (System.Object.ReferenceEquals(lhs, null) ||
		    System.Object.ReferenceEquals(rhs, null))
		{
			return false;
		}

		return lhs.GridPosition == rhs.GridPosition;
	}

	
	public static bool operator !=(GridCell lhs, GridCell rhs)
	{
		return !(lhs == rhs);
	}
}
