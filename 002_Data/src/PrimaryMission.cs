/*
 * Models one primary mission: an ordered list of requirement missions, finished one at a time,
 * followed by a spirit to reach on a given map. Init picks the first unfinished requirement and
 * activates it. OnMissionComplete then activates the next one, and once all are done
 * CheckPrimaryMission can report success on the spirit map. Finish claims the rewards and raises
 * the crystal event.
 */
using UnityEngine;
using System.Collections.Generic;

public class PrimaryMission : IMissionCompleted
{
    /// <summary>
    /// Key of the active requirement, or -1 once every requirement is done.
    /// </summary>
    int m_activeReq;
    bool m_areCompletedAllRequeriments;
    int m_index;
    public int index
    {
        get { return m_index; }
    }
    bool m_isCompleted;
    public bool isCompleted
    {
        get { return m_isCompleted; }
        set { m_isCompleted = value; }
    }
    AnimalSpirit m_animalSpirit;
    public AnimalSpirit animalSpirit
    {
        get { return m_animalSpirit; }
    }
    Reward m_reward;
    public Reward reward
    {
        get { return m_reward; }
    }
    SortedList<int, GenericMission> m_requirementsList;
    public SortedList<int, GenericMission> requirements
    {
        get { return m_requirementsList; }
    }
    int m_segmentsToSpirit;
    public int segmentsToSpirit
    {
        get { return m_segmentsToSpirit; }
    }
    float m_distanceFromSpirit;
    public float spiritDistance
    {
        get { return m_distanceFromSpirit; }
        set { m_distanceFromSpirit = value; }
    }
    int m_giftTime;
    public int GiftTime
    {
        get { return m_giftTime; }
    }

    int m_giftAmount;
    public int GiftAmount
    {
        get { return m_giftAmount; }
    }

    int m_giftCost;
    public int GiftCost
    {
        get { return m_giftCost; }
    }

    int m_grownCost;
    public int GrownCost
    {
        get { return m_grownCost; }
    }

    MapType m_SpiritMap;
    public MapType spiritMap
    {
        get { return m_SpiritMap; }
    }

    ItemManager itemManager;
    /// <summary>
    /// Looked up from GameLogic on first use and cached.
    /// </summary>
    ItemManager m_itemManager
    {
        get
        {
            if (itemManager == null)
            {
                itemManager = GameLogic.GetInstance().GetComponent<ItemManager>();
            }

            return itemManager;
        }
    }

    public PrimaryMission(int index, AnimalSpirit animalSpirit, Reward reward, SortedList<int, GenericMission> requirementsList, int segments, int giftAmount, int giftCost, int grownCost, int giftTime, MapType spiritMap)
    {
        m_index = index;
        m_animalSpirit = animalSpirit;
        m_reward = reward;
        m_requirementsList = requirementsList;
        // Each requirement gets this mission as its parent, the role MissionsHandler takes for
        // secondary missions.
        SetParentToRequirements(m_requirementsList);
        m_segmentsToSpirit = segments;
        m_distanceFromSpirit = 999999.0f;
        m_giftAmount = giftAmount;
        m_giftCost = giftCost;
        m_grownCost = grownCost;
        m_giftTime = giftTime;
        m_SpiritMap = spiritMap;
    }

    void SetParentToRequirements(SortedList<int, GenericMission> requirements)
    {
        foreach (KeyValuePair<int, GenericMission> pair in requirements)
        {
            pair.Value.parent = this;
        }
    }

    public void Init()
    {
        if (requirements != null && requirements.Count > 0)
        {
            bool someRequirementFound = false;
            int i = 0;

            // The SortedList is indexed here by key, so the walk expects keys 0 to Count-1. For
            // example, with keys 0 to 2 and key 0 done, requirement 1 becomes active. If every
            // requirement is done, or there are none, nothing is activated and the active key
            // becomes -1.
            while (!someRequirementFound && i < requirements.Count)
            {
                if (!requirements[i].isCompleted)
                {
                    m_activeReq = i;
                    someRequirementFound = true;
                }
                else
                {
                    i++;
                }
            }

            if (someRequirementFound)
            {
                requirements[i].ActivateMission();
            }
            else
            {
                m_areCompletedAllRequeriments = true;
                m_activeReq = -1;
            }
        }
        else
        {
            m_areCompletedAllRequeriments = true;
            m_activeReq = -1;
        }
    }

    public int GetActiveIndex()
    {
        // With every requirement done this returns the count instead of -1, for example 3 for
        // three requirements, which sits one past the last key.
        if (m_activeReq <= -1)
            return requirements.Count;
        return m_activeReq;
    }

    public GenericMission GetActiveMission()
    {
        if (m_areCompletedAllRequeriments)
            return null;

        return m_requirementsList[m_activeReq];
    }

    public void Finish()
    {
        // Rewards are claimed before the crystal event fires.
        ClaimRewards();
        ObjetiveCompleted();
        EventServer.CrystalCollected();

        //Ask for app rating
        if (animalSpirit == AnimalSpirit.EAGLE)
        {
            GameLogic.GetInstance().gameDataManager.SetAppReviewRequest(1);
        }
    }

    public bool CheckPrimaryMission()
    {
        return CheckPrimaryMission(spiritMap);
    }

    public bool CheckPrimaryMission(MapType type)
    {
        // True only on the spirit's map, while the mission is not yet completed and after all its
        // requirements are done.
        if (spiritMap == type && !isCompleted && m_areCompletedAllRequeriments)
        {
            return true;
        }

        return false;
    }

    void IPhoneAchievements()
    {
    }

    void AndroidAchievements()
    {
    }

    void ClaimRewards()
    {
        // The mission's own reward is skipped once ItemManager reports max level, while the
        // current level's rewards are claimed either way when a list is returned.
        if (!GameLogic.GetInstance().GetComponent<ItemManager>().MaxLevel())
            if (reward != null)
                reward.Claim();

        List<Reward> rewardList = m_itemManager.GetRewardsForCurrentLevel();
        if (rewardList != null)
        {
            for (int i = 0; i < rewardList.Count; i++)
            {
                rewardList[i].Claim();
            }
        }
    }

    void ObjetiveCompleted()
    {
    }

    public string GetTitleText()
    {
        string missionTitle = null;

        // Concatenating onto null yields just the upper-cased localized text.
        missionTitle += LocalizationManager.GetInstance().GetText("MissionCompleted").ToUpper();

        return missionTitle;
    }

    public void OnMissionComplete(GenericMission mission)
    {
        // The error is only logged; the mission still advances.
        if (!requirements[mission.index].isCompleted)
        {
            Debug.LogError("Unknown error. Called OnCompleteMission from a mission not completed!");
        }

        // The next requirement is the one keyed one above the finished one. After the last, the
        // mission records that all requirements are done, and the state is saved either way.
        if (mission.index + 1 < requirements.Count)
        {
            m_activeReq++;
            requirements[mission.index + 1].ActivateMission();
        }
        else
        {
            m_activeReq = -1;
            m_areCompletedAllRequeriments = true;
        }
        GameLogic.GetInstance().GetComponent<MissionsHandler>().SaveMissions();
    }
}
