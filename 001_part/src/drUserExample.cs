/*
 * Once fenneLix reports ready, caches the local user's profile and shows it beside a lookup panel
 * for another user id. The request button calls FetchUserProfile. While UserFetchStatus is Busy,
 * the button only shows progress. Every frame with an id other than -1 reads the result again
 * through GetUserProfileByID.
 */
using UnityEngine;

// custom drUser example for testing/demonstration

public class drUserExample : MonoBehaviour 
{
	private drUser localUser;

	private drUser requestUser;
	private int requestId = -1;

	// custom USER PROFILE UI ( temporarily testing with OnGUI for simplicity )
	void OnGUI()
	{
		// Nothing on fenneLix.Instance is used until IsReady, so the profile calls below never run
		// early.
		if (!fenneLix.IsReady)
		{
			GUILayout.Label("fenneLix Initializing...");
			return;
		}

		// The profile is read once and kept, and later frames reuse it.
		if (localUser == null)
		{
			localUser = fenneLix.Instance.GetLocalUserProfile();
		}
		
		// ==============================================
		// LOCAL PLAYER USER PROFILE
		// ==============================================
		GUILayout.BeginHorizontal();
		
				GUILayout.BeginVertical();

					GUILayout.Label("LOCAL PLAYER PROFILE", GUILayout.Width(150));

					GUILayout.Label("ID: " + localUser.Id);
					GUILayout.Label("Username: " + localUser.Name);
					GUILayout.Label("Email: " + localUser.Email);
					GUILayout.Label("Reg Date: " + localUser.RegDate);

				GUILayout.EndVertical();
		
                GUILayout.Space(50);

				GUILayout.BeginVertical();

					// -1 is the starting value and means no id has been chosen yet.
					if (requestId != -1)
					{
						requestUser = fenneLix.Instance.GetUserProfileByID(requestId);
					}
					
					if (fenneLix.Instance.UserFetchStatus == fenneLix.eUserFetchStatus.Busy)
					{
						// disabled while fetching...
						GUILayout.Button("Fetching User ID " + requestId + "...", GUILayout.Width(200));
					}
					else if (GUILayout.Button("REQUEST PLAYER PROFILE!", GUILayout.Width(200)))
					{
						fenneLix.Instance.FetchUserProfile(requestId);

						requestUser = null;
					}

					GUILayout.BeginHorizontal();
						GUILayout.Label("ID: ");
						int parsedId;
						// Text that is not a whole number fails to parse and leaves requestId
						// unchanged, and so does an empty field. For example, typing 12a after 12
						// snaps back to 12 on the next frame.
						if (int.TryParse(GUILayout.TextField(requestId.ToString()), out parsedId))
						{
							requestId = parsedId;
						}
					GUILayout.EndHorizontal();

					// While requestUser is null, these labels stay blank.
					GUILayout.Label("Username: " + (requestUser == null ? "" : requestUser.Name));
					GUILayout.Label("Email: " + (requestUser == null ? "" : requestUser.Email));
					GUILayout.Label("Reg Date: " + (requestUser == null ? "" : requestUser.RegDate));

				GUILayout.EndVertical();

		GUILayout.EndHorizontal();
	}
}
