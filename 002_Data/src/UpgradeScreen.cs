/*
 * Upgrade store screen that links controller or keyboard selection between its three category tabs
 * and their item grids. OpenCategory switches the store menu's category and calls LinkButtons,
 * which links only the tabs and records the category as pending. The next OnGUI pass that has
 * selection responding turns the pending category into grid links, sets the start selection, and
 * clears the pending value, so the grid is linked once per category change. A positive mystery box
 * balance change also queues the mystery box modal.
 */
using Soomla.Store;
using UnityEngine;
using UnityEngine.UI;

public class UpgradeScreen : newMenuScript, IPanel
{
    public ScrollToTarget scrollToTarget;

    [SerializeField]
    private GameObject m_currencyBarPrefab = null;

    private UIStoreMenu m_storeMenu = null;
    
    /// <summary>
    /// Category waiting to be linked on the next OnGUI pass; Undefined means nothing is pending.
    /// </summary>
    private UIStoreMenu.Categories m_layoutCategory;
    private bool m_refreshLinking = false;
    /// <summary>
    /// Category that OnGUI linked most recently.
    /// </summary>
    private UIStoreMenu.Categories m_lastCategory = UIStoreMenu.Categories.Undefined;

    // Use this for initialization
    public override void Init()
    {
        newUIManager.GetInstance().EnableBackground(false);
        EnvironmentColorController.Instance.ChangeEnvironmentColors(EnvironmentColorType.WARRIOR_GAMEPLAY, 0f);
        base.Init();
        // Hides the scene object named BackButton when back UI is off; if no such object exists,
        // nothing happens.
        if (!IsBackUIEnabled)
        {
            GameObject go = GameObject.Find("BackButton");
            if (go != null) go.SetActive(false);
        }
    }

    public override void Finish()
    {
        base.Finish();
    }

    public void OpenCategory(UIStoreMenu.Categories category)
    {
        m_storeMenu.OnCategoryClicked(category);
        LinkButtons(category);
        // The Boosters tab also returns the scroll view to its original position, as selecting
        // that tab does in OnSelectStateChanged.
        if (category == UIStoreMenu.Categories.Boosters)
            scrollToTarget.Reset(false);
    }

    public void OnBackButton()
    {
        newUIManager.GetInstance().ClosePanel();
        AudioManager.Instance.PlayButtonDefault();
    }

    public override void OnSelectStateChanged(string name)
    {
        if (scrollToTarget != null)
        {
            if (name == "AnimalsCategory" || name == "BoostersCategory")
            {
                // Reset to the original position
                scrollToTarget.Reset(false);
            }
            else if (name == "CharactersCategory")
            {
                // Reset to the end of the scroll view
                scrollToTarget.Reset(true);
            }
            else
            {
                // Any other selection name is looked up as a scene object. The view centres on its
                // RectTransform, and nothing happens if the object or the rect is missing.
                GameObject item = GameObject.Find(name);
                if (item != null)
                {
                    RectTransform rect = item.GetComponent<RectTransform>();
                    if (rect != null)
                    {
                        scrollToTarget.CenterOnItem(rect);
                    }
                }
            }

        }
    }

    public void OnRefreshLinking()
    {
        // Not needed since the highlighted item will change
        // when a category is selected
    }

    //leave OnGUI because it works and must remain functional
    public void OnGUI()
    {
        // When selection is not responding, the base OnGUI is skipped as well.
        if( !ShouldSelectRespond() )
        {
            return;
        }

        base.OnGUI();

        string lastSelection = null;
        if (m_refreshLinking && m_layoutCategory == UIStoreMenu.Categories.Undefined && m_lastCategory != UIStoreMenu.Categories.Undefined)
        {
            // Forcing processing after linking is broken, since we already did the processing in the last category.
            // Keep our current selection, clear cached states, and force processing on the last category.
            lastSelection = CurrentSelectState;

            ClearCurrentState();

            m_layoutCategory = m_lastCategory;
        }

        if (m_layoutCategory != UIStoreMenu.Categories.Undefined)
        {
            // Maps the pending category to its tab's state name; Animals is the default for any
            // other value.
            string selectedState = "AnimalsCategory";
            if (m_layoutCategory == UIStoreMenu.Categories.Boosters)
                selectedState = "BoostersCategory";
            else if (m_layoutCategory == UIStoreMenu.Categories.Characters)
                selectedState = "CharactersCategory";
            string newSelectedState = selectedState;

            int gridIndex = -1;
            if (m_refreshLinking && lastSelection != null)
            {
                gridIndex = CalculateGridIndex(lastSelection);
            }

            LinkGridLayoutNodes(selectedState, null);

            if(gridIndex >= 0)
            {
                string index_selection = FindPreviousByIndex(gridIndex, true); //Find which location it would have gone to, and default to that position
                if( index_selection != null )
                {
                    newSelectedState = index_selection; //This is assuming the grid layout changed since the cursor was selecting it
                }
            }

            // The start selection goes to the tab, unless an earlier grid position was found.
            SetSelectStartState(newSelectedState);

            m_lastCategory = m_layoutCategory;
            // Clearing the pending category makes later OnGUI calls skip this block until
            // LinkButtons runs again.
            m_layoutCategory = UIStoreMenu.Categories.Undefined;
            m_refreshLinking = false;
        }
    }

    public void LinkButtons(UIStoreMenu.Categories category)
    {
        // Only records the category here; the grid itself is linked later in OnGUI.
        m_layoutCategory = category;

        string selectedState = "AnimalsCategory";

        if (category == UIStoreMenu.Categories.Boosters)
            selectedState = "BoostersCategory";
        else if (category == UIStoreMenu.Categories.Characters)
            selectedState = "CharactersCategory";


        // limits navigation to the category selection buttons
        ClearLinkNodes();
        // Chains Boosters, Animals and Characters into one horizontal row.
        LinkHorizontalSelect("BoostersCategory", "AnimalsCategory");
        LinkHorizontalSelect("AnimalsCategory", "CharactersCategory");
        SetSelectStartState(selectedState);

        SetLinkNodeAutoPress("AnimalsCategory", true);
        SetLinkNodeAutoPress("BoostersCategory", true);
        SetLinkNodeAutoPress("CharactersCategory", true);
    }

    /// <summary>
    /// Whenever the mystery box balance changes to a positive value, queues the mystery box modal
    /// and refreshes the store's scroll lists when that modal hides.
    /// </summary>
    public void onGoodBalanceChanged(VirtualGood good, int balance, int amountAdded)
    {
        if (good.ID == GlobalFunctions.ConvertItemTypeToItemID(ItemType.MYSTERYBOX) && balance > 0)
        {
            ModalView modal = ModalViewGUIPrefab.LoadModalView<MysteryBoxScreen>((int)ModalData.ModalScreens.MysteryBoxScreen);
            newUIManager.GetInstance().GetComponent<ModalQueue>().EnqueueModal(modal);
            modal.ExecuteOnHide(() =>
            {
                m_storeMenu.UpdateScrollLists();
            });
        }
    }

    void Awake()
    {
        m_storeMenu = GetComponent<UIStoreMenu>();
        // Each Awake adds a new currency bar from the prefab as a child, keeping its local layout
        // values.
        GameObject goHeader = Instantiate(m_currencyBarPrefab) as GameObject;
        goHeader.transform.SetParent(transform, false);
    }

    void OnEnable()
    {
        // Subscribed only while enabled, so a disabled screen ignores balance changes.
        StoreEvents.OnGoodBalanceChanged += onGoodBalanceChanged;
    }

    void OnDisable()
    {
        StoreEvents.OnGoodBalanceChanged -= onGoodBalanceChanged;
    }

    bool IPanel.IsActive()
    {
        return IsActive();
    }
}
