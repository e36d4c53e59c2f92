/*
 * Opens the upgrades screen at its configured category only when the FTE manager allows the store,
 * then plays the base click sound either way. The main screen is looked up on first use and
 * cached.
 */
using UnityEngine;

public class UpgradesButton : newButton
{
    [SerializeField]
    private UIStoreMenu.Categories category;

    private MainScreen mainScreen = null;

    private MainScreen m_mainScreen
    {
        get
        {
            if (mainScreen == null)
            {
                mainScreen = newUIManager.GetInstance().GetmainUI().GetMenu<MainScreen>();
            }
            return mainScreen;
        }
    }

    public override void OnClick()
    {
        FTEManager fte = GameLogic.GetInstance().fte;
        if( fte.CanDisplayStore() )
        {
            m_mainScreen.OnStartUpgradesScreen( category );
        }

        base.OnClick();
    }
}
