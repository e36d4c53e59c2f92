/*
 * On enable, finds the first animal spirit unlocked at a crystal level above the current one. It
 * shows that animal's icon and a localized count of crystals still needed, and hides itself unless
 * that count is positive.
 */
using UnityEngine;

public class SummaryNextAnimal : MonoBehaviour
{
    public UnityEngine.UI.Text m_text;
    public GameObject[] m_animals;
    void OnEnable()
    {
        ItemManager itemManager = GameLogic.GetInstance().ItemManager;
        if (itemManager == null)
        {
            return;
        }
        AnimalSpirit nextAnimalSpirit = AnimalSpirit.COUNT;
        int amountLeft = 0;
        int currentLevel = itemManager.GetCurrentCrystalLevel();
        // Stops at the first unlock with a nonzero result. With 40 crystals against a target of
        // 100, 60 are left. With 120 the result is -20, which also ends the search and hides the
        // object.
        for (int i = currentLevel + 1; i < itemManager.GetLevelCount() && amountLeft == 0; i++)
        {
            foreach(AnimalSpirit value in System.Enum.GetValues(typeof(AnimalSpirit)))
            {
                if(itemManager.GetAnimalUnlockLevel(value) == i)
                {
                    nextAnimalSpirit = value;
                    int total =GameLogic.GetInstance().gameDataManager.GetAmountCrystals();
                    int amountOfNextLevel = itemManager.GetAmountOfCrystals(i - 1);
                    amountLeft = (int)amountOfNextLevel - total;
                    break;
                }
            }
        }
        gameObject.SetActive(amountLeft > 0);
        for (int i = 0; i < m_animals.Length; i++)
        {
            // The icon index is the enum's integer value, so m_animals follows the AnimalSpirit
            // order.
            m_animals[i].SetActive(i == (int)nextAnimalSpirit);
        }
        m_text.text = string.Format(LocalizationManager.GetInstance().GetText("SummaryNextAnimal"), amountLeft);
    }
}
