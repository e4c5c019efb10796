/*
 * Holds a graph of registered waypoints, each with its up, down, left and right neighbours, and
 * answers neighbour lookups and random picks. Each waypoint maps to an internal Node, and that
 * Node keys the adjacency dictionary.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class WaypointManager {
    private class Node {
        public Waypoint waypoint;
    }

    private Dictionary<Node, Dictionary<Enumerations.neighbors, Waypoint>> adjacencyList = new Dictionary<Node, Dictionary<Enumerations.neighbors, Waypoint>>();
    private Dictionary<Waypoint, Node> nodes = new Dictionary<Waypoint, Node>(); 			//to get the values as Node from an adjacency list
	
    /// <summary>
    /// Registering the same waypoint twice throws, because Dictionary.Add rejects duplicate keys.
    /// Neighbours are copied at registration, so later changes to a waypoint's neighbour fields
    /// aren't seen here.
    /// </summary>
    public void RegisterSelf(Waypoint waypoint) {
        Node node = new Node();
        node.waypoint = waypoint;

        Dictionary<Enumerations.neighbors, Waypoint> neighbors = new Dictionary<Enumerations.neighbors, Waypoint>();
        neighbors.Add(Enumerations.neighbors.down, waypoint.neighborDown);
        neighbors.Add(Enumerations.neighbors.up, waypoint.neighborUp);
        neighbors.Add(Enumerations.neighbors.left, waypoint.neighborLeft);
        neighbors.Add(Enumerations.neighbors.right, waypoint.neighborRight);

        adjacencyList.Add(node, neighbors);
        nodes.Add(waypoint, node);
    }

    //MAIN WAYPOINT CALL
    public Waypoint GetNextPosition(Waypoint curWaypoint, Enumerations.neighbors direction) {
        // Throws KeyNotFoundException for an unregistered waypoint. Otherwise it returns the
        // stored neighbour, which is null where none was set.
        return adjacencyList[nodes[curWaypoint]][direction];
    }

    public bool HasNeighbor(Waypoint curWaypoint, Enumerations.neighbors direction) {
        return adjacencyList[nodes[curWaypoint]][direction] == null ? false : true;
    }

    public Waypoint GetRandomWaypoint() {
        // Each registered waypoint is equally likely to be picked. ElementAt walks the dictionary,
        // so the cost grows with the count, and with no waypoints registered it throws.
        return nodes.ElementAt(Random.Range(0, nodes.Count)).Key;
    }
}
