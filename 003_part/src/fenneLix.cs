/*
 * Starts and runs a single persistent service object that picks the runtime platform, can look up
 * the network server addresses, fetches user profiles from a web API and logs messages to the
 * Unity log, an in-game console and registered event handlers. Init keeps the first instance,
 * starts the platform, address and local-profile coroutines, and then waits until IsReady holds.
 * Profile fetches run one at a time: while one is busy, later ids wait in a queue, and each
 * finished fetch starts the next. Every parsed profile is merged into drUsers by id.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class fenneLix : MonoBehaviour {

	static fenneLix instance = null;
	/// <summary>
	/// With these values Version gives "v1.0b".
	/// </summary>
	static int majorVersion = 1;
	static int minorVersion = 0;
	static string versionSuffix = "b";

	public bool log;

	public bool enableConsole;
	bool showConsole;

	/// <summary>
	/// Keeps every logged message, while the console is enabled, until the Clear button is pressed.
	/// </summary>
	ArrayList consoleBuffer = new ArrayList();
	Vector2 consoleScrollPosition = new Vector2();

	public GUISkin guiSkin;

	public string developerKey = "";
	public int gameVersionId = 1;

	string apiUrl = "syrotia.com/api/";

	public static string masterServerUrl = "masterserver.solvobex.com";
	public static string masterServerIP = "";
	public static int masterServerPort = 12345;
	public static string natFacilitatorUrl = "facilitator.solvobex.com";
	public static string natFacilitatorIP = "";
	public static int natFacilitatorPort = 50000;
	public static string connectionTesterUrl = "connectiontester.solvobex.com";
	public static string connectionTesterIP = "";
	public static int connectionTesterPort = 10735;
	/// <summary>
	/// Set only after all three address lookups succeed; IsReady compares it with useDrServers.
	/// </summary>
	bool gotIPs = false;

	public bool useDrServers = true;

	/// <summary>
	/// Index 0 is taken as the local user: the first profile parsed, or the placeholder added when
	/// the local fetch yields none.
	/// </summary>
	ArrayList drUsers = new ArrayList();

	enum drPlatform
	{
		WebSupported = 0,
		WebUnknown,
		Editor,
		Standalone,
		UNKNOWN
	}
	
	drPlatform platform = drPlatform.UNKNOWN;

	public enum eUserFetchStatus
	{
		None = 0,
		Busy,
		Done
	}

	eUserFetchStatus userFetchStatus = eUserFetchStatus.None;
	/// <summary>
	/// Ids asked for while a fetch is Busy; duplicates are dropped, and the queue is drained in
	/// order.
	/// </summary>
	ArrayList userFetchIdQueue = new ArrayList();
	/// <summary>
	/// Starts at -1, which DoFetchUserProfile rejects.
	/// </summary>
	int userFetchId = -1;

	/// <summary>
	/// Kept when the page source gives no platform value; it is part of every request signature.
	/// </summary>
	string appPlatform = "solvobex";

	public bool autoSavePlayerPrefs = false;

	public string testUsername = "";
	public string testPassword = "";

	// event handling
	private ArrayList eventHandlers = new ArrayList();
	
	public static fenneLix Instance
	{
		get { return instance; }
	}
	
	public static string Version
	{
		get
		{
			return "v" + majorVersion.ToString() + "." + minorVersion.ToString() + versionSuffix;
		}
	}
	
	public static bool IsReady
	{
		get
		{
			if (instance == null) return false;
			// Ready when both are true, or when both are false: dR servers are off, or a lookup
			// failed and turned them off.
			if (instance.gotIPs != instance.useDrServers) return false;
			if (instance.platform == drPlatform.UNKNOWN) return false;
			if (instance.drUsers.Count <= 0) return false;
			if(drPlayerPrefs.Instance.Status == drPlayerPrefs.ePlayerPrefsStatus.None) return false;
			return true;
		}
	}

	protected IEnumerator Init()
	{
		// A second copy destroys its own GameObject, so only the first instance stays and survives
		// scene loads.
		if(fenneLix.instance != null)
		{
			Destroy(this.gameObject);
			yield break;
		}
		
		fenneLix.instance = this;
		
		DontDestroyOnLoad(this.gameObject);
		
		fenneLix.Log("fenneLix " + fenneLix.Version + " Initializing...");
		
		if(string.IsNullOrEmpty(this.developerKey))
			fenneLix.Log("ERROR Developer Key not entered!");
		
		// Makes sure the relative paths later appended to apiUrl join with one slash.
		if(this.apiUrl[this.apiUrl.Length - 1] != '/')
			this.apiUrl += "/";
		
		// time
		new drTime();
		
		// The coroutine has no yield before it sets platform and appPlatform, so both are set
		// before the profile fetch below reads them for ApiUrl and the signature.
		StartCoroutine(DeterminePlatform());
		
		if(this.useDrServers) {
			fenneLix.Log("Using dR Servers...");
			StartCoroutine(GetServerIPs());
		}
		
		StartCoroutine(DoFetchLocalUserProfile());
		
		drLeaderboard.Init();
		drPlayerPrefs.Init();
		
		while(!IsReady) yield return new WaitForEndOfFrame();
		
		fenneLix.Log("fenneLix " + fenneLix.Version + " READY!");
	}
	
	// Update is called once per frame
	void Update () {
		if(drTime.Instance != null) drTime.Instance.Update();
		
		if(!this.enableConsole) return;
		
		if (Input.GetKeyDown(KeyCode.BackQuote))
			showConsole = !showConsole;
	}
	
	void OnGUI()
	{
		if(!this.enableConsole || !this.showConsole) return;
		
		// The window covers the middle 80% of the screen: on a 1000x800 screen, x 100, y 80, width
		// 800, height 640.
		GUI.Window(10000, new Rect(Screen.width * 0.1f, Screen.height * 0.1f, Screen.width * 0.8f, Screen.height * 0.8f), this.ConsoleWindowFunction, "fenneLix Console");
	}
	
	void ConsoleWindowFunction(int id)
	{
		this.consoleScrollPosition = GUILayout.BeginScrollView(this.consoleScrollPosition);
		foreach (string s in this.consoleBuffer)
		{
			GUILayout.Label(s);
		}
		GUILayout.EndScrollView();
		if (GUILayout.Button("Clear"))
		{
			this.consoleBuffer.Clear();
		}
	}

	// Events
	public void AddEventHandler(drEventHandler handler)
	{
		// Duplicates are ignored, so each handler gets each log event once.
		if(this.eventHandlers.Contains(handler)) return;
		
		this.eventHandlers.Add(handler);
	}
	
	public void RemoveEventHandler(drEventHandler handler)
	{
		if(!this.eventHandlers.Contains(handler)) return;
		
		this.eventHandlers.Remove(handler);
	}

	public static bool Log(string message)
	{
		return fenneLix.Log(message, drEventLog.eLogLevel.High);
	}
	
	public static bool Log(string message, drEventLog.eLogLevel logLevel)
	{
		// Messages logged before an instance exists are dropped, and the call returns false.
		if(fenneLix.instance == null) return false;
		
		if(fenneLix.instance.log) Debug.Log("fenneLix: " + message);
		
		if(fenneLix.instance.enableConsole){
			fenneLix.instance.consoleBuffer.Add(message);
		}
		
		drEventLog eventLog = new drEventLog(logLevel, message);
		// Handlers that are null are skipped rather than removed.
		foreach(drEventHandler handler in   fenneLix.instance.eventHandlers)
		{
			if(handler != null)	handler.Event(drEventHandler.eEventType.Log, eventLog);
		}
		
		return fenneLix.instance.log;
	}
	
	IEnumerator GetServerIPs()
	{
		fenneLix.Log("fenneLix.GetServerIPs() starting...");
		// The three lookups run one after another; the first error stops the chain, and the
		// Network and MasterServer settings stay untouched.
		WWW url = new WWW("http://www.solvobex.com/api/getip.php?url=masterserver.solvobex.com");
		while (!url.isDone) yield return new WaitForEndOfFrame();
		
		if(url.error != null)
		{
			fenneLix.Log("ERROR fenneLix.GetServerIPs() " + url.error);
			// Without the addresses the dR servers are not used, so IsReady does not wait for them.
			this.useDrServers = false;
			yield break;
		}
		
		fenneLix.masterServerIP = url.data;
		fenneLix.Log("fenneLix.GetServerIPs() masterServerIP " + fenneLix.masterServerIP);

		url = new WWW("http://www.solvobex.com/api/getip.php?url=facilitator.solvobex.com");
		while (!url.isDone) yield return new WaitForEndOfFrame();
		if(url.error != null)
		{
			fenneLix.Log("ERROR fenneLix.GetServerIPs() " + url.error);
			this.useDrServers = false;
			yield break;
		}
		fenneLix.natFacilitatorIP = url.data;
		fenneLix.Log("fenneLix.GetServerIPs() natFacilitatorIP " + fenneLix.natFacilitatorIP);

		url = new WWW("http://www.solvobex.com/api/getip.php?url=connectiontester.solvobex.com");
		while (!url.isDone) yield return new WaitForEndOfFrame();
		if(url.error != null)
		{
			fenneLix.Log("ERROR fenneLix.GetServerIPs() " + url.error);
			this.useDrServers = false;
			yield break;
		}
		fenneLix.connectionTesterIP = url.data;
		fenneLix.Log("fenneLix.GetServerIPs() connectionTesterIP " + fenneLix.connectionTesterIP);

		this.gotIPs = true;

		// These are applied only once all three addresses are known.
		MasterServer.ipAddress = fenneLix.masterServerIP;
		MasterServer.port = fenneLix.masterServerPort;
		Network.natFacilitatorIP = fenneLix.natFacilitatorIP;
		Network.natFacilitatorPort = fenneLix.natFacilitatorPort;
		Network.connectionTesterIP = fenneLix.connectionTesterIP;
		Network.connectionTesterPort = fenneLix.connectionTesterPort;
	}

	IEnumerator DeterminePlatform()
	{
		drPlatform _platform = drPlatform.UNKNOWN;
		switch(Application.platform)
		{
		case RuntimePlatform.OSXEditor:
		case RuntimePlatform.WindowsEditor:
			_platform = drPlatform.Editor;
			break;
		case RuntimePlatform.OSXPlayer:
		case RuntimePlatform.WindowsPlayer:
		case RuntimePlatform.OSXDashboardPlayer:
			_platform = drPlatform.Standalone;
			break;
		case RuntimePlatform.OSXWebPlayer:
		case RuntimePlatform.WindowsWebPlayer:
			_platform = drPlatform.WebUnknown;
			break;
		}

		// Only web players read a platform value from the page source; the others keep the type
		// chosen above.
		if(_platform == drPlatform.WebUnknown)
		{
			string sFull = Application.srcValue;
			string sSearch = "?platform=";
			// Only a "?platform=" query is matched. For "game?platform=abc&x=1", the value runs
			// from just after "=" up to the "&", giving "abc"; with no "&" it runs to the end.
			int startIndex = sFull.IndexOf(sSearch);
			
			if(startIndex != -1)
			{
				startIndex += sSearch.Length; // advance index by sSearch.length;
				
				// search for ampersand
				int findSpot = sFull.IndexOf('&', startIndex, sFull.Length - startIndex);
				if(findSpot == -1)
				{
					findSpot = sFull.Length;
				}
				
				// trim the URI to get the url segments
				string sSub = sFull.Substring(startIndex, findSpot - startIndex);
				
				if(!string.IsNullOrEmpty(sSub))
				{
					this.appPlatform = sSub;
				}
				
				if(!string.IsNullOrEmpty(this.appPlatform))
				{
					// Only this one value marks the web build as supported; any other value keeps
					// WebUnknown.
					if(this.appPlatform == "facebook")
						_platform = drPlatform.WebSupported;
				}
			}
		}
		
		this.platform = _platform;

		fenneLix.Log("fenneLix.drPlatform = " + System.Enum.GetName(typeof(fenneLix.drPlatform), this.platform));
		fenneLix.Log("fenneLix.appPlatform = " + this.appPlatform);

		yield break;
	}

	IEnumerator DoFetchLocalUserProfile()
	{
		this.userFetchStatus = eUserFetchStatus.Busy;

		// The signature is the SHA-1 of the key, version id and platform joined as text; a key
		// "k", version 1 and platform "abc" give "k1abc".
		string sData = fenneLix.Instance.developerKey + this.gameVersionId + this.appPlatform;
		
		string sSig = drUtil.Sha1(sData);
		fenneLix.Log("fenneLix.DoFetchLocalUserProfile() sig = " + sSig);
		
		WWWForm form = new WWWForm();
		form.AddField("_versionId", this.gameVersionId);
		form.AddField("_sig", sSig);
		form.AddField("platform", this.appPlatform);
		
		string sPostUrl = this.ApiUrl + "profiles/get-my-profile";
		WWW url = new WWW (sPostUrl, form);
		// This logs the bare apiUrl, so the credentials that ApiUrl can add never reach the log.
		fenneLix.Log("fenneLix.DoFetchLocalUserProfile() postUrl " + this.apiUrl + "profiles/get-my-profile");

		yield return url;

		if(url.error != null)
		{
			fenneLix.Log("ERROR fenneLix.DoFetchLocalUserProfile() url.error = " + url.error);
		}
		else
		{
			fenneLix.Log("fenneLix.DoFetchLocalUserProfile() url.data = " + url.data);
			
			this.ParseUserProfile(url.data);
		}

		// Without a profile the local user is left empty, so IsReady does not wait for one.
		if(this.drUsers.Count == 0) this.drUsers.Add(new drUser());

		this.userFetchStatus = eUserFetchStatus.Done;

		// Ids asked for while the local profile was fetched are fetched now.
		if(this.userFetchIdQueue.Count > 0)
		{
			int queuedId = (int)this.userFetchIdQueue[0];
			this.userFetchIdQueue.RemoveAt(0);
			this.FetchUserProfile(queuedId);
		}
	}

	/// <summary>
	/// While a fetch is Busy the id is queued. Otherwise DoFetchUserProfile sets Busy before its
	/// first yield, so a second call in the same frame is queued.
	/// </summary>
	public void FetchUserProfile(int id)
	{
		if(this.userFetchStatus == eUserFetchStatus.Busy)
		{
			if(!this.userFetchIdQueue.Contains(id))
				this.userFetchIdQueue.Add(id);
		}
		else
		{
			this.userFetchId = id;

			StartCoroutine(DoFetchUserProfile());
		}
	}

	/// <summary>
	/// Fetches the profile for userFetchId. When a queued id is waiting, it starts the next fetch
	/// and stays Busy; only when the queue is empty does the status become Done.
	/// </summary>
	IEnumerator DoFetchUserProfile()
	{
		// This return leaves the status as it was.
		if(this.userFetchId == -1) 
		{
			fenneLix.Log("ERROR fenneLix.DoFetchUserProfile() invalid userFetchId " + this.userFetchId);
			yield break;
		}

		fenneLix.Log("fenneLix.DoFetchUserProfile() userFetchId " + this.userFetchId);

		this.userFetchStatus = eUserFetchStatus.Busy;
		
		// Same signature as the local fetch, with the requested id appended.
		string sData = fenneLix.Instance.developerKey + 
			fenneLix.Instance.gameVersionId +
				this.appPlatform +
				this.userFetchId;
		
		string sSig = drUtil.Sha1(sData);
		fenneLix.Log("fenneLix.DoFetchUserProfile() sig = " + sSig);
		
		WWWForm form = new WWWForm();
		form.AddField("_versionId", fenneLix.Instance.gameVersionId);
		form.AddField("_sig", sSig);
		form.AddField("platform", this.appPlatform);
		form.AddField("userId", this.userFetchId);
		
		WWW url = new WWW (this.ApiUrl + "profiles/get-profile", form);
		yield return url;
		if(url.error != null)
		{
			fenneLix.Log("ERROR fenneLix.DoFetchUserProfile() url.error = " + url.error);
		}
		else
		{
			fenneLix.Log("fenneLix.DoFetchUserProfile() url.data = " + url.data);
			
			this.ParseUserProfile(url.data);
		}
		
		if(this.userFetchIdQueue.Count > 0)
		{
			this.userFetchId = (int)this.userFetchIdQueue[0];
			this.userFetchIdQueue.RemoveAt(0);
			
			StartCoroutine(DoFetchUserProfile());
		}
		else 
		{
			this.userFetchStatus = eUserFetchStatus.Done;
		}
	}
	
	/// <summary>
	/// Reads id, username, email and regDate from the "profile" object; other keys are ignored. A
	/// missing id leaves -1.
	/// </summary>
	public void ParseUserProfile(string sJSON)
	{
		fenneLix.Log("fenneLix.ParseUserProfile() json = " + sJSON);

		// Parse to JSON
		Hashtable decoded = drJSON.JsonDecode(sJSON) as Hashtable;
		if(decoded == null)
		{
			fenneLix.Log("ERROR fenneLix.ParseUserProfile() could not decode JSON!");
			return;
		}

		// Get the main profile Hashtable
		Hashtable main_profile = decoded["profile"] as Hashtable;
		if(main_profile == null)
		{
			fenneLix.Log("ERROR fenneLix.ParseUserProfile() no profile in JSON!");
			return;
		}
		
		int id = -1;
		string name = "";
		string email = "";
		string regDate = "";

		// iterate through all of the values of the profile hashtable
		string sVal = "";
		foreach(string member in main_profile.Keys)
		{
			try
			{
				sVal = main_profile[member].ToString();
			}
			catch(System.Exception)
			{
				fenneLix.Log("ERROR fenneLix.ParseUserProfile() could not get " + member + "!");
				sVal = "";
			}

			// Null or empty values are skipped, so their fields keep the defaults above.
			if(string.IsNullOrEmpty(sVal)) continue;
			
			if(member == "id") id = System.Convert.ToInt32(main_profile["id"]);
			else if(member == "username") name = (string)main_profile["username"];
			else if(member == "email") email = (string)main_profile["email"];
			else if(member == "regDate") regDate = (string)main_profile["regDate"];
		}

		// A user with the same id is updated in place; otherwise the profile is appended, and the
		// first one appended becomes the local user.
		drUser user = this.GetUserProfileByID(id);
		if(user == null)
		{
			user = new drUser();
			this.drUsers.Add(user);
		}

		user.Id = id;
		user.Name = name;
		user.Email = email;
		user.RegDate = regDate;
	}

	public drUser GetLocalUserProfile()
	{
		if(this.drUsers.Count == 0) 
		{
			fenneLix.Log("ERROR fenneLix.GetLocalUserProfile() fenneLix has no users!");
			return null;
		}

		return this.drUsers[0] as drUser;
	}

	public drUser GetUserProfileByID(int id)
	{
		foreach(drUser user in this.drUsers)
		{
			if(user.Id == id) return user;
		}
		return null;
	}

	public drUser GetUserProfileByIndex(int index)
	{
		// Returns null, with a log, when the index is Count or higher.
		if(this.drUsers.Count <= index) 
		{
			fenneLix.Log("ERROR fenneLix.GetUserProfileByIndex() drUsers.Count = " + this.drUsers.Count + " index " + index);
			return null;
		}

		return this.drUsers[index] as drUser;
	}

	public eUserFetchStatus UserFetchStatus
	{
		get { return this.userFetchStatus; }
	}

	public string ApiUrl
	{
		get { 
			if(platform == drPlatform.Editor || platform == drPlatform.Standalone)
				return "http://" + this.testUsername + ":" + this.testPassword + "@" + this.apiUrl;
			return "http://" + this.apiUrl; 
		}
	}

	void OnFailedToConnectToMasterServer(NetworkConnectionError info)
	{
		fenneLix.Log("Filed to connect to master server at " + MasterServer.ipAddress + ":" + MasterServer.port + " (" + info + ")");
	}
	
	/// <summary>
	/// Saves player prefs after each level load, but only when autosaving is on and drPlayerPrefs
	/// already has an instance.
	/// </summary>
	void OnLevelWasLoaded(int level){
		if(drPlayerPrefs.Instance == null) return;
		
		if(this.autoSavePlayerPrefs)
		{
			fenneLix.Log("fenneLix.OnLevelWasLoaded() " + Application.loadedLevelName + " autosaving...");
			drPlayerPrefs.Save();
		}
	}
}
