/*
 * Packs one swipe into a small value type: its kind, its starting screen point, and a vector
 * giving both heading and length.
 */
using UnityEngine;

public struct Gesture {
    public GestureType type;
    public Vector2 start, direction;

    /// <summary>
    /// Instantiates a new Gesture structure.
    /// </summary>
    /// <param name="type">Swipe Type.</param>
    /// <param name="start">Position on the screen the swipe started.</param>
    /// <param name="direction">Magnitude and direction of the swipe.</param>
    public Gesture(GestureType type, Vector2 start, Vector2 direction) {
        // A C# struct constructor must assign every field before returning, so all three are set
        // here.
        this.type = type;
        this.start = start;
        this.direction = direction;
    }
}
