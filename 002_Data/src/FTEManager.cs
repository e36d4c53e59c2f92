/*
 * Runs the first-time tutorial. The current step is read each time from the game data manager's
 * saved tutorial step, or reported as Complete when the tutorial is disabled. While the tutorial
 * is unfinished, handlers on EventServer and the store's purchase event advance the saved step
 * when the matching action happens. They do this through CompleteStep, which saves the step and,
 * once it reaches Complete, unsubscribes them. The Can/Should methods gate features by comparing
 * the current step with fixed thresholds. StartInGameAssistant and StartMenuAssistant stop any
 * running prompt coroutine and start the one for the current step; the in-game coroutines chain
 * into the next step's, and a drop-in in-game start also queues the tutorial map segments that
 * GetNextSegmentName hands out.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class FTEManager : MonoBehaviour
{
    /// <summary>
    /// When true, currentStep always reports Complete and Start marks the tutorial complete instead
    /// of subscribing to events.
    /// </summary>
    static bool FTE_DISABLED = false;

    /// <summary>
    /// CollectToBuyGrassAssistant waits until currentBalance reaches this; for example 60 ICOSA
    /// plus 40 run coins gives 100 and ends the wait.
    /// </summary>
    static int GRASS_PRICE = 100; //the cost to buy grass.

    /// <summary>
    /// Segment names are queued by MakeSegmentList and compared with MapManager.currentSegment.name
    /// by the coroutines to detect when each tutorial segment is running; BlankSegment marks the
    /// end of the first mission segment.
    /// </summary>
    static string BlankSegmentName = "BlankSegment";
    static string FirstRunSegmentName = "SwipingTutorial";
    static string JumpSegmentName = "JumpingTutorial";
    static string DuckSegmentName = "DuckingTutorial";
    static string GrindingSegmentName = "GrindingTutorial";
    static string ShieldSegmentName = "ShieldTutorial";
    static string FirstMissionSegmentName = "CollectCoinsTutorial1";

    GameDataManager m_gdm;
    MapManager m_mapManager;
    LocalizationManager m_loc;
    TutorialPanel m_tutorialPanel;

    /// <summary>
    /// Used for store balances of the ICOSA currency and of the owned buffalo and super start
    /// items.
    /// </summary>
    SIInapPurchaseModule m_siinap;
    PlayerInfo playerInfo;
    /// <summary>
    /// Currency ID for ICOSA, resolved once in Awake and read by currentBalance.
    /// </summary>
    string m_currencyId;

    /// <summary>
    /// Guards EnableEvents and DisableEvents so handlers are never added twice or removed when not
    /// added.
    /// </summary>
    bool m_eventsEnabled;

    /// <summary>
    /// First-in, first-out queue: MakeSegmentList fills it, and GetNextSegmentName removes from the
    /// front.
    /// </summary>
    List<string> m_segmentNames;

    /// <summary>
    /// Decremented once per coin event while positive, so it stops at zero.
    /// </summary>
    int m_crystalCountdown;
    /// <summary>
    /// Set by every ShieldEvent whether the shield turns on or off; ShieldAssistant clears it when
    /// the shield segment starts and hides the panel once it is set again.
    /// </summary>
    bool m_shieldTrigger;

    /// <summary>
    /// Read from m_gdm on every access, so a step saved by CompleteStep is seen at once by the
    /// coroutines polling this property.
    /// </summary>
    public FTEStep currentStep
    {
        get
        {
            return FTE_DISABLED ? FTEStep.Complete : (FTEStep)m_gdm.GetTutorialStep();
        }
    }

    /// <summary>
    /// Fetched from GameLogic on first access and cached; once non-null it is not fetched again.
    /// </summary>
    PlayerInfo m_playerInfo
    {
        get
        {
            if(playerInfo == null)
            {
                playerInfo = GameLogic.GetInstance().playerInfo;

            }
            return playerInfo;
        }
    }

    /// <summary>
    /// Stored in PlayerPrefs and defaults to 3 when unset. Each BuySuperstartAssistant run lowers
    /// it by one, and StartAssistant skips the BuySuperstart step at 0 or below, so starts at 3, 2
    /// and 1 show the assistant and the fourth completes the step.
    /// </summary>
    int m_superStartAssistentIntents
    {
        get
        {
            return PlayerPrefs.GetInt("superStartIntents", 3);
        }
        set
        {
            PlayerPrefs.SetInt("superStartIntents", value);
        }
    }

    /// <summary>
    /// Sums the ICOSA store balance and the player's coins.
    /// </summary>
    int currentBalance
    {
        get
        {
            return m_siinap.GetBalance(m_currencyId) + m_playerInfo.coins;
        }
    }

    /// <summary>
    /// Caches the singletons that every handler and coroutine below uses; Start depends on m_gdm
    /// being set here.
    /// </summary>
    void Awake()
    {
        m_gdm = GameLogic.GetInstance().gameDataManager;
        m_mapManager = MapManager.GetInstance();
        m_loc = LocalizationManager.GetInstance();
        m_tutorialPanel = newUIManager.GetInstance().GetIngameUI().GetMenu<TutorialPanel>();
        m_siinap = SIGManager.GetInstance().GetModule<SIInapPurchaseModule>();
        m_currencyId = GlobalFunctions.ConvertGameCurrencyToCurrencyID(CurrenciesType.ICOSA);
        m_segmentNames = new List<string>();
    }

    void Start()
    {
        if (FTE_DISABLED)
        {
            CompleteStep(FTEStep.Complete);
        }
        else
        {
            EnableEvents();
        }
    }

    void EnableEvents()
    {
        if (m_eventsEnabled == false)
        {
            EventServer.CoinCollectedEvent += CoinCollected;
            EventServer.ShieldEvent += ShieldEvent;
            EventServer.BuySeedForSpiritEvent += BuySeedForSpiritEvent;
            EventServer.GrownSeedEvent += BuyGrassEvent;
            EventServer.SpiritJumpEvent += SpiritJumpEvent;
            EventServer.AnimalMountStartEvent += AnimalMountStartEvent;
            EventServer.PowerUpExecuteEvent += PowerUpExecuteEvent;
            Soomla.Store.StoreEvents.OnItemPurchased += OnItemPurchased;
            m_eventsEnabled = true;
        }
    }

    void DisableEvents()
    {
        if (m_eventsEnabled == true)
        {
            EventServer.CoinCollectedEvent -= CoinCollected;
            EventServer.ShieldEvent -= ShieldEvent;
            EventServer.BuySeedForSpiritEvent -= BuySeedForSpiritEvent;
            EventServer.GrownSeedEvent -= BuyGrassEvent;
            EventServer.SpiritJumpEvent -= SpiritJumpEvent;
            EventServer.AnimalMountStartEvent -= AnimalMountStartEvent;
            EventServer.PowerUpExecuteEvent -= PowerUpExecuteEvent;
            Soomla.Store.StoreEvents.OnItemPurchased -= OnItemPurchased;
            m_eventsEnabled = false;
        }
    }

    /// <summary>
    /// Lowers m_crystalCountdown by one per coin event while it is above zero; the coin amount is
    /// not used.
    /// </summary>
    void CoinCollected(int coins)
    {
        int lane = (int)m_playerInfo.currentLane;

        if(m_crystalCountdown > 0)
        {
            m_crystalCountdown--;
        }
    }

    /// <summary>
    /// Buying the seed only hides the prompt; the step advances later, in BuyGrassEvent.
    /// </summary>
    public void BuySeedForSpiritEvent()
    {
        if(currentStep == FTEStep.BuyGrass)
        {
            m_tutorialPanel.HidePanel();
        }
    }

    public void BuyGrassEvent()
    {
        if (currentStep == FTEStep.BuyGrass)
        {
            CompleteStep(FTEStep.BuyGrass);
        }
    }

    /// <summary>
    /// Only the FINISHED phase completes the step; the earlier phases are ignored.
    /// </summary>
    void SpiritJumpEvent(StateGiftToSpirit.SpiritJumpPhase phase)
    {
        if (currentStep == FTEStep.SpiritJump && phase == StateGiftToSpirit.SpiritJumpPhase.FINISHED)
        {
            m_tutorialPanel.HidePanel();
            CompleteStep(FTEStep.SpiritJump);
        }
    }

    public void ShieldEvent(bool active)
    {
        m_shieldTrigger = true;
    }

    /// <summary>
    /// Any mount of any animal completes RideBuffalo while that step is current.
    /// </summary>
    public void AnimalMountStartEvent(AnimalSpirit animalSpirit, EventServer.MountType mountType)
    {
        if(currentStep == FTEStep.RideBuffalo)
        {
            m_tutorialPanel.HidePanel();
            CompleteStep(FTEStep.RideBuffalo);
        }
    }

    /// <summary>
    /// Only the SUPER_START power-up counts; other power-ups leave the step unchanged.
    /// </summary>
    public void PowerUpExecuteEvent(PowerUpType powerUp)
    {
        if (currentStep == FTEStep.UseSuperstart && powerUp == PowerUpType.SUPER_START)
        {
            m_tutorialPanel.HidePanel();
            CompleteStep(FTEStep.UseSuperstart);
        }
    }

    /// <summary>
    /// Buying either the base item or its level-1 upgrade counts. The second check reads
    /// currentStep again, so it sees any advance made by the first.
    /// </summary>
    public void OnItemPurchased(Soomla.Store.PurchasableVirtualItem pvi, string payload)
    {
        string itemId = pvi.ID;

        if(currentStep == FTEStep.UpgradeBuffalo)
        {
            if (itemId == GlobalFunctions.ConvertAnimalSpiritToAnimalID(AnimalSpirit.BUFFALO) ||
                itemId == GlobalFunctions.ConvertAnimalToUpgradeID((int)AnimalSpirit.BUFFALO, 1))
            {
                m_tutorialPanel.HidePanel();
                CompleteStep(FTEStep.UpgradeBuffalo);
            }
        }

        if (currentStep == FTEStep.BuySuperstart)
        {
            if (itemId == GlobalFunctions.ConvertPowerUpToPowerUpID(PowerUpType.SUPER_START) || itemId == GlobalFunctions.ConvertPowerUpToUpgradeID((int)PowerUpType.SUPER_START, 1))
            {
                m_tutorialPanel.HidePanel();
                CompleteStep(FTEStep.BuySuperstart);
            }
        }
    }

    // 
    // Gameplay related logic
    //

    public bool ShouldSelectCharacter()
    {
        // These gates compare the underlying FTEStep values, so each threshold covers every step
        // declared before or after it, and reordering the enum changes what they allow.
        return currentStep <= FTEStep.CharacterSelection;
    }

    public bool ShouldStopMissions()
    {
        return currentStep <= FTEStep.FirstMission;
    }

    public bool ShouldRespawn()
    {
        // The debug segment loader forces respawning at any step.
        return currentStep <= FTEStep.FirstMission || DebugSegmentLoader.isEnabled;
    }

    public bool CanSpeedup()
    {
        return currentStep > FTEStep.FirstMission;
    }

    public bool CanDisplayEndGameMenu()
    {
        return currentStep > FTEStep.FirstMission;
    }

    public bool CanScorePoints()
    {
        return currentStep >= FTEStep.CollectToBuyGrass;
    }

    public bool CanDisplaySummaryScreenDropIn()
    {
        // The summary drop-in is hidden only during BuyGrass; every other step allows it.
        return (currentStep != FTEStep.BuyGrass);
    }

    public bool ShouldPulseSummaryScreenDropIn()
    {
        return (currentStep == FTEStep.SpiritJump);
    }

    public bool CanMakePurchases()
    {
        return currentStep >= FTEStep.BuyGrass;
    }

    public bool CanDisplayStore()
    {
        return currentStep > FTEStep.BuyGrass;
    }

    public bool CanDisplayInGamePowerups()
    {
        return currentStep >= FTEStep.UseSuperstart;
    }

    public bool CanDisplayAds()
    {
        return currentStep > FTEStep.SpiritJump;
    }

    /// <summary>
    /// Pops the front of the queue, or returns null once MakeSegmentList's entries are used up.
    /// </summary>
    public string GetNextSegmentName()
    {
        string nextSegment = null;

        if (m_segmentNames.Count > 0)
        {
            nextSegment = m_segmentNames[0];
            m_segmentNames.RemoveAt(0);
        }

        return nextSegment;
    }

    /// <summary>
    /// Completes whatever step is current, unless the saved data already flags the tutorial as
    /// complete.
    /// </summary>
    public void CompleteStep()
    {
        if(!m_gdm.GetTutorialComplete())
        {
            CompleteStep(currentStep);
        }
    }

    /// <summary>
    /// Passing Complete saves it directly. Any other step saves step + 1 only when the step is not
    /// ahead of the current one: with current X, CompleteStep(X) stores X + 1, while CompleteStep(X
    /// + 1) changes nothing.
    /// </summary>
    public void CompleteStep(FTEStep step)
    {
        if (step == FTEStep.Complete)
        {
            m_gdm.LoadTutorialStep((int)step);
        }
        else if(step <= currentStep)
        {
            m_gdm.LoadTutorialStep((int)(step + 1));
        }

        // Reaching Complete by either path sets the completion flag and removes the event
        // handlers; the save below runs in every case.
        if (currentStep == FTEStep.Complete)
        {
            m_gdm.SetTutorialComplete(true);
            DisableEvents();
        }

        m_gdm.SaveData();
    }

    /// <summary>
    /// Rewinds only to UseSuperstart, not to the first step, clears the completion flag, saves, and
    /// subscribes the handlers again.
    /// </summary>
    public void Reset()
    {
        m_gdm.LoadTutorialStep((int)FTEStep.UseSuperstart);
        m_gdm.SetTutorialComplete(false);
        m_gdm.SaveData();
        EnableEvents();
    }

    //
    // Assistant logic
    //

    public void StartInGameAssistant(bool dropin=true)
    {
        // The segment queue is rebuilt only on a drop-in start, so a start with dropin false
        // leaves any remaining queued segments in place.
        if(dropin)
        {
            MakeSegmentList();
        }

        StartAssistant(true, dropin);
    }

    public void StartMenuAssistant()
    {
        StartAssistant(false);
    }

    /// <summary>
    /// Stops any running routine and hides the panel first, so at most one assistant chain runs
    /// from here; the debug segment loader disables assistants entirely.
    /// </summary>
    void StartAssistant(bool ingame, bool dropin=false)
    {
        StopAssistant();

        if(DebugSegmentLoader.isEnabled)
        {
            return;
        }

        IEnumerator routine = null;

        // Most steps have only an in-game routine and BuyGrass has only a menu routine, so a start
        // in the other context leaves routine null and nothing runs.
        switch(currentStep)
        {
            case FTEStep.FirstRun:
                if (ingame) routine = FirstRunAssistant(true);
                break;
            case FTEStep.Jump:
                if (ingame) routine = JumpAssistant(true);
                break;
            case FTEStep.Duck:
                if (ingame) routine = DuckAssistant(true);
                break;
            case FTEStep.Grinding:
                if (ingame) routine = GrindingAssistant(true);
                break;
            case FTEStep.Shield:
                if (ingame) routine = ShieldAssistant(true);
                break;
            case FTEStep.FirstMission:
                if (ingame) routine = FirstMissionAssistant(true);
                break;
            case FTEStep.CollectToBuyGrass:
                if (ingame) routine = CollectToBuyGrassAssistant(dropin);
                break;
            case FTEStep.BuyGrass:
                if (!ingame) routine = BuyGrassMenuAssistant();
                break;
            case FTEStep.SpiritJump:
                if (ingame) routine = SpiritJumpAssistant(dropin);
                break;
            case FTEStep.RideBuffalo:
                if (ingame) routine = RideBuffaloAssistant(dropin);
                break;
            case FTEStep.UpgradeBuffalo:
                // If the buffalo or its level-1 upgrade is already owned, the step completes and
                // StartAssistant recurses to start the following step's assistant.
                if(m_siinap.GetBalance(GlobalFunctions.ConvertAnimalSpiritToAnimalID(AnimalSpirit.BUFFALO)) > 0
                   || m_siinap.GetBalance(GlobalFunctions.ConvertAnimalToUpgradeID((int)AnimalSpirit.BUFFALO, 1)) > 0)
                {
                    CompleteStep(FTEStep.UpgradeBuffalo);
                    StartAssistant(ingame, dropin);
                    return;
                }
                else
                {
                    if (ingame) routine = UpgradeBuffaloAssistant(dropin);
                    if (!ingame) routine = UpgradeBuffaloMenuAssistant();
                }
                break;
            case FTEStep.BuySuperstart:
                // Skipped when the reminder count is used up or a super start item is already
                // owned; it then completes and recurses like UpgradeBuffalo.
                if (m_superStartAssistentIntents <= 0
                    || m_siinap.GetBalance(GlobalFunctions.ConvertPowerUpToPowerUpID(PowerUpType.SUPER_START)) > 0
                    || m_siinap.GetBalance(GlobalFunctions.ConvertPowerUpToUpgradeID((int)PowerUpType.SUPER_START, 1)) > 0)
                {
                    CompleteStep(FTEStep.BuySuperstart);
                    StartAssistant(ingame, dropin);
                    return;
                }
                else
                {
                    if (ingame) routine = BuySuperstartAssistant(dropin);
                    if (!ingame) routine = BuySuperstartMenuAssistant();
                }
                break;
            case FTEStep.UseSuperstart:
                // Nothing starts unless GameLogic offers super start, and the routine runs only
                // for a drop-in in-game start.
                if(!GameLogic.GetInstance().CanOfferSuperStart())
                {
                    return;
                }
                if (ingame && dropin) routine = UseSuperstartAssistant(dropin);
                break;
        }

        if(routine != null)
        {
            StartCoroutine(routine);
        }
    }

    /// <summary>
    /// StopAllCoroutines stops every coroutine on this component, including chained assistants
    /// started from inside other assistants.
    /// </summary>
    public void StopAssistant()
    {
        Hide();
        StopAllCoroutines();
    }

    public void Hide()
    {
        m_tutorialPanel.HidePanel();
        m_tutorialPanel.DisableAllArrows();
    }

    public void PauseAssistant()
    {

    }

    public void ResumeAssistant()
    {

    }

    /// <summary>
    /// Queues the name of every tutorial segment whose step has not yet passed. With steps declared
    /// in the order checked here, a current step of Grinding queues Grinding, Shield, the first
    /// mission segment and Blank, while a step past FirstMission leaves the queue empty.
    /// </summary>
    void MakeSegmentList()
    {
        m_segmentNames.Clear();

        if (currentStep <= FTEStep.FirstRun)        m_segmentNames.Add(FirstRunSegmentName);
        if (currentStep <= FTEStep.Jump)            m_segmentNames.Add(JumpSegmentName);
        if (currentStep <= FTEStep.Duck)            m_segmentNames.Add(DuckSegmentName);
        if (currentStep <= FTEStep.Grinding)        m_segmentNames.Add(GrindingSegmentName);
        if (currentStep <= FTEStep.Shield)           m_segmentNames.Add(ShieldSegmentName);
        if (currentStep <= FTEStep.FirstMission)
        {
            m_segmentNames.Add(FirstMissionSegmentName);
            m_segmentNames.Add(BlankSegmentName);
        }
    }

    //
    // Specific in-game chain logic
    //

    IEnumerator FirstRunAssistant(bool dropin)
    {
        // Waits 4 seconds, shows the start message for 3, and waits 2 more before prompting.
        yield return new WaitForSeconds(4);

        m_tutorialPanel.DisplayMessageLocalized("FTE.FirstRunStart", 3);

        yield return new WaitForSeconds(2);

        int leftCount = 0;
        int rightCount = 0;

        // Runs once per frame over positions in the current segment: below 15, or with no segment
        // name, it prompts left while the lane value is 0 or more, or until one left prompt has
        // been shown; from 15 to 30 it does nothing; from 30 to 105 it prompts right while the
        // lane value is 0 or less, or until one right prompt has been shown; past 105 it ends.
        while (true)
        {
            if (string.IsNullOrEmpty(MapManager.currentSegment.name) || m_mapManager.GetCurrentSegmentPosition() < 15.0f)
            {
                if ((int)m_playerInfo.currentLane >= 0 || leftCount == 0)
                {
                    if (!m_playerInfo.isDead)
                    {
                        m_tutorialPanel.SwipeLeft();
                        yield return new WaitForSeconds(1.5f);
                        leftCount++;
                    }
                }
            }
            else
            {
                // Each prompt is followed by a 1.5-second wait, and no prompt is shown while the
                // player is dead.
                if (m_mapManager.GetCurrentSegmentPosition() < 30.0f)
                {
                    //do nothing
                }
                else if (m_mapManager.GetCurrentSegmentPosition() < 105.0f)
                {
                    if ((int)m_playerInfo.currentLane <= 0 || rightCount == 0)
                    {
                        if (!m_playerInfo.isDead)
                        {
                            m_tutorialPanel.SwipeRight();
                            yield return new WaitForSeconds(1.5f);
                            rightCount++;
                        }
                    }
                }
                else
                {
                    break;
                }
            }
            yield return null;
        }

        // Completes FirstRun and chains to the jump coroutine on the same component.
        CompleteStep(FTEStep.FirstRun);

        StartCoroutine(JumpAssistant(false));
    }

    IEnumerator JumpAssistant(bool dropin)
    {
        //Wait for jump segment
        while (MapManager.currentSegment.name != JumpSegmentName)
        {
            yield return null;
        }

        // Holds the previous frame's position, so each prompt fires only on the frame the position
        // crosses 60 or 110; for example 58 then 61 fires once. A crossing while the player is
        // dead shows no prompt and is not retried.
        float currentDistance = 0f;

        while (true)
        {
            if (currentDistance < 60.0f && m_mapManager.GetCurrentSegmentPosition() >= 60.0f)
            {
                if (!m_playerInfo.isDead)
                {
                    m_tutorialPanel.SwipeUp();
                    yield return new WaitForSeconds(1.5f);
                }
            }
            else if (currentDistance < 110.0f && m_mapManager.GetCurrentSegmentPosition() >= 110.0f)
            {
                if (!m_playerInfo.isDead)
                {
                    m_tutorialPanel.SwipeUp();
                    yield return new WaitForSeconds(1.5f);
                }
            }
            else if (m_mapManager.GetCurrentSegmentPosition() > 140.0f)
            {
                break;
            }

            // Updated after any 1.5-second wait, so the next comparison starts from the position
            // reached by then.
            currentDistance = m_mapManager.GetCurrentSegmentPosition();

            yield return null;
        }

        CompleteStep(FTEStep.Jump);

        StartCoroutine(DuckAssistant(false));
    }

    /// <summary>
    /// Same crossing logic as JumpAssistant, with downward swipes, and then it chains to grinding.
    /// </summary>
    IEnumerator DuckAssistant(bool dropin)
    {
        //Wait for duck segment
        while (MapManager.currentSegment.name != DuckSegmentName)
        {
            yield return null;
        }

        float currentDistance = 0f;

        while (true)
        {
            if (currentDistance < 60.0f && m_mapManager.GetCurrentSegmentPosition() >= 60.0f)
            {
                if(!m_playerInfo.isDead)
                {
                    m_tutorialPanel.SwipeDown();
                    yield return new WaitForSeconds(1.5f);
                }
            }
            else if (currentDistance < 110.0f && m_mapManager.GetCurrentSegmentPosition() >= 110.0f)
            {
                if (!m_playerInfo.isDead)
                {
                    m_tutorialPanel.SwipeDown();
                    yield return new WaitForSeconds(1.5f);
                }
            }
            else if (m_mapManager.GetCurrentSegmentPosition() > 140.0f)
            {
                break;
            }

            currentDistance = m_mapManager.GetCurrentSegmentPosition();

            yield return null;
        }

        CompleteStep(FTEStep.Duck);

        StartCoroutine(GrindingAssistant(false));
    }

    IEnumerator GrindingAssistant(bool dropin)
    {
        if (dropin) yield return new WaitForSeconds(5);

        m_tutorialPanel.DisplayMessageLocalized("FTE.GrindLeft", 2.0f);

        // Unlike the other waits, this prompts left every 1.5 seconds until the grinding segment
        // starts.
        while (MapManager.currentSegment.name != GrindingSegmentName)
        {
            m_tutorialPanel.SwipeLeft();
            yield return new WaitForSeconds(1.5f);
        }

        bool grindMessage = false;

        float currentDistance = 0f;

        // Below 50 it prompts left until the player is on the left rail; from 50 to 125 it shows
        // the grind-right message once and then prompts right until the player is on the right
        // rail; at 125 or more it ends.
        while (true)
        {
            if (currentDistance < 50.0f)
            {
                if (!m_playerInfo.isDead && m_playerInfo.currentLane != PlayerInfo.Path.LeftRail)
                {
                    m_tutorialPanel.SwipeLeft();
                    yield return new WaitForSeconds(1.5f);
                }
            }
            else if (currentDistance < 125.0f)
            {
                if (!m_playerInfo.isDead)
                {
                    if (!grindMessage)
                    {
                        m_tutorialPanel.DisplayMessageLocalized("FTE.GrindRight", 2.0f);
                        grindMessage = true;
                    }
                    if (m_playerInfo.currentLane != PlayerInfo.Path.RightRail)
                    {
                        m_tutorialPanel.SwipeRight();
                        yield return new WaitForSeconds(1.5f);
                    }
                }
            }
            else
            {
                break;
            }

            currentDistance = m_mapManager.GetCurrentSegmentPosition();

            yield return null;
        }

        CompleteStep(FTEStep.Grinding);

        StartCoroutine(ShieldAssistant(false));
    }

    IEnumerator ShieldAssistant(bool dropin)
    {
        //Wait for shield segment
        while (MapManager.currentSegment.name != ShieldSegmentName)
        {
            yield return null;
        }

        // Cleared on segment entry so only a shield event inside this segment hides the prompt.
        m_shieldTrigger = false;

        float currentDistance = 0f;

        while (true)
        {
            // While the previous position is below 40 and the current one is at least 30, the
            // message and double-tap prompt are sent again every frame, with no wait. Once the
            // previous position reaches 40, and up to 90, they are hidden after a shield event.
            if (currentDistance < 40.0f && m_mapManager.GetCurrentSegmentPosition() >= 30.0f)
            {
                m_tutorialPanel.DisplayMessageLocalized("FTE.ShieldStart", 2.0f);
                m_tutorialPanel.DoubleTap();
            }
            else if (currentDistance < 90.0f)
            {
                if (m_shieldTrigger == true)
                {
                    m_tutorialPanel.HidePanel();
                }
            }
            else
            {
                break;
            }

            currentDistance = m_mapManager.GetCurrentSegmentPosition();

            yield return null;
        }

        m_tutorialPanel.DisplayMessageLocalized("FTE.ShieldCompleted", 2.0f);

        yield return new WaitForSeconds(3.0f);

        CompleteStep(FTEStep.Shield);

        StartCoroutine(FirstMissionAssistant(false));
    }

    IEnumerator FirstMissionAssistant(bool dropin)
    {
        if (dropin) yield return new WaitForSeconds(5);

        m_tutorialPanel.DisplayMessageLocalized("FTE.FirstMissionStart", 2.0f);

        //Wait for first mission segment
        while (MapManager.currentSegment.name != FirstMissionSegmentName)
        {
            yield return null;
        }

        // Formatted into the localized mission text; completion does not count crystals and
        // depends only on reaching the blank segment.
        int requestedCrystals = 10;

        m_tutorialPanel.DisplayMessage(string.Format(m_loc.GetText("FTE.FirstMissionCrystals"), requestedCrystals), 3.0f);

        //Wait for the end of the first mission segment
        while (MapManager.currentSegment.name != BlankSegmentName)
        {
            yield return null;
        }

        m_tutorialPanel.DisplayMessageLocalized("FTE.FirstMissionCrystalsCompleted", 2.0f);
        yield return new WaitForSeconds(2.0f);

        m_tutorialPanel.DisplayMessageLocalized("FTE.FirstMissionCompleted", 2.0f);
        yield return new WaitForSeconds(2.0f);

        CompleteStep(FTEStep.FirstMission);

        StartCoroutine(CollectToBuyGrassAssistant(false));
    }

    /// <summary>
    /// Polls the balance every frame and completes the step once it covers GRASS_PRICE; this
    /// coroutine does not chain into another.
    /// </summary>
    IEnumerator CollectToBuyGrassAssistant(bool dropin)
    {
        if (dropin) yield return new WaitForSeconds(5);

        //break out once the player can afford the grass.
        while (currentBalance < GRASS_PRICE)
        {
            yield return null;
        }

        CompleteStep(FTEStep.CollectToBuyGrass);

        yield return new WaitForSeconds(4);
    }

    /// <summary>
    /// Waits for BuyGrassEvent to advance the step, then shows the completion message 3 seconds
    /// later.
    /// </summary>
    IEnumerator BuyGrassMenuAssistant()
    {
        m_tutorialPanel.DisplayMessageLocalized("FTE.BuyGrassStart", 3f);

        while(currentStep == FTEStep.BuyGrass)
        {
            yield return null;
        }

        yield return new WaitForSeconds(3f);

        m_tutorialPanel.DisplayMessageLocalized("FTE.BuyGrassCompleted", 3f);
    }

    /// <summary>
    /// The step is completed by SpiritJumpEvent; this only waits for that, pauses 5 seconds, and
    /// chains to RideBuffaloAssistant.
    /// </summary>
    IEnumerator SpiritJumpAssistant(bool dropin)
    {
        if (dropin) yield return new WaitForSeconds(5);

        while (currentStep == FTEStep.SpiritJump)
        {
            yield return null;
        }

        yield return new WaitForSeconds(5f);

        StartCoroutine(RideBuffaloAssistant(false));
    }

    IEnumerator RideBuffaloAssistant(bool dropIn)
    {
        if (dropIn) yield return new WaitForSeconds(5);

        m_tutorialPanel.DisplayMessageLocalized("FTE.RideBuffaloStart", 3f);

        while (currentStep == FTEStep.RideBuffalo)
        {
            yield return null;
        }

        m_tutorialPanel.DisplayMessageLocalized("FTE.RideBuffaloCompleted", 3f);
    }

    /// <summary>
    /// Shows the prompt only; OnItemPurchased completes the step.
    /// </summary>
    IEnumerator UpgradeBuffaloAssistant(bool dropin)
    {
        if (dropin) yield return new WaitForSeconds(5);

        m_tutorialPanel.DisplayMessageLocalized("FTE.UpgradeBuffaloStart", 3f);
    }

    IEnumerator UpgradeBuffaloMenuAssistant()
    {
        m_tutorialPanel.DisplayMessageLocalized("FTE.UpgradeBuffaloNow", 3f);

        while (currentStep == FTEStep.UpgradeBuffalo)
        {
            yield return null;
        }

        m_tutorialPanel.DisplayMessageLocalized("FTE.UpgradeBuffaloCompleted", 3f);
    }

    /// <summary>
    /// The decrement comes after the optional 5-second wait, so a StopAssistant during that wait
    /// leaves the count unchanged.
    /// </summary>
    IEnumerator BuySuperstartAssistant(bool dropin)
    {
        if (dropin) yield return new WaitForSeconds(5);

        //break out once this assistant has been displayed 3 times - just to remind user that superStart is available in-game
        m_superStartAssistentIntents--;
    }

    /// <summary>
    /// The prompt appears only if the player can afford super start, but the completion message
    /// still waits for the step to advance.
    /// </summary>
    IEnumerator BuySuperstartMenuAssistant()
    {
        if(SIGManager.purchaseModule.CanAfford(GlobalFunctions.ConvertPowerUpToPowerUpID(PowerUpType.SUPER_START)) == true)
        {
            m_tutorialPanel.DisplayMessageLocalized("FTE.BuySuperstartNow", 3f);
        }
        while (currentStep == FTEStep.BuySuperstart)
        {
            yield return null;
        }

        m_tutorialPanel.DisplayMessageLocalized("FTE.BuySuperstartCompleted", 3f);
    }

    /// <summary>
    /// The start message is skipped during spirit runs; PowerUpExecuteEvent completes the step, and
    /// this then hides the panel and shows the completion message 5 seconds later.
    /// </summary>
    IEnumerator UseSuperstartAssistant(bool dropin)
    {
        yield return new WaitForSeconds(5f - 0.1f); // to kill flicker of tutorial panel

        if( GameLogic.GetInstance().IsSpiritRun() == false )
        {
            m_tutorialPanel.DisplayMessageLocalized("FTE.UseSuperstarStart", 4f - 0.1f); // to kill flicker of tutorial panel
        }
        while (currentStep == FTEStep.UseSuperstart)
        {
            yield return null;
        }

        m_tutorialPanel.HidePanel();

        yield return new WaitForSeconds(5f);

        m_tutorialPanel.DisplayMessageLocalized("FTE.UseSuperstarCompleted", 3f);
        yield return new WaitForSeconds(2f);
    }
}
