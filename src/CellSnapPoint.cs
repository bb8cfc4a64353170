/*
 * Tracks which ship modules hold one of a grid cell's eight snap directions, and pairs diagonal
 * points so that a module on one blocks the other. Connect must pair each diagonal point before
 * Empty, CanAttach or ConnectModule are used on it, because those members read the partner. Clamp
 * and Flip keep direction arithmetic in the range 0 to 7.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CellSnapPoint
{
	public const int MaxSnapDirections = 8;
	private bool diagonally;
	private CellSnapPoint sharedConnector;

	private List<ShipModuleSB> connectedModules = new List<ShipModuleSB>();

	public CellSnapPoint(bool diagonally)
	{
		this.diagonally = diagonally;
	}

	public bool Empty
	{
		get
		{
			if (diagonally)
			{
				return connectedModules.Count == 0 && sharedConnector.connectedModules.Count == 0;
			}

			return connectedModules.Count == 0;
		}
	}

	/// <summary>
	/// Exactly one module already holds this point, so another module can snap onto it.
	/// </summary>
	public bool CanSnap
	{
		get { return connectedModules.Count == 1; }
	}

	public bool CanAttach
	{
		get
		{
			if (diagonally)
			{
				return connectedModules.Count <= 1 &&
				       sharedConnector.connectedModules.Count == 0;
			}

			return connectedModules.Count <= 1;
		}
	}

	public bool Diagonally
	{
		get { return diagonally; }
	}

	public List<ShipModuleSB> ConnectedModules
	{
		get { return connectedModules; }
	}

	public static void Connect(CellSnapPoint connector0, CellSnapPoint connector1)
	{
		if (!connector0.Diagonally || !connector1.Diagonally)
		{
			throw new Exception("Connectors must be diagonal to be able to be connected");
		}

		if (connector0.sharedConnector != null || connector1.sharedConnector != null)
		{
			throw new Exception("Can't connect a connector more than once");
		}

		connector0.sharedConnector = connector1;
		connector1.sharedConnector = connector0;
	}

	public void ConnectModule(ShipModuleSB module)
	{
		// At most two modules share a point, and a third throws.
		if (connectedModules.Count >= 2)
		{
			throw new Exception("Can't connect more than two modules to one connector");
		}
        
		if (diagonally && sharedConnector.connectedModules.Count != 0)
		{
			throw new Exception("Can't connect a module to " +
			"a connector when the spot is used " +
			"by the linked connector");
		}
        
		connectedModules.Add(module);
	}

	public void DisconnectModule(ShipModuleSB module)
	{
		connectedModules.Remove(module);
	}

	/// <summary>
	/// Wraps by whole turns in either direction. For example, -1 becomes 7 and 9 becomes 1.
	/// </summary>
	public static SnapDirection Clamp(SnapDirection direction)
	{
		while ((int) direction < 0)
		{
			direction += MaxSnapDirections;
		}

		while ((int) direction >= MaxSnapDirections)
		{
			direction -= MaxSnapDirections;
		}

		return direction;
	}

	/// <summary>
	/// Adds half a turn, so 6 becomes 10, which wraps to 2.
	/// </summary>
	public static SnapDirection Flip(SnapDirection direction)
	{
		return Clamp(direction + 4);
	}
}
