using System;
using UnityEngine;

namespace Jalsarix
{
	/// <summary>
	/// A window that UICenterMasterManager creates from its prefab, shows, hides and destroys. ID and
	/// windowData are set by InitWindowCoreData, which the manager runs once through InitWindowOnAwake.
	/// </summary>
	public abstract class UIWindowBase : MonoBehaviour
	{
		public WindowID ID;

		public WindowCoreData windowData;

		protected abstract void SetWindowId();

		public virtual void InitWindowOnAwake()
		{
			InitWindowCoreData();
		}

		protected virtual void InitWindowCoreData()
		{
			if (windowData == null)
			{
				windowData = new WindowCoreData();
			}
			SetWindowId();
		}

		public virtual void ShowWindow(BaseWindowContextData baseWindowContextData)
		{
			gameObject.SetActive(true);
		}

		public virtual void HideWindow(Action action = null)
		{
			gameObject.SetActive(false);
			if (action != null)
			{
				action();
			}
		}

		public virtual void DestroyWindow()
		{
			UICenterMasterManager.Instance.RemoveWindow(this);
			Destroy(gameObject);
		}

		public virtual void DestroyWindow(bool showCloseAnim)
		{
			DestroyWindow();
		}
	}
}
