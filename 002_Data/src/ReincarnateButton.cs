/*
 * Button that spends one reincarnate token to continue the game and shows the token count and
 * price.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class ReincarnateButton : newButton
{
	
	public	ReincarnateWindow	m_reincarnateScreen;
	public	Text            	m_left;
	public	Text            	m_cost;

    private GameLogic m_gameLogicInstance
    {
        get
        {
            return GameLogic.GetInstance();
        }
    }

	private ItemManager m_itemManager	
	{
		get
		{
			return m_gameLogicInstance.ItemManager;
		}
	}

    public override void OnClick ()
	{
        // With no tokens, nothing is spent and the game does not continue, but the base click
        // still runs.
        if (m_itemManager.GetReincarnateTokensBalance() > 0)
        {
            m_itemManager.TakeReincarnateTokens(1);
			m_gameLogicInstance.ContinueGame();
        }
        base.OnClick ();
    }

    public override void UpgradeButton()
    {
        if (m_left != null)
        {
            m_left.text = GameLogic.GetInstance().ItemManager.GetReincarnateTokensBalance().ToString();
        }

        if (m_cost != null)
        {
            // The label shows the price from GameLogic.PriceToPay.
            m_cost.text = m_gameLogicInstance.PriceToPay().ToString();
        }

        base.UpgradeButton ();
    }
}
