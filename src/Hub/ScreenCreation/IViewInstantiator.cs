using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace TalreLin.School.Hub.ScreenCreation
{
	/// <summary>Puts a list's views into its container.</summary>
	public interface IViewInstantiator
	{
		RectTransform Container { get; }

		void Init(IInstantiator instantiator, RectTransform container, ScrollRect scrollRect);

		/// <summary>Removes every view of the list.</summary>
		void Clear();

		/// <summary>The parent for the views of a group.</summary>
		RectTransform AddGroup(string title);

		GameObject Add(GameObject prefab, RectTransform parent);
	}
}
