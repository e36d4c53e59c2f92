using UnityEngine;
using UnityEngine.UI;

public class PyramidScript : MonoBehaviour {

public Text m_crystalLevel;                 // The visual text for crystal level
public GameObject[] m_PyramidProgress;      // Prgoress bar at the top of the pyramid
private GameDataManager m_gameDataManager;  // Reference to game data manager

private GameDataManager m_GameDataManager
{
    get
    {
        if (m_gameDataManager == null)
          m_gameDataManager = GameLogic.GetInstance().GetComponent<GameDataManager>();
        
        return  m_gameDataManager;
    }
}
 
public void UpgradePyramid()
{
        ItemManager im = GameLogic.GetInstance().GetComponent<ItemManager>();
        m_crystalLevel.text = im.GetCurrentCrystalLevel().ToString();

        int previousLevelAmount = 0;
        // If the current pyramid is not the first pyramid
        if (im.GetCurrentCrystalLevel() > 1)
        {
             previousLevelAmount = im.GetAmountOfCrystals(im.GetCurrentCrystalLevel() - 1);
        }

        int currentLevelAmount = im.GetAmountOfCrystals(im.GetCurrentCrystalLevel());
        // Use new values to normalize the fill amount
        currentLevelAmount = currentLevelAmount - previousLevelAmount;

        int currentAmount = m_GameDataManager.GetAmountCrystals();
        currentAmount = currentAmount - previousLevelAmount;

        float normalizeAmount = (float) currentAmount / (float) currentLevelAmount;
        normalizeAmount *= 4;

        // Making sure there the fulls step at the end
        if (normalizeAmount > 0 && normalizeAmount < 1)
        {
            normalizeAmount = 1;
        }
        else if (normalizeAmount >= 4)
        {
            normalizeAmount = 4 - 1;
        }

        // Fill amount for each step of the pyramid
        for (int i = 0; i < m_PyramidProgress.Length; i++)
        {
             m_PyramidProgress[i].SetActive(i+1 <= normalizeAmount);
        }
 }
}
