/*
 * Exposes Soomla LevelUp worlds, levels, missions, rewards and scores by string id. Init stores
 * the SILevelsOptions, keeps a LevelUp event handler in a static field and initializes
 * SoomlaLevelUp with the options' initial world. Each later call first looks up its id in those
 * options. If the lookup returns null, queries return false, 0 or null, and actions do nothing.
 * Completion queries call CheckCompletionGate on the data wrapper before reading IsCompleted.
 * Scores are saved through the reset calls with save set to true.
 */
using UnityEngine;
using System.Collections.Generic;
using QUAMEBEX.Data;

using Soomla;
using Soomla.Levelup;

public class SILevelsModule : SIModule
{
    /// <summary>
    /// This static field is separate from the purchase module's handler field and is replaced on
    /// each Init.
    /// </summary>
    static SISoomlaEventHandler m_handler;

    public SILevelsModule()
	{
    }

    public void Init(SILevelsOptions options, int version)
	{
		base.Init ( options );

        m_handler = new SISoomlaLevelUpEventHandler();
        SoomlaLevelUp.Initialize(options.GetInitialWorld());
	}

    public void Finish()
    {
    }

    public void Reset()
    {
        SILevelsOptions levelOptions = GetOptions();
        // Resetting is delegated entirely to the options object.
        levelOptions.Reset();
    }

    public SISoomlaEventHandler getHandlerEvent()
    {
        return m_handler;
    }

    public SILevelsOptions GetOptions()
	{
		return (SILevelsOptions) m_options;
	}

    //
    // Local methods

    public bool WorldCanStart(string id)
    {
        QUAMEBEXDataWorld data = GetOptions().GetWorldById(id);

        if (data == null)
        {
            return false;
        }

        return data.world.CanStart();
    }

    public bool WorldIsCompleted(string id)
    {
        QUAMEBEXDataWorld data = GetOptions().GetWorldById(id);

        if ( data == null)
        {
            return false;
        }

        // The gate check runs before IsCompleted is read, so the read comes after whatever that
        // check updates.
        data.CheckCompletionGate();

        return data.world.IsCompleted();
    }

    public bool LevelCanStart(string id)
    {
        QUAMEBEXDataLevel data = GetOptions().GetLevelById(id);

        if (data == null)
        {
            return false;
        }

        return data.level.CanStart();
    }

    public bool LevelIsCompleted ( string id )
    {
        QUAMEBEXDataLevel data = GetOptions().GetLevelById(id);

        if (data == null )
        {
            return false;
        }

        data.CheckCompletionGate();

        return data.level.IsCompleted();
    }

    public void StartLevel ( string id )
    {
        QUAMEBEXDataLevel data = GetOptions().GetLevelById(id);

        if (data == null )
        {
            return;
        }

        data.level.Start();
    }


	public void PauseLevel ( string id )
	{
        QUAMEBEXDataLevel data = GetOptions().GetLevelById(id);

        if (data == null )
        {
            return;
        }

		data.level.Pause();
	}

    public void RestartLevel ( string id )
    {
        QUAMEBEXDataLevel data = GetOptions().GetLevelById(id);

        if (data == null )
        {
            return;
        }

		// The restart keeps the recorded scores because dropScores is false.
		data.level.Restart(dropScores:false);
    }

    public void EndLevel ( string id, bool completed )
    {
        QUAMEBEXDataLevel data = GetOptions().GetLevelById(id);

        if (data == null )
        {
            return;
        }

        data.level.End( completed );
    }

	public void CompleteLevel ( string id, bool completed = true )
	{
        // Marking a level completed returns early if it already is. Passing false always goes on
        // to SetCompleted(false), so the same method can clear completion. LevelIsCompleted also
        // runs the completion gate check.
        if ( completed && LevelIsCompleted( id ) ) { return; }

        QUAMEBEXDataLevel data = GetOptions().GetLevelById(id);

        if (data == null )
        {
            return;
        }

        data.level.SetCompleted(completed);
    }

    public bool MissionIsCompleted(string id)
    {
        QUAMEBEXDataMission data = GetOptions().GetMissionById(id);

        if (data == null)
        {
            return false;
        }

        return data.mission.IsCompleted();
    }

    public void MissionSetCompleted(string id)
    {
        QUAMEBEXDataMission data = GetOptions().GetMissionById(id);

        if (data == null )
        {
            return;
        }

        // ForceComplete marks the mission done through Soomla rather than through its normal
        // completion path.
        data.mission.ForceComplete();
    }

    //
    // Rewards

    public string GiveReward ( string id )
	{
        QUAMEBEXDataReward data = GetOptions().GetRewardById(id);

        if (data == null )
        {
            return null;
        }

		// The reward must pass CanGive and then Give succeeds; if either fails, or the id is
		// unknown, the method returns null.
		if ( !data.reward.CanGive() ) { return null; }

		if ( !data.reward.Give () ) { return null; }
        
        // A random reward returns the id of the reward actually handed out, not its own id. The
        // cast requires an object that reports IsRandomReward to be a QUAMEBEXDataRewardRandom.
        if ( data.IsRandomReward () )
        {
            QUAMEBEXDataRewardRandom rewardRandom = (QUAMEBEXDataRewardRandom)data;

            return rewardRandom.randomReward.LastGivenReward.ID;
        }

        return data.reward.ID;
	}

	//
	// Scores

    public void ResetWorldScores ( string worldId, bool save = false )
    {
        QUAMEBEXDataWorld data = GetOptions().GetWorldById(worldId);

        if (data == null )
        {
            return;
        }

        // ResetScores is called only when the world has at least one score, and the save flag is
        // passed through unchanged.
        if ( data.world.Scores != null && data.world.Scores.Count > 0 ) 
        {
            data.world.ResetScores(save);
        }
    }

	public void ReportWorldScore ( string worldId, string scoreId, float amount )
	{
        QUAMEBEXDataWorld data = GetOptions().GetWorldById(worldId);

        if (data == null )
        {
            return;
        }

        data.world.SetScoreValue(scoreId, (double)amount);
	}

	public void SaveWorldScores ( string worldId)
	{
		// Saving is the reset call with save set to true.
		ResetWorldScores ( worldId, true );
	}

	public float GetWorldScore ( string worldId, string scoreId )
	{
        QUAMEBEXDataWorld data = GetOptions().GetWorldById(worldId);

        if ( data == null )
        {
            return 0;
        }

        var scores = data.world.GetRecordScores();
		// Reads recorded scores. A score id not in the world returns 0, and the stored double is
		// narrowed to float.
		return scores.ContainsKey(scoreId) ? (float)scores[scoreId] : 0;
	}

	//
	// Scores

    public void ResetLevelScores(string levelId, bool save = false)
    {
        QUAMEBEXDataLevel data = GetOptions().GetLevelById(levelId);

        if (data == null )
        {
            return;
        }

        // Same rule as for worlds: the reset runs only when the level has at least one score.
        if (data.level.Scores != null && data.level.Scores.Count > 0)
        {
            data.level.ResetScores(save);
        }
    }

    public void ReportLevelScore(string levelId, string scoreId, float amount)
    {
        QUAMEBEXDataLevel data = GetOptions().GetLevelById(levelId);

        if (data == null )
        {
            return;
        }

        data.level.SetScoreValue(scoreId, (double)amount);
    }

    public void SaveLevelScores(string levelId)
    {
        ResetLevelScores(levelId, true);
    }

    public float GetLevelTempScore(string levelId, string scoreId)
    {
        QUAMEBEXDataLevel data = GetOptions().GetLevelById(levelId);

        if (data == null )
        {
            return 0;
        }

        var scores = data.level.Scores;
        // Returns the in-progress value for the current play, while GetLevelScore below returns
        // the recorded value.
        return scores.ContainsKey(scoreId) ? (float)scores[scoreId].GetTempScore() : 0;
    }

    public float GetLevelScore(string levelId, string scoreId)
    {
        QUAMEBEXDataLevel data = GetOptions().GetLevelById(levelId);

        if (data == null )
        {
            return 0;
        }

        var scores = data.level.Scores;
        return scores.ContainsKey(scoreId) ? (float)scores[scoreId].Record : 0;
    }

    public float GetScore(string scoreId)
	{
        QUAMEBEXDataScore data = GetOptions().GetScoreById(scoreId);

        if ( data == null )
        {
            return 0;
        }

        return (float)(data.score.Record);
    }

    public void SetScore(string scoreId, float score)
    {
        QUAMEBEXDataScore data = GetOptions().GetScoreById(scoreId);

        if (data == null )
        {
            return;
        }

        // The order matters: the value is set as the temporary score first, and then Reset is
        // called with true passed for its flag.
        data.score.SetTempScore((double)score);
        data.score.Reset(true);
    }

    public void Dump()
	{
		string initialworldid = SoomlaLevelUp.InitialWorld.ID;

		World mainWorld = SoomlaLevelUp.GetWorld ( initialworldid );

		IEnumerable<World> worldList = mainWorld.InnerWorldsList;
		int i = 0;
		foreach ( World world in worldList )
		{
			i++;
		}

		int m = 1;
		foreach ( World world in worldList )
		{
			int lp = SoomlaLevelUp.GetLevelCountInWorld(world);
			int w = 1;
			foreach ( var i2 in world.Scores )
			{
				w++;
			}

			int k = 0;
			IEnumerable<World> worldList2 = world.InnerWorldsList;
			foreach ( World world2 in worldList2 )
			{
				w = 1;
				foreach ( var i2 in world2.Scores )
				{
					w++;
				}
				
				k++;
			}
			
			m++;
		}

		List<Soomla.Reward> rewards = Soomla.Reward.GetRewards();
		
		foreach ( Soomla.Reward reward in rewards )
		{
		}
	}
}
