using System;
using UnityEngine;
using UnityEngine.UI;

namespace TalreLin.School.Hub.ScreenCreation
{
	/// <summary>An activity card: its label, its star, its launch button and an optional on/off toggle.</summary>
	public class CardConfigurator : MonoBehaviour
	{
		[SerializeField]
		private Text label;

		[SerializeField]
		private GameObject star;

		[SerializeField]
		private Button button;

		[SerializeField]
		private Button toggle;

		public Text Label => label;

		public void Set(string title, bool withStar, Action launch)
		{
			label.text = title;
			star.SetActive(withStar);
			button.onClick.AddListener(() => launch());
		}

		/// <summary>Shows the toggle in state on; each click flips it and reports the new state.</summary>
		public void SetToggle(bool on, Action<bool> changed)
		{
			toggle.gameObject.SetActive(true);
			Text state = toggle.GetComponentInChildren<Text>();
			state.text = on ? "on" : "off";
			toggle.onClick.AddListener(() =>
			{
				on = !on;
				state.text = on ? "on" : "off";
				changed(on);
			});
		}
	}
}
