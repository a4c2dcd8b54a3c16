/*
 * Places list views straight into one container. Init must run first to set the Zenject
 * instantiator and the container, and AddGroup returns that same container, so groups add no extra
 * level.
 */
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace TalreLin.School.Hub.ScreenCreation
{
	/// <summary>A flat list: groups have no header and share the container.</summary>
	public class SimpleViewInstantiator : IViewInstantiator
	{
		private IInstantiator instantiator;

		public RectTransform Container { get; private set; }

		public void Init(IInstantiator instantiator, RectTransform container, ScrollRect scrollRect)
		{
			this.instantiator = instantiator;
			Container = container;
		}

		public void Clear()
		{
			// Object.Destroy acts at the end of the frame, so destroying children while walking
			// Container does not disturb the loop, but the old views stay until then.
			foreach (Transform child in Container)
				Object.Destroy(child.gameObject);
		}

		public virtual RectTransform AddGroup(string title)
		{
			return Container;
		}

		public GameObject Add(GameObject prefab, RectTransform parent)
		{
			// Instantiating through Zenject fills the prefab's [Inject] fields; SetParent with
			// false keeps the prefab's local layout values instead of its world position.
			GameObject view = instantiator.InstantiatePrefab(prefab);
			view.transform.SetParent(parent, false);
			return view;
		}
	}
}
