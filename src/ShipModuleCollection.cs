/*
 * Keeps a set of modules as a graph in which each node has one neighbor slot per snap direction;
 * AddNeighbor links two nodes both ways and adds the neighbor if it is new. The root is the first
 * node, made from the constructor's module. Enumeration walks the graph breadth-first from
 * EnumerationStartNode, RecalculateOffsets walks it from the root to give each node a grid offset,
 * and Rotate turns every module and its slots before recomputing offsets.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ShipModuleCollection : IEnumerable {
    /// <summary>
    /// Where the next enumeration starts; SetEnumerationStart sets it, and it goes back to Root
    /// after an enumeration runs to its end.
    /// </summary>
    public Node EnumerationStartNode;
    
    private List<Node> nodes;
    
    public ShipModuleCollection (ShipModuleSB rootModule) {
        this.nodes = new List<Node> ();
        this.CreateNode (rootModule);
        this.EnumerationStartNode = this.Root;
    }
    
    /// <summary>
    /// Breadth-first walk that skips empty slots and nodes already visited or queued, so each
    /// reachable node is yielded once and nodes not connected to the start never are. The reset
    /// below runs only if the caller enumerates to the end.
    /// </summary>
    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator () {
        Queue<Node> queue = new Queue<Node> ();
        List<Node> visitedNodes = new List<Node> ();
        
        queue.Enqueue (this.EnumerationStartNode);
        while (queue.Count > 0) {
            Node currentNode = queue.Dequeue ();
            visitedNodes.Add (currentNode);
            
            yield return currentNode;
            for (int i = 0; i < currentNode.Neighbors.Length; i++) {
                if (currentNode.Neighbors [i] != null && !visitedNodes.Contains (currentNode.Neighbors [i]) && !queue.Contains (currentNode.Neighbors [i])) {
                    queue.Enqueue (currentNode.Neighbors [i]);
                }
            }
        }
        
        this.EnumerationStartNode = this.Root;
    }
    
    public Node Root {
        get { return this.nodes[0]; }
    }
    
    public int Count {
        get { return this.nodes.Count; }
    }
    
    
    public void RecalculateOffsets () {
        List<Node> visitedNodes = new List<Node> ();
        Queue<Node> queue = new Queue<Node> ();
        
        // The root sits at offset zero, and each neighbor is placed one step from the node that
        // first reaches it, in the direction of its slot.
        this.Root.Offset = Point.zero;
        queue.Enqueue (this.Root);
        while (queue.Count > 0) {
            Node currentNode = queue.Dequeue ();
            visitedNodes.Add (currentNode);
            
            for (int i = 0; i < currentNode.Neighbors.Length; i++) {
                if (currentNode.Neighbors [i] != null && !visitedNodes.Contains (currentNode.Neighbors [i]) && !queue.Contains (currentNode.Neighbors [i])) {
                    Point offset = currentNode.Offset + Point.GetOffset ((SnapDirection)i);
                    currentNode.Neighbors [i].Offset = offset;
                    queue.Enqueue (currentNode.Neighbors [i]);
                }
            }
        }
        
        // Every node must be reachable from the root; the message gives visited over total, e.g.
        // 3/5.
        if (visitedNodes.Count != this.nodes.Count) { 
            throw new System.Exception ("Islands detected in the collection. " + visitedNodes.Count + "/" + this.nodes.Count + " visited"); 
        }
    }
    
    public void Rotate (bool rotateLeft) {
        // A group of modules turns two rotation steps and a lone module turns one; turning right
        // negates the amount.
        int rotationAmount = this.nodes.Count != 1 ? 2 : 1;
        if (!rotateLeft) {
            rotationAmount *= -1;
        }
        
        this.Rotate (rotationAmount);
    }
    
    /// <summary>
    /// Offsets are rebuilt afterwards because neighbors now sit in different directions.
    /// </summary>
    public void Rotate (int rotationAmount) {
        foreach (Node node in this.nodes) {
            node.Rotate (rotationAmount);
        }
        
        this.RecalculateOffsets ();
    }
    
    public bool Contains (ShipModuleSB module) {
        if (module == null) {
            throw new System.ArgumentNullException ("module");
        }
        
        return this.FindNode (module) != null;
    }
    
    public void SetEnumerationStart (ShipModuleSB start) {
        Node node = this.FindNode (start);
        if (node == null) {
            throw new System.Exception ("Can't find the module");
        }
        
        this.EnumerationStartNode = node;
    }
    
    /// <summary>
    /// Rejects null and any module already present, so each module has at most one node.
    /// </summary>
    private Node CreateNode (ShipModuleSB module) {
        if (module == null) {
            throw new System.ArgumentNullException ("module");
        }
        if (this.FindNode (module) != null) {
            throw new System.Exception ("Can't add a module twice");
        }
        
        Node node = new Node (this, module);
        
        this.nodes.Add (node);
        return node;
    }
    
    private Node FindOrCreateNode (ShipModuleSB module) {
        Node node = this.FindNode (module);
        if (node == null) {
            node = this.CreateNode (module);
        }
        
        return node;
    }
    
    /// <summary>
    /// Matches the module by reference and returns null when it is absent.
    /// </summary>
    private Node FindNode (ShipModuleSB module) {
        return this.nodes.Find (new NodePredicate (module).Predicate);
    }
    
    
    public class Node {
        public ShipModuleSB Module;
        /// <summary>
        /// Indexed by (int)SnapDirection; an empty slot is null.
        /// </summary>
        public Node[] Neighbors = new Node[CellSnapPoint.MaxSnapDirections];
        
        public Point Offset;
        
        private ShipModuleCollection owner;
        
        public Node (ShipModuleCollection owner, ShipModuleSB module) {
            this.owner = owner;
            this.Module = module;
        }
        
        /// <summary>
        /// The link goes both ways: this node sees the neighbor in neighborDirection, and the
        /// neighbor sees this node in the flipped direction.
        /// </summary>
        public Node AddNeighbor (ShipModuleSB neighbor, SnapDirection neighborDirection) {
            SnapDirection myDirection = CellSnapPoint.Flip (neighborDirection);
            
            Node n = this.owner.FindOrCreateNode (neighbor);
            this.Neighbors [(int)neighborDirection] = n;
            n.Neighbors [(int)myDirection] = this;
            
            return n;
        }
        
        /// <summary>
        /// New slot i takes the neighbor from old slot CellSnapPoint.Clamp(i - rotationAmount);
        /// with rotationAmount 2, new slot 2 takes the old slot 0 neighbor. Offsets are not touched
        /// here.
        /// </summary>
        public void Rotate (int rotationAmount) {
            this.Module.Rotation += rotationAmount;
            
            Node[] newNeighbors = new Node[this.Neighbors.Length];
            
            for (int i = 0; i < this.Neighbors.Length; i++) {
                SnapDirection newDirection = CellSnapPoint.Clamp ((SnapDirection)(i - rotationAmount));
                
                newNeighbors [i] = this.Neighbors [(int)newDirection];
            }
            
            this.Neighbors = newNeighbors;
        }
    }
    
    private class NodePredicate {
        public ShipModuleSB TargetModule;
        public NodePredicate (ShipModuleSB targetModule) {
            this.TargetModule = targetModule;
        }
        
        public bool Predicate (Node node) {
            if (this.TargetModule == node.Module) {
                return true;
            }
            else {
                return false;
            }
        }
    }
    
}
