/*
 * Relays script calls, exposed to COM, to delegates that the host assigns to its public fields.
 * BoolCallback forwards its value, while ReloadForm and FinishedHandler take no arguments.
 */
using System;
using System.Windows;
using Microsoft.Win32;
using System.Runtime.InteropServices;

namespace Galrilix.Network.Emails.ViewModels
{
    /// <summary>
    /// Helper class for callback of type "bool"
    /// </summary>
	[ComVisible(true)]
    [System.Security.Permissions.PermissionSet(System.Security.Permissions.SecurityAction.Demand, Name = "FullTrust")]
	public  class ViewCallbacks
	{
		/// <summary>
		/// All three fields start null. A method whose delegate is still null returns without
		/// effect.
		/// </summary>
		public Action OnFinished = null;
		public Action OnReload = null;
		public Action<bool> OnBoolChanged = null;
		public ViewCallbacks() { }

        public void BoolCallback(bool value) { if (OnBoolChanged != null) OnBoolChanged(value); }
		public void ReloadForm() { if (OnReload != null) OnReload(); }
		public void FinishedHandler() { if (OnFinished != null) OnFinished(); }

	}
}
