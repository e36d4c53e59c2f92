/*
 * MonoBehaviour hook whose Crystal method simply forwards to EventServer.SpiritCrystal.
 */
using UnityEngine;

public class SpiritOfferingEvents : MonoBehaviour {
    public void Crystal()
    {
        EventServer.SpiritCrystal();
    }
}
