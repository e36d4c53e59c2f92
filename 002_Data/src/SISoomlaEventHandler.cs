/*
 * An empty type the store and levels modules hold as their event handlers.
 */
using UnityEngine;

public class SISoomlaEventHandler 
{
	public SISoomlaEventHandler () {}
}
