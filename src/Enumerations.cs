using UnityEngine;

/// <summary>
/// This class is to set up a static variable to use throughout the copy for enumerations
/// </summary>
public static class Enumerations {
	/// <summary>
	/// Neighbors is an enumeration of the ground position to determine its neighboring 
	/// ground position
	/// </summary>
	public enum neighbors {
		/// <summary>
		/// Stored values are 0 to 3 in this order, so reordering changes any stored or cast value.
		/// </summary>
		down,
		up, 
		right, 
		left
	}
}
