using System.Linq;
using TalreLin.School.Core.Curriculum;
using TalreLin.School.Core.Progression;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace TalreLin.School.Hub.ScreenCreation
{
	/// <summary>
	/// The session screen: its name, its activities, and a lock while it is not unlocked.
	/// </summary>
	public class SessionHubManager : MonoBehaviour
	{
		[Inject]
		private HubConfig config;

		[SerializeField]
		private Text title;

		[SerializeField]
		private Text activities;

		[SerializeField]
		private GameObject locked;

		public void ConstructSession(ISessionInfo session, StatusInfo.FromPath from)
		{
			title.text = session.GetHumanName(config);
			activities.text = string.Join("\n", session.Activities.Select(a => a.Name));
		}

		public void CheckIntermediateAccess(StatusInfo status, ISessionInfo session)
		{
			locked.SetActive(!status.IsUnlocked(session));
		}
	}
}
