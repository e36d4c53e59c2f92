/// <summary>
/// Values are powers of two from 1 to 16, so gestures combine as bit masks.
/// </summary>
public enum GestureType
{
	Swipe = 1,
	DoubleSwipe = 2,
	TrippleSwipe = 4,
	Pinch = 8,
	Tap = 0x10
}
