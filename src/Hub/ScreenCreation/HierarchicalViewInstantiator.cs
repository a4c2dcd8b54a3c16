using TalreLin.AccountServices;
using UnityEngine;
using UnityEngine.UI;

namespace TalreLin.School.Hub.ScreenCreation
{
	/// <summary>A grouped list: each group is a header with its views under it.</summary>
	public class HierarchicalViewInstantiator : SimpleViewInstantiator
	{
		public override RectTransform AddGroup(string title)
		{
			GameObject header = new GameObject(title);
			header.AddComponent<Text>().text = title;
			return header.AddRectransform(Container);
		}
	}
}
