using Android.Content;
using Android.Runtime;
using Org.Json;
using System;

namespace Com.Symetec.Android {
	/// <summary>
	/// The Java type name and the invoker's assembly-qualified name must match the Java library and
	/// this binding assembly exactly, or the runtime cannot map Java calls to managed
	/// implementations.
	/// </summary>
	[Register ("com/symetec/android/InAppDeepLinkHandlerInterface", "", "Com.Symetec.Android.IInAppDeepLinkHandlerInterfaceInvoker")]
	public interface IInAppDeepLinkHandlerInterface : IJavaObject, IDisposable {
		/// <summary>
		/// Implement this to handle deep links in your app in response to mobile in-app notifications.
		/// </summary>
		/// <param name="context">The current Android context</param>
		/// <param name="data">The deep link parameters, if any</param>
		[Register ("handle", "(Landroid/content/Context;Lorg/json/JSONObject;)V", "GetHandle_Landroid_content_Context_Lorg_json_JSONObject_Handler:Com.Symetec.Android.IInAppDeepLinkHandlerInterfaceInvoker, Symetec.Android.Binding")]
		void Handle (Context context, JSONObject data);
	}
}
