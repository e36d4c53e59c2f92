/*
 * Stand-in for the SimpleHelvetica 3D-text asset-store script, written for this game's headless build
 * from its caller (SpiritGateMessageGenerator). Building letter meshes is rendering: GenerateText makes
 * no meshes.
 */
using UnityEngine;

public class SimpleHelvetica : MonoBehaviour
{
	public string Text = string.Empty;

	public void GenerateText()
	{
	}
}
