/*
 * Handles social-service quest events. It shows the quest button only while connected and opens
 * the quest UI on click. On quest completion it reads the quest data as JSON and grants each
 * crystal reward it finds. Handlers stay subscribed from Start until destroy, so each one first
 * checks that the component is enabled.
 */
using UnityEngine;

public class GooglePlayQuests : MonoBehaviour
{
    /// <summary>
    /// Key names looked up in completed-quest JSON; each maps to one in-game currency.
    /// </summary>
    public const string RewardWarriorCrystals = "warrior_crystals";
    public const string RewardHeartCrystals = "heart_crystals";
    public const string RewardVisionCrystals = "vision_crystals";
    public const string RewardBlackCrystals = "black_crystals";

    public GameObject   QuestButton;

    // Use this for initialization
    void Start()
    {
        // Attach this handle since the launch.
        EventServer.QuestAcceptedEvent += OnQuestAccepted;
        EventServer.QuestCompletedEvent += OnQuestCompleted;
    }

    void OnDestroy()
    {
        EventServer.QuestAcceptedEvent -= OnQuestAccepted;
        EventServer.QuestCompletedEvent -= OnQuestCompleted;
    }

    // Update is called once per frame
    void Update()
    {
        RefreshUI();
    }

    void RefreshUI()
    {
        QuestButton.SetActive(SISocialManager.Instance.IsConnected());
    }

    /// <summary>
    /// Only the enabled check is performed; an accepted quest changes nothing here.
    /// </summary>
    void OnQuestAccepted(string questId)
    {
        if (!enabled)
        {
            return;
        }
    }

    void OnQuestCompleted(string questData)
    {
        if (!enabled)
        {
            return;
        }
        // Parses the completion payload; each reward key below is checked independently, so one
        // quest can grant several currencies.
        JSONObject json = new JSONObject(questData, -2, false, false);
        if (json.HasField(RewardWarriorCrystals))
        {
            // The JSON number is truncated to int, e.g. 2.9 grants 2; zero or negative amounts
            // grant nothing.
            int crystals = (int)json[RewardWarriorCrystals].n;
            if (crystals > 0)
            {
                print("Quest Claim Warrior Crystals: " + crystals);
                // Warrior crystals are credited as the ICOSA currency.
                SIGManager.purchaseModule.GiveProduct(GlobalFunctions.ConvertGameCurrencyToCurrencyID(CurrenciesType.ICOSA), crystals);
            }
        }
        if (json.HasField(RewardHeartCrystals))
        {
            int crystals = (int)json[RewardHeartCrystals].n;
            if (crystals > 0)
            {
                print("Quest Claim Heart Crystals: " + crystals);
                // Heart crystals are credited as the OCTA currency.
                SIGManager.purchaseModule.GiveProduct(GlobalFunctions.ConvertGameCurrencyToCurrencyID(CurrenciesType.OCTA), crystals);
            }
        }
        if (json.HasField(RewardVisionCrystals))
        {
            int crystals = (int)json[RewardVisionCrystals].n;
            if (crystals > 0)
            {
                print("Quest Claim Vision Crystals: " + crystals);
                // Vision crystals are credited as the TETRA currency.
                SIGManager.purchaseModule.GiveProduct(GlobalFunctions.ConvertGameCurrencyToCurrencyID(CurrenciesType.TETRA), crystals);
            }
        }
        if (json.HasField(RewardBlackCrystals))
        {
            int crystals = (int)json[RewardBlackCrystals].n;
            if (crystals > 0)
            {
                print("Quest Claim Black Crystals: " + crystals);
                // Black crystals are credited as the PREMIUM currency.
                SIGManager.purchaseModule.GiveProduct(GlobalFunctions.ConvertGameCurrencyToCurrencyID(CurrenciesType.PREMIUM), crystals);
            }
        }
    }

    // Called when the player clicks the quest button
    public void OnQuestClick()
    {
        if (SISocialManager.Instance.IsConnected())
        {
            SISocialManager.Instance.ShowQuestUI();
        }
    }
}
