/*
 * Serialized setup for one entry on the selection screen: its type, scene transform, display name,
 * and its positions when active and inactive.
 */
using System;
using UnityEngine;

[Serializable]
public class CharacterScreenInfo
{
	public CharacterType characterType;

	public Transform characterTransform;

	public string characterName;

	public Vector3 activePosition;

	public Vector3 inactivePostion;
}
