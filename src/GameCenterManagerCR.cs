/*
 * Tracks the sign-in state of a leaderboard and achievement service in two flags, which only the
 * callback methods change. It offers authenticate, score and achievement entry points, each
 * guarded by the plugin switches and by those flags. Each callback logs its outcome.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameCenterManagerCR : MonoBehaviour
{


	// store our leaderboards and achievements locally
	private List<GameCenterLeaderboard> _leaderboards;
	private List<GameCenterAchievementMetadata> _achievementMetadata;
	private List<GameCenterPlayer> _friends;
    /// <summary>
    /// Set in Awake, so other components can use it from their own Start onward.
    /// </summary>
    public static GameCenterManagerCR Instance;

    /// <summary>
    /// True only after playerAuthenticated runs; score and achievement reporting require it.
    /// </summary>
    private bool authentificated;
    /// <summary>
    /// Set after either sign-in outcome, so AuthenticatePlayer's condition is false from then on.
    /// </summary>
    private bool tryToAuthentificate;

	void Awake ()
    {
        Instance = this;
	}
	
	
	void Start()
	{
	}

	void OnDisable()
	{

	}

    public void AuthenticatePlayer()
    {
        if (PluginsInfo.pluginsEnabled && PluginsInfo.gamecenterEnabled && !tryToAuthentificate)
        {
        }
    }

    public void ReportAchievement(string achievementName, int progress)
    {
        if (PluginsInfo.pluginsEnabled && PluginsInfo.gamecenterEnabled && authentificated)
        {
        }
    }

    public void ReportScore(string leaderbordName, int score)
    {
        if (PluginsInfo.pluginsEnabled && PluginsInfo.gamecenterEnabled && authentificated)
        {
        }
    }

	void playerAuthenticated()
	{
        authentificated = true;
        tryToAuthentificate = true;
        Debug.Log("GameCenter: playerAuthenticated");
	}

	
	/// <summary>
	/// A failure still counts as an attempt, so AuthenticatePlayer's guard rejects later calls in
	/// the same way a success does.
	/// </summary>
	void playerFailedToAuthenticate( string error )
	{
        authentificated = false;
        tryToAuthentificate = true;
        Debug.Log("GameCenter: playerFailedToAuthenticate: " + error);
	}

	void reportScoreFinished( string category )
	{
        Debug.Log("GameCenter: reportScoreFinished for category: " + category);
	}


	void reportScoreFailed( string error )
	{
        Debug.Log("GameCenter: reportScoreFailed: " + error);
	}
	
	
	void resetAchievementsFinished()
	{
        Debug.Log("GameCenter: resetAchievmenetsFinished");
	}
	
	
	void resetAchievementsFailed( string error )
	{
        Debug.Log("GameCenter: resetAchievementsFailed: " + error);
	}
	
	
	void reportAchievementFinished( string identifier )
	{
        Debug.Log("GameCenter: reportAchievementFinished: " + identifier);
	}
	
	
	void reportAchievementFailed( string error )
	{
        Debug.Log("GameCenter: reportAchievementFailed: " + error);
	}
}
