/*
 * Maps a y position to a sprite sorting order using eight thresholds in a shared static array. The
 * thresholds are checked in array order, and the first one that y meets or exceeds wins: index 0
 * gives order 3, and each later index adds one, up to 10 for index 7.
 */
using UnityEngine;

internal static class LayerSetter {
    /// <summary>
    /// All eight thresholds start at 0. Until they are set, any y at or above 0 gets order 3, and a
    /// y below 0 leaves sortingOrder unchanged.
    /// </summary>
    public static float[] layers = new float[8];
    public static void SetLayer(SpriteRenderer sprite) {
        // For example, with layers starting {4, 2, 0, ...}, y = 1 fails 4 and 2 but meets 0, so
        // the order is 5. A y below layers[7] matches no branch and keeps the sprite's current
        // order.
        if (sprite.transform.position.y >= layers[0])
            sprite.sortingOrder = 3;
        else if (sprite.transform.position.y >= layers[1])
            sprite.sortingOrder = 4;
        else if (sprite.transform.position.y >= layers[2])
            sprite.sortingOrder = 5;
        else if (sprite.transform.position.y >= layers[3])
            sprite.sortingOrder = 6;
        else if (sprite.transform.position.y >= layers[4])
            sprite.sortingOrder = 7;
        else if (sprite.transform.position.y >= layers[5])
            sprite.sortingOrder = 8;
        else if (sprite.transform.position.y >= layers[6])
            sprite.sortingOrder = 9;
        else if (sprite.transform.position.y >= layers[7])
            sprite.sortingOrder = 10;
    }

    /// <summary>
    /// This uses the same mapping, but y comes from the waypoint, so a sprite can be layered for a
    /// spot before it is moved there.
    /// </summary>
    public static void SetLayer(Waypoint waypoint, SpriteRenderer sprite) {
        if (waypoint.transform.position.y >= layers[0])
            sprite.sortingOrder = 3;
        else if (waypoint.transform.position.y >= layers[1])
            sprite.sortingOrder = 4;
        else if (waypoint.transform.position.y >= layers[2])
            sprite.sortingOrder = 5;
        else if (waypoint.transform.position.y >= layers[3])
            sprite.sortingOrder = 6;
        else if (waypoint.transform.position.y >= layers[4])
            sprite.sortingOrder = 7;
        else if (waypoint.transform.position.y >= layers[5])
            sprite.sortingOrder = 8;
        else if (waypoint.transform.position.y >= layers[6])
            sprite.sortingOrder = 9;
        else if (waypoint.transform.position.y >= layers[7])
            sprite.sortingOrder = 10;
    }
}
