/*
 * Keeps every primary and secondary mission keyed by index, as LoadDataManager pushes them in
 * through the Load methods, and tracks one current primary mission plus a list of current
 * secondary missions. Completing a mission walks forward through the keys to the next unfinished
 * one, makes it current, flags the set as new and saves through SaveDataManager. Initialize must
 * run before use, since it creates the lists that the loads fill. Saving also runs on the
 * application exit event while the component is enabled.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MissionsHandler : MonoBehaviour, IMissionCompleted {

    bool m_isNewSet;//UI to show "New Missions" text
    public bool isNewSet
    {
        get { return m_isNewSet; }
        set { m_isNewSet = value; }
    }

    /// <summary>
    /// The search loops bound their walk by Count but read by key, so keys are expected to run from
    /// 0 to Count-1.
    /// </summary>
    SortedList<int, PrimaryMission> m_allPrimaryMList;
    SortedList<int, GenericMission> m_allSecondaryMList;

    PrimaryMission m_currentPrimaryMision;
    List<GenericMission> m_currentSecondaryMissionList;

    #region Init Handler

    public void Initialize()
    {
        // Order matters: the lists must exist before LoadDataManager calls back into
        // LoadPrimaryMission and LoadSecondaryMission, and the current missions must be set before
        // CheckCompletedMissions reads the current primary index.
        InitVariables();
        InitMissions();
        LoadAllMissions();
        LoadCurrentMissions();//The current missions: usually the first ones, otherwise will be loaded from saved data
        CheckCompletedMissions();//To avoid completed missions that are not completed due bugs
    }

    void InitVariables()
    {
        m_allPrimaryMList = new SortedList<int, PrimaryMission>();
        m_allSecondaryMList = new SortedList<int, GenericMission>();
    }

    #endregion

    #region Init Missions

    public void InitMissions()
    {
        // Clears only the current selection; the full mission lists keep their contents.
        isNewSet = true;
        m_currentPrimaryMision = null;
        m_currentSecondaryMissionList = new List<GenericMission>();
    }

    #endregion

    /// <summary>
    /// Check the current missions and fix issues if there were not correctly saved
    /// </summary>
    public void ReloadMissions()
    {
        // Finds a successor if the saved primary mission is already completed, then marks
        // everything before the current missions as completed again.
        CheckForNewMissions();
        CheckCompletedMissions();
    }

    #region Load Missions

    void LoadAllMissions()
    {
        GameLogic.GetInstance().GetComponent<LoadDataManager>().LoadMissions();
    }

    public void LoadPrimaryMission(int index, PrimaryMission mission)
    {
        // A duplicate key is ignored, so the first mission loaded for an index is kept.
        if (!m_allPrimaryMList.ContainsKey(index))
            m_allPrimaryMList.Add(index, mission);
    }

    public void LoadSecondaryMission(int index, GenericMission mission)
    {
        if (!m_allSecondaryMList.ContainsKey(index))
            m_allSecondaryMList.Add(index, mission);
    }

    void LoadCurrentMissions()
    {
        if (!GameLogic.GetInstance().GetComponent<LoadDataManager>().LoadCurrentMissions())
        {
            // With no saved current missions, play starts from primary key 0 and secondary keys 0
            // and 1, and the new set is saved.
            CreatePrimaryMissions();
            CreateSecondaryMissions();
        }
        else
            CheckForNewMissions();//I'll check if there is a new mission to add(used when we add any new mission)
    }

    public void LoadCurrentPrimaryMission(int index)
    {
        m_currentPrimaryMision = m_allPrimaryMList[index];
    }

    public void LoadCurrentSecondaryMission(int indexGlobal)
    {
        // Unlike ChangeSecondaryMission, this restores a saved mission without calling
        // ActivateMission.
        m_currentSecondaryMissionList.Add(m_allSecondaryMList[indexGlobal]);
        m_allSecondaryMList[indexGlobal].parent = this;
    }

    #endregion

    #region Create Missions

    void CreatePrimaryMissions()
    {
        ChangePrimaryMission(0);
    }

    void CreateSecondaryMissions()
    {
        ChangeSecondaryMission(0);
        ChangeSecondaryMission(1);

        SaveMissions();
    }
    #endregion
  
    #region Get Missions

    public PrimaryMission GetPrimaryMission()
    {
        return m_currentPrimaryMision;
    }

    public GenericMission GetSecondaryMission(int index)
    {
        return m_currentSecondaryMissionList[index];
    }

    public int GetSecondaryMissionCount()
    {
        return m_currentSecondaryMissionList.Count;
    }

    #endregion

    public int GetMissionNotificationCount()
    {
        int count = 0;
        #region Primary Missions

        // The primary mission adds one when its active index is 0 or 2. With every requirement
        // done, GetActiveIndex returns the requirement count, for example 2 for a mission with two
        // requirements. Each completed current secondary mission adds one more.
        if (GetPrimaryMission().GetActiveIndex() == 0 || GetPrimaryMission().GetActiveIndex() == 2)
            count += 1;
        #endregion
        #region Secondary Missions

        for (int i = 0; i < m_currentSecondaryMissionList.Count; i++)
        {
            if (m_currentSecondaryMissionList[i].isCompleted)
            {
                count += 1;
            }
        }

        #endregion
        return count;
    }

    // Callback called when complete a primary mission
    public void OnCompletedPrimaryMission()
    {
        // Rewards are claimed first; the search that follows picks the next primary mission, and
        // if none is left the finished one stays current.
        m_currentPrimaryMision.Finish();
        //init next primary mission
        SearchPrimaryMission(m_currentPrimaryMision.index);
        SaveMissions();
    }

    // Callback called when complete a secondary mission
    public void OnCompletedMission(int index)
    {
        // The finished mission stays in the current list; RemovedSecondaryMission is what takes it
        // out, by its mission index.
        SearchSecondaryMission(index);

        //Sort after changing mission
        m_currentSecondaryMissionList.Sort();
        //save the missions
        SaveMissions();
    }

    public void ResetMissions()
    {
        for (int i = 0; i < m_currentSecondaryMissionList.Count; i++)
            m_currentSecondaryMissionList[i].ResetMission();
    }

    public bool CheckPrimaryMission(MapType type)
    {
        return m_currentPrimaryMision.CheckPrimaryMission(type);
    }

    public void ChangePrimaryMission(int count)
    {
        m_currentPrimaryMision = m_allPrimaryMList[count];
        m_currentPrimaryMision.Init();
    }

    void SearchPrimaryMission(int index)
    {
        bool missionFound = false;
        // Scans forward from the next key for the first mission not completed. For example,
        // starting from key 2, with 3 done and 4 open, it lands on 4. The mission at the starting
        // key is marked completed whether or not a successor is found.
        int newIndex = index + 1;

        while (!missionFound && (newIndex < m_allPrimaryMList.Count))
        {
            //if the mission is not completed
            if (!m_allPrimaryMList[newIndex].isCompleted)
            {
                missionFound = true;
            }
            else
            {
                newIndex++;
            }
        }
        //set done the las mission

        m_allPrimaryMList[index].isCompleted = true;
        if (missionFound)
        {
            RemovedPrimaryMission(index);
            ChangePrimaryMission(newIndex);
            isNewSet = true;
        }
    }

    void RemovedPrimaryMission(int index)
    {

    }

    bool availableIndex(int index)
    {
        // Returns true when no current secondary mission already uses this key, so the search does
        // not pick a mission that is already listed.
        for (int i = 0; i < m_currentSecondaryMissionList.Count; i++)
        {
            if (index == m_currentSecondaryMissionList[i].index)
            {
                return false;
            }
        }
        return true;
    }

    void SearchSecondaryMission(int index)
    {
        bool missionFound = false;
        // Same forward scan as for primary missions, but it also skips keys already in the current
        // list.
        int newIndex = index + 1;

        while (!missionFound && (newIndex < m_allSecondaryMList.Count))
        {
            //if the mission is not completed
            if (!m_allSecondaryMList[newIndex].isCompleted && availableIndex(newIndex))
            {
                missionFound = true;
            }
            else
            {
                newIndex++;
            }
        }

        m_allSecondaryMList[index].isCompleted = true;
        if (missionFound)
        {
            ChangeSecondaryMission(newIndex);
            isNewSet = true;
        }
    }

    void ChangeSecondaryMission(int count)
    {
        m_currentSecondaryMissionList.Add(m_allSecondaryMList[count]);
        m_allSecondaryMList[count].parent = this;
        // The handler becomes the mission's parent, as in LoadCurrentSecondaryMission, and unlike
        // there the mission is activated.
        m_allSecondaryMList[count].ActivateMission();
    }

    public void RemovedSecondaryMission(int index)
    {
        bool missionFound = false;
        int tempIndex = 0;

        // Removes only the first current mission with a matching index, and saves even when none
        // matched.
        while (!missionFound && (tempIndex < m_currentSecondaryMissionList.Count))
        {
            if (m_currentSecondaryMissionList[tempIndex].index == index)
            {
                m_currentSecondaryMissionList.RemoveAt(tempIndex);
                missionFound = true;
            }
            else
            {
                tempIndex++;
            }
        }
        SaveMissions();
    }

    public void CheckForNewMissions()
    {
        // Only a completed current primary mission triggers the search for a successor.
        if (m_currentPrimaryMision.isCompleted)
            SearchPrimaryMission(m_currentPrimaryMision.index);
    }

    public void SaveMissions()
    {
        GameLogic.GetInstance().GetComponent<SaveDataManager>().SaveMissions();
    }

    public void OnMissionComplete(GenericMission mission)
    {
        OnCompletedMission(mission.index);
    }

    // Parse the secondary mission to get the incomplete ones
    public List<GenericMission> GetIncompleteSecondaryMissions()
    {
        // Returns a new list, so callers can change it without touching the current missions.
        List<GenericMission> incompleteMissionList = new List<GenericMission>();
        for (int i = 0; i < m_currentSecondaryMissionList.Count; i++)
		{
            if(!m_currentSecondaryMissionList[i].isCompleted)
                incompleteMissionList.Add(m_currentSecondaryMissionList[i]);
        }

        return incompleteMissionList;
    }

    void CheckCompletedMissions()
    {
        //primary
        for (int i = 0; i < m_currentPrimaryMision.index; i++)
        {
            // Every primary key below the current mission's index is forced to completed.
            m_allPrimaryMList[i].isCompleted = true;
        }

        //secondary
        CheckCompletedSecondaryMission();
    }

    void CheckCompletedSecondaryMission()
    {
        // The walk below needs the current missions in ascending index order after Sort.
        m_currentSecondaryMissionList.Sort();
        bool hasFound = false;
        int missionNumber = 0;
        int loadMisisonIndex = 0;
        if (m_currentSecondaryMissionList.Count == 0)
            return;
        int nextMission = m_currentSecondaryMissionList[loadMisisonIndex].index; 

        // Counts up from 0 while the current list holds that exact index: current [0,1] moves
        // missionNumber to 2, while current [3,5] leaves it at 0.
        for (int i = 0; i < m_currentSecondaryMissionList.Count; i++)
        {
            if (missionNumber == m_currentSecondaryMissionList[i].index)
            {
                missionNumber++;
            }
        }

        // Every key below the last current mission that is not itself current gets marked
        // completed: for current [3,5], keys 0, 1, 2 and 4 are marked, and for [0,1] none are.
        while (!hasFound)
        {
            if (missionNumber < nextMission)
            {
                m_allSecondaryMList[missionNumber].isCompleted = true;
                missionNumber++;
            }
            else
            {
                if (missionNumber == nextMission)
                    missionNumber++;
                if (loadMisisonIndex < m_currentSecondaryMissionList.Count - 1)
                {
                    loadMisisonIndex++;
                    nextMission = m_currentSecondaryMissionList[loadMisisonIndex].index;
                }
                else
                {
                    hasFound = true;
                }
            }
        }
    }

    void OnEnable()
    {
        // Subscribing here and unsubscribing in OnDisable means the save runs on exit only while
        // the component is enabled.
        EventServer.ExitApplicationEvent += SaveMissions;
    }

    void OnDisable()
    {
        EventServer.ExitApplicationEvent -= SaveMissions;
    }

}
