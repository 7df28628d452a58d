/*
 * Debug harness for leaderboard tasks, driven by controller buttons checked for two pad layouts.
 * Each button starts at most one request, and all of them share one five-second cooldown. Update
 * polls every non-null task each frame. On success or failure it calls a handler that logs, shows
 * a message, then disposes and clears that task.
 */
using Game.Leaderboard;

using UnityEngine;
using Game;
using GameFramework;

public class Leaderboard_test : MonoBehaviour
{
	/// <summary>
	/// Earliest Time.time at which any button may start another request; one cooldown shared by all
	/// buttons.
	/// </summary>
	float time;
	RecordStatsTask _recordStatsTask;
	RetrieveUserStatsTask _retrieveUserStatsTask;
	RetrieveStatsByRankTask _retrieveStatsByRankTask;
	RetrieveStatsByFriendsTask _retrieveStatsByFriendsTask;
	
	int requests;
	int callbacks;

	void Update () 
	{	
		if (Input.GetButton("PS3_UI_RightBumper_C0") || Input.GetButton("X360_UI_RightBumper_C0")) 
		{
			// Example: a press at 12 s sets time to 17, so every button is ignored until then.
			if (Time.time > time) 
			{
				time = Time.time + 5;
				
				LeaderboardData stats = new LeaderboardData ();
				
				stats.Wins = 10;
				stats.Losses = 20;
				stats.WinPer = 0.26f;
				stats.HomeRuns = 30;
				stats.Runs = 40;
				stats.StolenBases = 50;
				stats.Hits = 60;
				stats.AtBats = 70;
				stats.AVG = 0.56f;
				stats.ERA = 0.67f;
				stats.Strikeouts = 80;
				stats.Outs = 90;
				stats.EarnedRuns = 100;
				stats.GamerTag = null;
				
				ScreenLog.Message = "RecordStatsTask";
				Debug.Log ("RecordStatsTask");
			}

		}	
		
		if (Input.GetButton ("PS3_UI_Action1_C0") || Input.GetButton("X360_UI_Action1_C0")) 
		{
			if (Time.time > time) 
			{
				time = Time.time + 5;
				ScreenLog.Message = "RetrieveUserStatsTask";
				_retrieveUserStatsTask = new RetrieveUserStatsTask (0, LeaderboardData.eBoardId.Wins);

             
			}
		}
		
		if (Input.GetButton ("PS3_UI_Action2_C0") || Input.GetButton("X360_UI_Action2_C0")) 
		{
			if (Time.time > time) 
			{
				time = Time.time + 5;
				ScreenLog.Message = "RetrieveStatsByRankTask";
				_retrieveStatsByRankTask = new RetrieveStatsByRankTask (0, 1, LeaderboardData.eBoardId.Wins);

			}
		}
		
		if (Input.GetButton ("PS3_UI_LeftBumper_C0") || Input.GetButton("X360_UI_LeftBumper_C0")) 
		{
			if (Time.time > time) 
			{
				time = Time.time + 5;
				ScreenLog.Message = "RetrieveStatsByFriendsTask";
				_retrieveStatsByFriendsTask = new RetrieveStatsByFriendsTask (0, LeaderboardData.eBoardId.Wins);

			}
		}
		
		// Execute advances the task by the frame time. A Running task stays for the next frame,
		// and each handler nulls the field so a finished task is not polled again.
		if (_recordStatsTask != null) {
			Task.Status status = _recordStatsTask.Execute (Time.deltaTime);
			if (status == Task.Status.Succeeded) {
				OnStatsRecorded ();
			} else if (status == Task.Status.Failed) {
				OnStatsRecordFailed ();
			}
		}
		
		if (_retrieveUserStatsTask != null) {
			Task.Status status = _retrieveUserStatsTask.Execute (Time.deltaTime);
			if (status == Task.Status.Succeeded) {
				OnUserStatsRetrieved ();
			} else if (status == Task.Status.Failed) {
				OnStatsRetrieveFailed ();
			}
		}
		
		if (_retrieveStatsByRankTask != null) {
			Task.Status status = _retrieveStatsByRankTask.Execute (Time.deltaTime);
			if (status == Task.Status.Succeeded) {
				OnStatsByRankRetrieved ();
			} else if (status == Task.Status.Failed) {
				OnStatsByRankRetrieveFailed ();
			}
		}
		
		if (_retrieveStatsByFriendsTask != null) {
			Task.Status status = _retrieveStatsByFriendsTask.Execute (Time.deltaTime);
			if (status == Task.Status.Succeeded) {
				OnStatsByFriendsRetrieved ();
			} else if (status == Task.Status.Failed) {
				OnStatsByFriendsRetrieveFailed ();
			}
		}
	}
	
	private void OnStatsRecorded()
	{
		Debug.Log("OnStatsRecorded");
		ScreenLog.Message = "OnStatsRecorded";
		_recordStatsTask.Dispose();
		_recordStatsTask = null;
	}
	
	private void OnStatsRecordFailed()
	{
		Debug.Log("OnStatsRecordFailed");
		ScreenLog.Message = "OnStatsRecordFailed";
		// The error code is read before Dispose and shown in hex, e.g. 255 becomes "Error FF".
		Core.MessageBox("Error", string.Format("Error {0:X}", _recordStatsTask.ErrorCode));
		_recordStatsTask.Dispose();
		_recordStatsTask = null;
	}
	
	private void OnUserStatsRetrieved()
	{
		Debug.Log("OnUserStatsRetrieved");
		ScreenLog.Message = "OnUserStatsRetrieved" ;
		
		// Stats is read before Dispose releases the task.
		LeaderboardData stats = _retrieveUserStatsTask.Stats;
		stats.Print ();
		_retrieveUserStatsTask.Dispose();
		_retrieveUserStatsTask = null;
	}
	
	private void OnStatsRetrieveFailed()
	{
		Debug.Log("OnStatsRetrieveFailed");
		ScreenLog.Message = "OnStatsRetrieveFailed";
		Core.MessageBox("Error", string.Format("Error {0:X}", _retrieveUserStatsTask.ErrorCode));
		_retrieveUserStatsTask.Dispose();
		_retrieveUserStatsTask = null;
	}
	
	private void OnStatsByRankRetrieved()
	{
		// Stats here is an array with one entry per returned row, each printed below.
		Debug.Log(" OnStatsByRankRetrieved - Stats count: " + _retrieveStatsByRankTask.Stats.Length);
		ScreenLog.Message = "OnStatsByRankRetrieved - Stats count: " + _retrieveStatsByRankTask.Stats.Length;
		foreach(LeaderboardData stats in  _retrieveStatsByRankTask.Stats)
		{
			stats.Print();
		}
		_retrieveStatsByRankTask.Dispose();
		_retrieveStatsByRankTask = null;
	}
	
	private void OnStatsByRankRetrieveFailed()
	{
		Debug.Log("OnStatsByRankRetrieveFailed");
		ScreenLog.Message = "OnStatsByRankRetrieveFailed";
		Core.MessageBox("Error", string.Format("Error {0:X}", _retrieveStatsByRankTask.ErrorCode));
		_retrieveStatsByRankTask.Dispose();
		_retrieveStatsByRankTask = null;
	}
	
	private void OnStatsByFriendsRetrieved()
	{
		Debug.Log("OnStatsByFriendsRetrieved - Stats count: " + _retrieveStatsByFriendsTask.Stats.Length);
		ScreenLog.Message = "OnStatsByFriendsRetrieved - Stats count: " + _retrieveStatsByFriendsTask.Stats.Length;
		foreach(LeaderboardData stats in  _retrieveStatsByFriendsTask.Stats)
		{
			stats.Print();
		}
		_retrieveStatsByFriendsTask.Dispose();
		_retrieveStatsByFriendsTask = null;
	}
	
	private void OnStatsByFriendsRetrieveFailed()
	{
		Debug.Log("OnStatsByFriendsRetrieveFailed");
		ScreenLog.Message = "OnStatsByFriendsRetrieveFailed";
		Core.MessageBox("Error", string.Format("Error {0:X}", _retrieveStatsByFriendsTask.ErrorCode));
		_retrieveStatsByFriendsTask.Dispose();
		_retrieveStatsByFriendsTask = null;
	}
}
