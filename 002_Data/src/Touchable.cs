/*
 * Empty subclass of Graphic that adds no members of its own.
 */
using UnityEngine.UI;

public sealed class Touchable : Graphic
{
}
