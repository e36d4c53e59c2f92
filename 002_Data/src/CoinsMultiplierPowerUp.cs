/*
 * Shows one multiplier figure from the numbers array and hides the one shown before.
 */
using UnityEngine;

public class CoinsMultiplierPowerUp : HittablePowerUp
{
    public GameObject[] numbers;
    
    private GameObject m_currentValue;
    
    public void SetNumberValue(int value)
    {
        // Values are clamped to 2..10 and mapped to index value-2, so 1 shows index 0 and 12 shows
        // index 8.
        if (value < 2)
            value = 2;
        else if (value > 10)
            value = 10;
        
        if (m_currentValue != null)
        {
            m_currentValue.SetActive(false);
        }
        
        m_currentValue = numbers[value - 2];
        m_currentValue.SetActive(true);
    }
}
