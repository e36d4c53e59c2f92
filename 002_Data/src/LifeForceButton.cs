/*
 * Main-hub button that shows the player's life-force count and opens the life-force screen when
 * clicked. It redraws its count whenever LifeForce reports that the amount changed, but only while
 * the button is enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class LifeForceButton : newButton
{
    public MainScreen m_mainHub;
    public Text m_amountLifeForce;
    private GameDataManager m_gameDataManager;

    /// <summary>
    /// Looks up the GameDataManager on the GameLogic object the first time it is needed and caches
    /// it.
    /// </summary>
    private GameDataManager m_GameDataManager
    {
        get
        {
            if(m_gameDataManager == null)
            {
                m_gameDataManager = GameLogic.GetInstance().GetComponent<GameDataManager>();
            }
            return m_gameDataManager;
        }
    }

    public override void OnClick()
    {
        m_mainHub.OnStartLifeForceScreen();
        base.OnClick();
    }

    public override void UpgradeButton()
    {
        m_amountLifeForce.text = m_GameDataManager.GetLifeCurrency().ToString();
        base.UpgradeButton();
    }
    /**
     * Event Handlers
     **/
    private void OnEnable()
    {
        // Subscribes to amount changes only while enabled, so a disabled button isn't called back.
        LifeForce.OnLifeForceAmountChanged += this.UpgradeButton;
    }

    private void OnDisable()
    {
        LifeForce.OnLifeForceAmountChanged -= this.UpgradeButton;

    }

}
