/*
 * The player's corner of the HUD: the crystal level and the best distance on the path being run.
 * HUDScreen calls Initialize at the start of each run.
 */
using UnityEngine;
using UnityEngine.UI;

public class ProfilePanel : MonoBehaviour
{
    public Text m_level;
    public Text m_bestScore;

    public void Initialize()
    {
        GameLogic gameLogic = GameLogic.GetInstance();
        MapType currentMap = gameLogic.mapManager.GetMapType();

        m_level.text = gameLogic.ItemManager.GetCurrentCrystalLevel().ToString();
        m_bestScore.text = string.Format("{0}{1}", LocalizationManager.GetInstance().GetText("Best"), gameLogic.gameDataManager.GetBestDistanceForPath(currentMap));
    }
}
