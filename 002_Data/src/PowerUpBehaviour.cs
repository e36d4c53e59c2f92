/*
 * Spawn point for a power-up pickup that chooses its type by a weighted random draw from a
 * percentage table indexed by type. The table defaults to ten entries of 10. AddPercentage edits
 * it, and outside play mode it also rebalances the total down to 100. Init rolls 1..100 and walks
 * the cumulative sums to pick a type, checking availability only in play mode. Hitting the pickup
 * grants the chosen type to a living player and removes the pickup.
 */
using UnityEngine;

public class PowerUpBehaviour : HitableObject
{
    public PowerUpType m_powerUp;
    protected int[] m_powerUpList;
    
    private SIInapPurchaseModule m_SIInapPurchaseModule
    {
        get { return SIGManager.GetInstance().GetModule<SIInapPurchaseModule>(); }
    }

    public int GetPercentagePowerUp(PowerUpType powerUp)
    {
        // An empty or missing table is replaced by the default ten entries of 10 before use.
        if (m_powerUpList == null || m_powerUpList.Length == 0)
        {
            m_powerUpList = new int[10] {10, 10, 10, 10, 10, 10, 10, 10, 10, 10};
        }
        return m_powerUpList[(int)powerUp];
    }

    /// <summary>
    /// Sets one entry, then, while the total exceeds 100, takes 1 from each other non-zero entry in
    /// turn, wrapping around. Setting entry 0 to 30 with the rest at 10 gives a total of 120;
    /// twenty decrements leave entries 1 and 2 at 7 and entries 3 to 9 at 8, for a total of 100.
    /// </summary>
    private void AddPercentageEditor(PowerUpType powerUp, int percentage)
    {
        if (m_powerUpList == null || m_powerUpList.Length == 0)
        {
            m_powerUpList = new int[10] {10, 10, 10, 10, 10, 10, 10, 10, 10, 10};
        }
        
        m_powerUpList[(int)powerUp] = percentage;
        
        int sumPowerUps = 0;
        for (int i = 0; i < m_powerUpList.Length; ++i)
        {
            sumPowerUps += m_powerUpList[i];
        }
        
        int index = 0;
        while (sumPowerUps > 100)
        {
            if (index >= m_powerUpList.Length)
            {
                index = 0;
            }
            
            if (index == (int)powerUp)
            {
                index += 1;
            }
            else if (m_powerUpList[index] == 0)
            {
                index += 1;
            }
            else
            {
                m_powerUpList[index] -= 1;
                index += 1;
                sumPowerUps -= 1; 
            }
        }
    }
    
    public void AddPercentage(PowerUpType powerUp, int percentage)
    {
        // Outside play mode the table is rebalanced; in play mode the value is stored as given.
        if (!Application.isPlaying)
            AddPercentageEditor(powerUp, percentage);
        else
            AddPercentageGame(powerUp, percentage);
    }

    private void AddPercentageGame(PowerUpType powerUp, int percentage)
    {
        m_powerUpList[(int)powerUp] = percentage;
    }
    
    public override void OnHitEnter(PlayerInfo player)
    {
        // Dead players cannot collect, and the pickup stays in place.
        if (!player.isDead)
        {
            player.PowerUp(m_powerUp);
            m_visibility.RemoveObject(false);
        }
    }
    
    public bool Init(bool activeSpiritMap = false)
    {
        // Any HittablePowerUp child left from an earlier setup is removed before a new type is
        // drawn.
        HittablePowerUp hittablePowerUp = GetComponentInChildren<HittablePowerUp>();
        if (hittablePowerUp != null)
        {
            hittablePowerUp.visibility.RemoveObject(false);
        }
        
        m_powerUp = PowerUpType.COUNT;
        // With all weights at 10, a roll of 37 passes the sums 10, 20 and 30 and lands on index 3
        // at sum 40. A roll above the sum of all ten entries finds nothing.
        int random = Random.Range(1, 101);
        bool found = false;
        
        for (int i = 0; !found && i < 10; ++i)
        {
            int sum = 0;
            for (int j = 0; j <= i; ++j)
            {
                sum += m_powerUpList[j];
            }
            
            if (random <= sum)
            {
                bool available = true;
                if (Application.isPlaying)
                {
                    // Availability is checked only in play mode; in the editor any drawn type is
                    // accepted.
                    available = AvailablePowerUp((PowerUpType)i, activeSpiritMap);
                }
                
                if (available)
                {
                    m_powerUp = (PowerUpType)i;
                    found = true;
                }
                else
                {
                    // Move forward to avoid all remaining power ups
                    i = 10;
                }
                
            }
        }
        
        if (!found)
        {
            return false;
        }
        
        return true;
    }
    
    void Awake()
    {
        if (m_powerUpList == null || m_powerUpList.Length == 0)
        {
            m_powerUpList = new int[10] {10, 10, 10, 10, 10, 10, 10, 10, 10, 10};
        }
    }

    /// <summary>
    /// Only the three animal types are limited. They are always allowed under the debug segment
    /// loader, and refused when a spirit map is active or their cooldown is positive. Otherwise
    /// they need a positive balance of the matching animal for the current map type. Every other
    /// type is available.
    /// </summary>
    private bool AvailablePowerUp(PowerUpType type, bool activeSpiritMap = false)
    {
        switch (type)
        {
            case PowerUpType.INVINCIBLE:
            case PowerUpType.SHOOT_UP_AND_FLY:
            case PowerUpType.HIGH_JUMP:
                if (DebugSegmentLoader.isEnabled)
                    return true;
                
                var cooldown = GameLogic.GetInstance().GetPowerUpCooldown(type);
                if (activeSpiritMap || cooldown > 0)
                    return false;
                
                MapType mapType = GameLogic.GetInstance().mapManager.GetMapType();
                AnimalSpirit animalSpirit = GlobalFunctions.ConvertPowerUpToAnimalSpirit(type, mapType);
                return m_SIInapPurchaseModule.GetBalance(GlobalFunctions.ConvertAnimalSpiritToAnimalID(animalSpirit)) > 0;
        }
        
        return true;
    }
}
