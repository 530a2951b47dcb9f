using System.Collections.Generic;
using UnityEngine;

namespace H.Framework.Windows
{
	/// <summary>
	/// Opens windows from the window prefabs of the first scene. The open windows form a stack
	/// whose last entry is the top window; they live on a canvas of the current scene, so a scene
	/// load closes them.
	/// </summary>
	public class WindowsModule : MonoBehaviour
	{
		[SerializeField]
		private List<Window> windowPrefabs = new List<Window>();

		private readonly List<Window> openWindows = new List<Window>();

		private Transform windowsCanvas;

		/// <summary>
		/// Opens a new window of the given type. hideOthers hides every open window first;
		/// stackIndex places it in the stack of open windows, -1 on top.
		/// </summary>
		public Window OpenWindow(WindowType type, bool hideOthers, int stackIndex)
		{
			var prefab = windowPrefabs.Find(w => w.Type == type);
			if (prefab == null)
			{
				Debug.LogWarningFormat("Window of type: {0} not found.", type);
				return null;
			}

			if (hideOthers)
			{
				GetOpenWindows().ForEach(w => w.Hide());
			}

			if (windowsCanvas == null)
			{
				windowsCanvas = new GameObject("Windows", typeof(RectTransform), typeof(Canvas)).transform;
			}

			var window = Instantiate(prefab, windowsCanvas);
			window.name = prefab.name;

			var open = GetOpenWindows();
			openWindows.Insert(stackIndex < 0 ? open.Count : Mathf.Min(stackIndex, open.Count), window);
			window.Show();
			return window;
		}

		/// <summary>
		/// The open window of type T nearest the top, else null.
		/// </summary>
		public T GetWindow<T>() where T : Window
		{
			return GetOpenWindows().FindLast(w => w is T) as T;
		}

		public Window GetTopWindow()
		{
			var open = GetOpenWindows();
			return open.Count > 0 ? open[open.Count - 1] : null;
		}

		/// <summary>
		/// Drops hidden and destroyed windows from the stack and returns a copy of it.
		/// </summary>
		private List<Window> GetOpenWindows()
		{
			openWindows.RemoveAll(w => w == null || !w.IsShown);
			return new List<Window>(openWindows);
		}
	}
}
