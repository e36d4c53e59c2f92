/*
 * Applies a track pickup's power-up to the player on first contact, then optionally collapses and
 * removes the pickup after a short tween delay. A triggered flag ignores repeated contacts until
 * the object is re-enabled. A static counter shared by every pickup makes the next few shield
 * checks fail after any shield is collected.
 */
using UnityEngine;
using DG.Tweening;

public class HittablePowerUp : HitableObject {

	//-------------------//
	// PUBLIC VARIABLES  //
	//-------------------//

	// Collectible will apply this effect when this object collides with the player
	public PowerUpType m_type;

	// Indicates whether the GO will be erased when the user collides with it or remain visible jusy collapsing when hit.
	public bool m_destructOnHit;

	//-------------------//
	// PRIVATE VARIABLES  //
	//-------------------//

	// Set transform relative to pickable GameObject whose scale will be modified when hit.
	[SerializeField] private Transform m_powerUpTransform;

	// Proper setup of the class won't affect the original scale...unless you need a weird layout, then let it be.
	private Vector3 m_originalScale;

	private bool triggered = false;

    private static int m_shieldLimit = 0; //used for setting a limit on shield collectability

	/// <summary>
	/// Raises the awake event. Inherited from HitableObject (which inherits from MBehaviour). All the stuff you usually would
	/// put on Awake must go here.
	/// </summary>
	protected override void OnAwake() {
		base.OnAwake();
		// Cached before any hit so the tween after collection can restore the pickup's authored
		// size.
		m_originalScale = m_powerUpTransform.localScale;
	}

	/// <summary>
	/// Raises the start event. Inherited from HitableObject (which inherits from MBehaviour). All the stuff you usually would
	/// put on Start must go here.
	/// </summary>
	protected override void OnStart() {
		base.OnStart();
		if(!isStartPositionSet) {
			InitPosition();
		}
	}
		
	/// <summary>
	/// Raises the hit enter event. This is called when a trigger collider is visited by the player.
	/// </summary>
	/// <param name="player"> Player information. Needed to identify the player in the multiplayer case. </param>
	public override void OnHitEnter (PlayerInfo player) {
		
		// Stops later trigger contacts from applying the power-up again while the collapse runs.
		if(triggered) return;
		
		triggered = true;
				
		// Apply the effect
		GameLogic.GetInstance().playerInfo.PowerUp(this.m_type);

        if (this.m_type == PowerUpType.SHIELD) {
            EventServer.ShieldCollected();
            // Shared by all pickups, so any collected shield starts the countdown that
            // CheckPowerUpLimits reads.
            m_shieldLimit = 4;
        }

		// Animate the effect on this GO
		if(m_powerUpTransform != null) {

			// Animate it
			if(m_destructOnHit) {
				// This zero-duration tween snaps the pickup to zero scale at once. The next tween
				// restores the cached scale after 0.2 s, and only then is the object removed.
				m_powerUpTransform.DOScale(new Vector3(0.0f,0.0f,0.0f), 0.0f);
				m_powerUpTransform.DOScale(m_originalScale, 0.0f)
								  .SetDelay(0.2f)
								  .OnComplete(()=>{
						m_visibility.RemoveObject(false);										//Function destructs the game object
					});

			}

		} else {
			Debug.LogWarning("Please, attach the transform component to this powerup you've just collected");
			if (m_destructOnHit)
			{
				m_visibility.RemoveObject(false);
			}
		}

	}

	/// <summary>
	/// Sets a bool to false so the player can collect the obstacle again
	/// </summary>
	void OnEnable()
	{
		triggered = false;
	}

    /// <summary>
    /// After a shield is collected, the next 4 shield checks fail; every other power-up type always passes.
    /// </summary>
    /// <param name="powerUpType">The power-up type to check.</param>
    /// <returns>True if the power-up may be used.</returns>
	public static bool CheckPowerUpLimits(PowerUpType powerUpType)
	{
	    switch (powerUpType)
	    {
	        case PowerUpType.SHIELD: 
                // Example: a shield sets the counter to 4. The next checks go 4→3, 3→2 and 2→1,
                // each returning false, then 1→0 returns true. From then on the counter stays at 0
                // and every check passes.
                if (m_shieldLimit > 0) m_shieldLimit--;  
                return m_shieldLimit == 0;
	    }
        // Non-shield types fall through the switch and pass without touching the counter.
        return true;
	}
}
