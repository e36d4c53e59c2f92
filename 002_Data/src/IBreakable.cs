/*
 * Lets any implementer be broken through one call that takes no arguments.
 */
using UnityEngine;

public interface IBreakable
{
	void Break();
}
