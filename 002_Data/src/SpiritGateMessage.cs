/*
 * Serializable data holder wrapping an array of SpiritGateMessageLine entries.
 */
using UnityEngine;

[System.Serializable]
public class SpiritGateMessage
{
    public SpiritGateMessageLine[] messageLines;
}
