/*
 * Fetches and posts leaderboard data over HTTP. Each request builds a signature by joining the
 * developer key, game version, leaderboard id and the non-empty fields it sends, hashing that
 * string with drUtil.Sha1, then posting the form and polling until it completes. Results land in
 * shared fields: columns holds the column-name table, entries the score rows, and status goes
 * None, then Updating or Posting, then Done, so Embed can show a placeholder or the rows.
 * GetScores and PostScore write the same opts field and both clear and replace entries and status,
 * so the request that finishes last decides what Embed shows. Embed reads the singleton's Columns
 * and Entries, not the fields of the object it is called on.
 */
using System;
using System.Collections;
using System.Diagnostics;
using Debug = UnityEngine.Debug;
using UnityEngine;
using Timer = System.Timers.Timer;

/// <summary>
/// Leaderboard client: Init creates the single instance and fetches column names; GetScores and
/// PostScore run requests as coroutines on fenneLix (web requests work on the main thread only)
/// and Embed draws the result.
/// </summary>
public class drLeaderboard
{
	/// <summary>
	/// Updating or Posting lasts while a request is in flight; Done is set once it finishes,
	/// whether or not it succeeded.
	/// </summary>
	public enum eLbStatus
	{
		None = 0,
		Updating = 1,
		Posting = 2,
		Done = 3
	};

	/// <summary>
	/// Only the first call creates the instance and starts the column fetch; later calls return at
	/// once, so columns are never refetched here.
	/// </summary>
	public static void Init()
	{
		if (instance != null)
			return;
		
		instance = new drLeaderboard();
		instance.GetColumns();
	}
	
	public drLeaderboard()
	{
	}
	
	/// <summary>
	/// Stays null until Init runs, so Instance and Embed need Init first.
	/// </summary>
	private static drLeaderboard instance = null;
	public static drLeaderboard Instance{
		get { return instance; }
	}
	
	/// <summary>
	/// Stays None until the first GetScores or PostScore passes its argument checks.
	/// </summary>
	private eLbStatus status = eLbStatus.None;
	/// <summary>
	/// Starts empty, so the header lookups in Embed find no names until DoGetColumns succeeds.
	/// </summary>
	private Hashtable columns= new Hashtable();
	private ArrayList entries = new ArrayList();
	
	// post score vars
	private int postUserId = -1;
	/// <summary>
	/// vals and opts hold the latest call's arguments and are read by whichever coroutine runs
	/// next.
	/// </summary>
	private string[] vals;
	private string[] opts;

	// leaderboard properties	
	private int leaderboardId = 1;
	/// <summary>
	/// Sent as the id field and mixed into every signature; changing it does not refetch the column
	/// names.
	/// </summary>
	public int LeaderboardId{
		get { return leaderboardId; }
		set { leaderboardId = value; }
	}
	
	public void GetScores(string[] _opts)
	{
		// Stored in a field that the coroutine reads before its first wait, so a later call or
		// PostScore, which writes the same field, does not change this request.
		opts = _opts;
		fenneLix.Instance.StartCoroutine(DoGetScores());
	}
		
	private IEnumerator DoGetScores()
	{		
		// A null opts leaves status and entries as they were.
		if (opts == null)
		{
			fenneLix.Log("ERROR drLeaderboard.DoGetScores() opts is NULL!");
			yield break;
		}
		
		status = eLbStatus.Updating;
		// Cleared up front so that if the request fails the list stays empty and Embed shows "No
		// scores!".
		entries.Clear();
		
		// Example: opts {"a", "", "c"} signs key+version+id+"a"+"c" and sends only opt1 and opt3,
		// so the hash covers exactly the fields posted; elements past the third are ignored.
		string data = fenneLix.Instance.developerKey+fenneLix.Instance.gameVersionId+leaderboardId.ToString();
		if ((opts.Length >= 1) && (!string.IsNullOrEmpty(opts[0])))
			data += opts[0];
		if ((opts.Length >= 2) && (!string.IsNullOrEmpty(opts[1])))
			data += opts[1];
		if ((opts.Length >= 3) && (!string.IsNullOrEmpty(opts[2])))
			data += opts[2];
		string sig = drUtil.Sha1(data);
		fenneLix.Log("drLeaderboard.DoGetScores() sig = "+sig);
		
		WWWForm form = new WWWForm();
		form.AddField("_versionId", fenneLix.Instance.gameVersionId);
		form.AddField("_sig", sig);
		form.AddField("id", leaderboardId);
		if ((opts.Length >= 1) && (!string.IsNullOrEmpty(opts[0])))
			form.AddField("opt1", opts[0]);
		if ((opts.Length >= 2) && (!string.IsNullOrEmpty(opts[1])))
			form.AddField("opt2", opts[1]);
		if ((opts.Length >= 3) && (!string.IsNullOrEmpty(opts[2])))
			form.AddField("opt3", opts[2]);
		
		WWW www = new WWW(fenneLix.Instance.ApiUrl+"leaderboard/get-top-page", form);
		fenneLix.Log("drLeaderboard.DoGetScores() url.url = "+www.url);
		
		// Polls once a frame until the request finishes; there is no timeout.
		while (!www.isDone)
			yield return null;
			
		if (www.error != null)
		{
			fenneLix.Log("ERROR drLeaderboard.DoGetScores() url.error = "+www.error);
		}
		else
		{
			fenneLix.Log("drLeaderboard.DoGetScores() url.data = "+www.data);
			// The server answers with the literal text "false" when it cannot serve the request.
			if (www.data == "false")
			{
				fenneLix.Log("ERROR drLeaderboard.DoGetScores() could not get scores!");
			}
			else
			{
				try
				{
					// If the decoder returns null, entries becomes null; Embed checks for that. A
					// non-array result throws on the cast and is caught, leaving the cleared list.
					entries = (ArrayList)drJSON.JsonDecode(www.data);
				}
				catch (Exception)
				{
					fenneLix.Log("EXCEPTION drLeaderboard.DoGetColumns() could not decode JSON!");
				}
			}
		}
		
		// Reached after every request, successful or not.
		status = eLbStatus.Done;
	}
	
	private void GetColumns()
	{		
		// Uses instance rather than this; they are the same object when called from Init.
		fenneLix.Instance.StartCoroutine(instance.DoGetColumns());
	}
		
	private IEnumerator DoGetColumns()
	{		
		// No options are signed or sent here, only key, version and leaderboard id.
		string data = fenneLix.Instance.developerKey+fenneLix.Instance.gameVersionId+leaderboardId.ToString();
		string sig = drUtil.Sha1(data);
		fenneLix.Log("drLeaderboard.DoGetColumns() sig = "+sig);
		
		WWWForm form = new WWWForm();
		form.AddField("_versionId", fenneLix.Instance.gameVersionId);
		form.AddField("_sig", sig);
		form.AddField("id", leaderboardId);
					
		WWW www = new WWW(fenneLix.Instance.ApiUrl+"leaderboard/get-leaderboard-info", form);
		fenneLix.Log("drLeaderboard.GetColumns() url.url = "+www.url);
		
		while (!www.isDone)
			yield return null;
			
		// On any failure columns keeps its earlier table and status is left untouched.
		if (www.error != null)
		{
			fenneLix.Log("ERROR drLeaderboard.DoGetColumns() url.error = "+www.error);
			yield break;
		}
		
		fenneLix.Log("drLeaderboard.DoGetColumns() url.data = "+www.data);
		if (www.data == "false")
		{
			fenneLix.Log("ERROR drLeaderboard.DoGetColumns() could not get columns!");
			yield break;
		}
		
		try
		{
			columns = (Hashtable)drJSON.JsonDecode(www.data);
		}
		catch (Exception)
		{
			fenneLix.Log("EXCEPTION drLeaderboard.DoGetColumns() could not decode JSON!");
		}
	}
	
	public eLbStatus Status{
		get { return status; }
	}
	
	public Hashtable Columns{
		get { return columns; }
	}
	
	public ArrayList Entries{
		get { return entries; }
	}
	
	public void PostScore(int userId, string[] _vals, string[] _opts)
	{
		// All three inputs go through shared fields, read by the coroutine before its first wait.
		postUserId = userId;
		vals = _vals;
		opts = _opts;
		fenneLix.Instance.StartCoroutine(DoPostScore());
	}

	private IEnumerator DoPostScore()
	{			
		// These checks exit before status changes, so a rejected post leaves the previous rows and
		// status in place.
		if (vals == null)
		{
			fenneLix.Log("ERROR drLeaderboard.DoPostScore() passed null vals!");
			yield break;
		}
		
		if (opts == null)
		{
			fenneLix.Log("ERROR drLeaderboard.DoPostScore() passed null opts!");
			yield break;
		}
		
		// Zero, negative ids and the default -1 are all refused.
		if (postUserId <= 0)
		{
			fenneLix.Log("WARNING drLeaderboard.DoPostScore() passed invalid user ID: "+postUserId);
			yield break;
		}
		
		status = eLbStatus.Posting;
		entries.Clear();

		// Fixed values sent as pageUp and pageDown.
		int pageUp = 4;
		int pageDown = 5;
		
		string data = fenneLix.Instance.developerKey+fenneLix.Instance.gameVersionId+leaderboardId.ToString();
		if ((opts.Length >= 1) && (!string.IsNullOrEmpty(opts[0])))
			data += opts[0];
		if ((opts.Length >= 2) && (!string.IsNullOrEmpty(opts[1])))
			data += opts[1];
		if ((opts.Length >= 3) && (!string.IsNullOrEmpty(opts[2])))
			data += opts[2];
		
		// Order matters for the signature: options, then pageDown, pageUp, user id and values.
		// Example: no options, user 7 and vals {"100"} sign key+version+id+"547100".
		data += pageDown;
		data += pageUp;
		data += postUserId.ToString();
		
		if ((vals.Length >= 1) && (!string.IsNullOrEmpty(vals[0])))
			data += vals[0];
		if ((vals.Length >= 2) && (!string.IsNullOrEmpty(vals[1])))
			data += vals[1];
		if ((vals.Length >= 3) && (!string.IsNullOrEmpty(vals[2])))
			data += vals[2];
		
		string sig = drUtil.Sha1(data);
		fenneLix.Log("drLeaderboard.DoPostScore() sig = "+sig);
		
		WWWForm form = new WWWForm();
		form.AddField("_versionId", fenneLix.Instance.gameVersionId);
		form.AddField("_sig", sig);
		form.AddField("id", leaderboardId);
		if ((opts.Length >= 1) && (!string.IsNullOrEmpty(opts[0])))
			form.AddField("opt1", opts[0]);
		if ((opts.Length >= 2) && (!string.IsNullOrEmpty(opts[1])))
			form.AddField("opt2", opts[1]);
		if ((opts.Length >= 3) && (!string.IsNullOrEmpty(opts[2])))
			form.AddField("opt3", opts[2]);
		form.AddField("pageDown", pageDown);
		form.AddField("pageUp", pageUp);
		form.AddField("userId", postUserId);
		if ((vals.Length >= 1) && (!string.IsNullOrEmpty(vals[0])))
			form.AddField("val1", vals[0]);
		if ((vals.Length >= 2) && (!string.IsNullOrEmpty(vals[1])))
			form.AddField("val2", vals[1]);
		if ((vals.Length >= 3) && (!string.IsNullOrEmpty(vals[2])))
			form.AddField("val3", vals[2]);
		
		WWW www = new WWW(fenneLix.Instance.ApiUrl+"leaderboard/post-score", form);
		fenneLix.Log("drLeaderboard.DoPostScore() url.url = "+www.url);
		
		while (!www.isDone)
			yield return null;
		
		if (www.error != null)
		{
			fenneLix.Log("ERROR drLeaderboard.DoPostScore() www.error = "+www.error);
		}
		else
		{
			fenneLix.Log("drLeaderboard.DoPostScore() url.data = "+www.data);
			if (www.data == "false")
			{
				fenneLix.Log("ERROR drLeaderboard.DoPostScore() could not post score!");
			}
			else
			{
				try
				{
					// The response must be an object; its pagedRank list replaces entries, and if
					// the key is missing entries stays empty.
					Hashtable userValues = (Hashtable)drJSON.JsonDecode(www.data);
				
					if (userValues.ContainsKey("pagedRank"))
					{
						entries = (ArrayList)userValues["pagedRank"];
					}
				}
				catch (Exception)
				{
					fenneLix.Log("EXCEPTION drLeaderboard.DoPostScore() could not decode JSON!");
				}
			}
		}
		
		status = eLbStatus.Done;
	}
	
	/// <summary>
	/// Uses GUILayout, so it must run inside an OnGUI call; header labels come from the val1Name to
	/// opt3Name keys of the column table.
	/// </summary>
	public void Embed()
	{
		Hashtable columns = drLeaderboard.Instance.Columns;
		ArrayList entries = drLeaderboard.Instance.Entries;
		float colWidth = 55.0f;

		GUILayout.BeginHorizontal();
		GUILayout.Label("Rank", GUILayout.Width(colWidth));
		GUILayout.Label("Name", GUILayout.Width((colWidth*2.5f)));
		GUILayout.Label((string)columns["val1Name"], GUILayout.Width(colWidth));
		GUILayout.Label((string)columns["val2Name"], GUILayout.Width(colWidth));
		GUILayout.Label((string)columns["val3Name"], GUILayout.Width(colWidth));
		GUILayout.Label((string)columns["opt1Name"], GUILayout.Width(colWidth));
		GUILayout.Label((string)columns["opt2Name"], GUILayout.Width(colWidth));
		GUILayout.Label((string)columns["opt3Name"], GUILayout.Width(colWidth));
		GUILayout.EndHorizontal();

		// Rows are drawn only once status is Done; every other status shows a one-line
		// placeholder.
		if (drLeaderboard.Instance.Status == eLbStatus.None)
		{
			GUILayout.Label("Need update!");
		}
		else if (drLeaderboard.Instance.Status == eLbStatus.Updating)
		{
			GUILayout.Label("Updating...");
		}
		else if (drLeaderboard.Instance.Status == eLbStatus.Posting)
		{
			GUILayout.Label("Posting...");
		}
		else if (drLeaderboard.Instance.Status == eLbStatus.Done)
		{
			if ((entries != null) && (entries.Count > 0))
			{
				// Each element is cast to Hashtable and must hold all eight keys, since a missing
				// key yields null and ToString then throws.
				foreach(Hashtable entry in entries)
				{
					GUILayout.BeginHorizontal();
					GUILayout.Label(entry["rank"].ToString(), GUILayout.Width(colWidth));
					GUILayout.Label(entry["username"].ToString(), GUILayout.Width((colWidth*2.5f)));
					GUILayout.Label(entry["val1"].ToString(), GUILayout.Width(colWidth));
					GUILayout.Label(entry["val2"].ToString(), GUILayout.Width(colWidth));
					GUILayout.Label(entry["val3"].ToString(), GUILayout.Width(colWidth));
					GUILayout.Label(entry["opt1"].ToString(), GUILayout.Width(colWidth));
					GUILayout.Label(entry["opt2"].ToString(), GUILayout.Width(colWidth));
					GUILayout.Label(entry["opt3"].ToString(), GUILayout.Width(colWidth));
					GUILayout.EndHorizontal();	
				}
			}
			else
			{
				GUILayout.Label("No scores!");
			}
		}
	}
}
