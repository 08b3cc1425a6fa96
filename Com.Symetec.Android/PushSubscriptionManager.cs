/*
 * Gives C# code a way to call the instance methods clearSubscriptions, createChannel,
 * listChannels, setSubscriptions, subscribe and unsubscribe of a Java class, and lets that Java
 * class reach C# overrides of them. A call from C# converts each argument to a JNI value and runs
 * the Java method through the shared _members table. The Java method is found by its name plus its
 * JNI signature. A call from Java enters a static n_ method. That method turns the JNI handles
 * back into managed objects and calls the virtual C# method, so a subclass override runs. Each n_
 * method is reached through a delegate that its Get…Handler method creates on first use and caches
 * in a static field.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Symetec.Android {
	// Metadata.xml XPath class reference: path="/api/package[@name='com.symetec.android']/class[@name='PushSubscriptionManager']"
	[global::Android.Runtime.Register ("com/symetec/android/PushSubscriptionManager", DoNotGenerateAcw=true)]
	public class PushSubscriptionManager : global::Java.Lang.Object {
		/// <summary>
		/// One table per class, keyed by the Java class name and this managed type. Every method
		/// call looks up its Java method ID here by the "name.(signature)" string and invokes
		/// through it. The name must match the Register attribute above, or class and method
		/// lookups fail at run time.
		/// </summary>
		internal static readonly JniPeerMembers _members = new XAPeerMembers ("com/symetec/android/PushSubscriptionManager", typeof (PushSubscriptionManager));

		/// <summary>
		/// Raw JNI handle of the Java class object, read from the shared member table. The new
		/// modifier hides the base class's class_ref so that code in this type gets this class and
		/// not the base one.
		/// </summary>
		internal static new IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		/// <summary>
		/// Hands the base Java.Lang.Object this class's member table, so that base calls resolve
		/// against this Java class.
		/// </summary>
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// Together with ThresholdType, this tells the runtime which Java class and managed type
		/// mark the boundary between this declared type and a managed subclass that extends it.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		/// <summary>
		/// The managed type registered with _members. It is compared with an instance's runtime
		/// type to see whether the instance is exactly this type or a subclass.
		/// </summary>
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Wraps a Java object that already exists and does not create a new one. The transfer
		/// argument tells the base class whether it now owns the given reference and must release
		/// it, or must leave it alone.
		/// </summary>
		protected PushSubscriptionManager (IntPtr javaReference, global::Android.Runtime.JniHandleOwnership transfer) : base (javaReference, transfer) {}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.symetec.android']/class[@name='PushSubscriptionManager']/constructor[@name='PushSubscriptionManager' and count(parameter)=0]"
		[global::Android.Runtime.Register (".ctor", "()V", "")]
		public unsafe PushSubscriptionManager () : base (IntPtr.Zero, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)
		{
			// The handle is already set when this managed instance is being attached to a Java
			// object that exists already. Returning here avoids creating a second Java object and
			// replacing the first.
			if (Handle != IntPtr.Zero)
				return;

			// JNI descriptor of the Java constructor with no parameters and a void result. The
			// same ID is passed to both creation steps below.
			const string __id = "()V";
			// GetType() is passed rather than this class, so a managed subclass gets an object of
			// its own Java class. The null argument list matches the empty "()V" signature.
			var __o = _members.InstanceMethods.StartCreateInstance (__id, GetType (), null);
			// The new object arrives as a local reference. TransferLocalRef makes this instance
			// take it over and keep its own lasting reference, so the object is still valid after
			// the current JNI frame ends.
			SetHandle (__o.Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
			// Construction finishes only after SetHandle, so the Java object is already bound to
			// this managed instance when this step runs.
			_members.InstanceMethods.FinishCreateInstance (__id, this, null);
		}
		/// <summary>
		/// Cached delegate for the one-argument clearSubscriptions. It stays null until its handler
		/// getter first runs, and afterwards that same delegate is reused.
		/// </summary>
		private static Delegate cb_clearSubscriptions_Landroid_content_Context_;
#pragma warning disable 0169
		/// <summary>
		/// Named as the third argument of the Register attribute on ClearSubscriptions(Context).
		/// The runtime looks it up by that name when it needs the native entry point for a managed
		/// override. The delegate is built once and cached, so repeated registrations share one
		/// object.
		/// </summary>
		private static Delegate GetClearSubscriptions_Landroid_content_Context_Handler ()
		{
			// JNINativeWrapper.CreateDelegate wraps the static method. Its Action type must list
			// jnienv, the instance and then each Java parameter as JNI values: three IntPtr values
			// here.
			if (cb_clearSubscriptions_Landroid_content_Context_ == null)
				cb_clearSubscriptions_Landroid_content_Context_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_ClearSubscriptions_Landroid_content_Context_);
			return cb_clearSubscriptions_Landroid_content_Context_;
		}

		/// <summary>
		/// Entry point for calls from Java into clearSubscriptions. The Java caller owns the
		/// handles it passes, so every lookup uses DoNotTransfer, and no reference is deleted here.
		/// </summary>
		static void n_ClearSubscriptions_Landroid_content_Context_ (IntPtr jnienv, IntPtr native__this, IntPtr native_c)
		{
			// Finds or creates the managed peer for the Java instance. The call then goes through
			// the virtual method, so a subclass override is what runs.
			global::Com.Symetec.Android.PushSubscriptionManager __this = global::Java.Lang.Object.GetObject<global::Com.Symetec.Android.PushSubscriptionManager> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			// A zero handle yields a null Context, which is then passed to the managed method as
			// it is.
			global::Android.Content.Context p0 = global::Java.Lang.Object.GetObject<global::Android.Content.Context> (native_c, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			// If this instance does not override the method, the base ClearSubscriptions runs.
			// That method calls back into Java through InvokeVirtualVoidMethod.
			__this.ClearSubscriptions (p0);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.symetec.android']/class[@name='PushSubscriptionManager']/method[@name='clearSubscriptions' and count(parameter)=1 and parameter[1][@type='android.content.Context']]"
		[global::Android.Runtime.Register ("clearSubscriptions", "(Landroid/content/Context;)V", "GetClearSubscriptions_Landroid_content_Context_Handler")]
		public virtual unsafe void ClearSubscriptions (global::Android.Content.Context? c)
		{
			// The format is the method name, a dot, then the JNI descriptor.
			// "Landroid/content/Context;" is one object parameter, and the final "V" is a void
			// return. A spelling mismatch only shows up as a failed method lookup when the method
			// is first called.
			const string __id = "clearSubscriptions.(Landroid/content/Context;)V";
			// The argument block is on the stack and has exactly one slot per Java parameter, in
			// declaration order. It is valid only for the duration of this call.
			var __args = stackalloc JniArgumentValue [1];
			// A null Context is sent as IntPtr.Zero, which Java sees as null. Otherwise the
			// existing handle is lent for the call without creating a new reference.
			__args [0] = new JniArgumentValue ((c == null) ? IntPtr.Zero : ((global::Java.Lang.Object) c).Handle);
			// InvokeVirtualVoidMethod finds the method ID by __id and chooses between a virtual
			// and a nonvirtual JNI call. That choice depends on whether this instance is exactly
			// the declared type or a managed subclass.
			_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
		}
		/// <summary>
		/// Cached delegate for the two-argument clearSubscriptions, which also takes a
		/// Symetec.Callback.
		/// </summary>
		private static Delegate cb_clearSubscriptions_Landroid_content_Context_Lcom_symetec_android_Symetec_Callback_;
#pragma warning disable 0169
		/// <summary>
		/// Handler getter for the two-argument clearSubscriptions. The Register attribute names it,
		/// and it caches its delegate in the field just above.
		/// </summary>
		private static Delegate GetClearSubscriptions_Landroid_content_Context_Lcom_symetec_android_Symetec_Callback_Handler ()
		{
			if (cb_clearSubscriptions_Landroid_content_Context_Lcom_symetec_android_Symetec_Callback_ == null)
				cb_clearSubscriptions_Landroid_content_Context_Lcom_symetec_android_Symetec_Callback_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, IntPtr>) n_ClearSubscriptions_Landroid_content_Context_Lcom_symetec_android_Symetec_Callback_);
			return cb_clearSubscriptions_Landroid_content_Context_Lcom_symetec_android_Symetec_Callback_;
		}

		/// <summary>
		/// Same path as the one-argument entry point, plus a callback handle. Each handle is
		/// resolved with DoNotTransfer, because Java still owns it.
		/// </summary>
		static void n_ClearSubscriptions_Landroid_content_Context_Lcom_symetec_android_Symetec_Callback_ (IntPtr jnienv, IntPtr native__this, IntPtr native_c, IntPtr native__callback)
		{
			global::Com.Symetec.Android.PushSubscriptionManager __this = global::Java.Lang.Object.GetObject<global::Com.Symetec.Android.PushSubscriptionManager> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			global::Android.Content.Context p0 = global::Java.Lang.Object.GetObject<global::Android.Content.Context> (native_c, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			// A zero handle gives a null callback, and the overload is still called with it.
			global::Com.Symetec.Android.Symetec.Callback p1 = global::Java.Lang.Object.GetObject<global::Com.Symetec.Android.Symetec.Callback> (native__callback, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			__this.ClearSubscriptions (p0, p1);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.symetec.android']/class[@name='PushSubscriptionManager']/method[@name='clearSubscriptions' and count(parameter)=2 and parameter[1][@type='android.content.Context'] and parameter[2][@type='com.symetec.android.Symetec.Callback']]"
		[global::Android.Runtime.Register ("clearSubscriptions", "(Landroid/content/Context;Lcom/symetec/android/Symetec$Callback;)V", "GetClearSubscriptions_Landroid_content_Context_Lcom_symetec_android_Symetec_Callback_Handler")]
		public virtual unsafe void ClearSubscriptions (global::Android.Content.Context? c, global::Com.Symetec.Android.Symetec.Callback? callback)
		{
			// "$" in the signature separates the nested Java type Callback from its outer class
			// Symetec. The name must be spelled this way for the lookup to succeed.
			const string __id = "clearSubscriptions.(Landroid/content/Context;Lcom/symetec/android/Symetec$Callback;)V";
			// Two slots for the two Java parameters. The first slot holds the Context and the
			// second holds the callback, matching the descriptor order.
			var __args = stackalloc JniArgumentValue [2];
			__args [0] = new JniArgumentValue ((c == null) ? IntPtr.Zero : ((global::Java.Lang.Object) c).Handle);
			// A missing callback is sent as a null reference, so the Java method receives null in
			// that position.
			__args [1] = new JniArgumentValue ((callback == null) ? IntPtr.Zero : ((global::Java.Lang.Object) callback).Handle);
			// Uses the same member table and dispatch as the one-argument form. Only the
			// descriptor in __id selects this overload.
			_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
		}
		/// <summary>
		/// Cached delegate for the four-parameter createChannel, which takes a Context, a String, a
		/// boolean and a ResultCallback.
		/// </summary>
		private static Delegate cb_createChannel_Landroid_content_Context_Ljava_lang_String_ZLcom_symetec_android_Symetec_ResultCallback_;
#pragma warning disable 0169
		/// <summary>
		/// Looked up by name from the Register attribute on CreateChannel(Context, string, bool,
		/// ResultCallback). It creates the delegate once and then returns the cached one.
		/// </summary>
		private static Delegate GetCreateChannel_Landroid_content_Context_Ljava_lang_String_ZLcom_symetec_android_Symetec_ResultCallback_Handler ()
		{
			if (cb_createChannel_Landroid_content_Context_Ljava_lang_String_ZLcom_symetec_android_Symetec_ResultCallback_ == null)
				cb_createChannel_Landroid_content_Context_Ljava_lang_String_ZLcom_symetec_android_Symetec_ResultCallback_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, IntPtr, bool, IntPtr>) n_CreateChannel_Landroid_content_Context_Ljava_lang_String_ZLcom_symetec_android_Symetec_ResultCallback_);
			return cb_createChannel_Landroid_content_Context_Ljava_lang_String_ZLcom_symetec_android_Symetec_ResultCallback_;
		}

		/// <summary>
		/// The bool arrives as a plain value and needs no conversion. The string arrives as a Java
		/// string handle and must be turned into a managed string.
		/// </summary>
		static void n_CreateChannel_Landroid_content_Context_Ljava_lang_String_ZLcom_symetec_android_Symetec_ResultCallback_ (IntPtr jnienv, IntPtr native__this, IntPtr native_c, IntPtr native_uuid, bool subscribe, IntPtr native__callback)
		{
			global::Com.Symetec.Android.PushSubscriptionManager __this = global::Java.Lang.Object.GetObject<global::Com.Symetec.Android.PushSubscriptionManager> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			global::Android.Content.Context p0 = global::Java.Lang.Object.GetObject<global::Android.Content.Context> (native_c, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			// JNIEnv.GetString copies the Java characters into a new managed string. The Java
			// string stays owned by the caller because of DoNotTransfer.
			string? p1 = global::Android.Runtime.JNIEnv.GetString (native_uuid, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			global::Com.Symetec.Android.Symetec.ResultCallback p3 = global::Java.Lang.Object.GetObject<global::Com.Symetec.Android.Symetec.ResultCallback> (native__callback, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			// The local names p0, p1 and p3 follow the parameter positions. Position 2 has no
			// local because subscribe is passed straight through.
			__this.CreateChannel (p0, p1, subscribe, p3);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.symetec.android']/class[@name='PushSubscriptionManager']/method[@name='createChannel' and count(parameter)=4 and parameter[1][@type='android.content.Context'] and parameter[2][@type='java.lang.String'] and parameter[3][@type='boolean'] and parameter[4][@type='com.symetec.android.Symetec.ResultCallback']]"
		[global::Android.Runtime.Register ("createChannel", "(Landroid/content/Context;Ljava/lang/String;ZLcom/symetec/android/Symetec$ResultCallback;)V", "GetCreateChannel_Landroid_content_Context_Ljava_lang_String_ZLcom_symetec_android_Symetec_ResultCallback_Handler")]
		public virtual unsafe void CreateChannel (global::Android.Content.Context? c, string? uuid, bool subscribe, global::Com.Symetec.Android.Symetec.ResultCallback? callback)
		{
			// In the descriptor, "Ljava/lang/String;" is the uuid and "Z" is the JNI code for
			// boolean, here the subscribe flag. "$ResultCallback" is the nested callback type.
			const string __id = "createChannel.(Landroid/content/Context;Ljava/lang/String;ZLcom/symetec/android/Symetec$ResultCallback;)V";
			// Creates a Java string local reference from the managed uuid. It is created before
			// the try so that the finally block can release it.
			IntPtr native_uuid = global::Android.Runtime.JNIEnv.NewString (uuid);
			// The try/finally makes sure the local string reference is deleted even if the Java
			// method throws. Without it, local references could pile up in the current JNI frame.
			try {
				var __args = stackalloc JniArgumentValue [4];
				__args [0] = new JniArgumentValue ((c == null) ? IntPtr.Zero : ((global::Java.Lang.Object) c).Handle);
				__args [1] = new JniArgumentValue (native_uuid);
				// The bool is stored directly as a JNI boolean, with no handle involved.
				__args [2] = new JniArgumentValue (subscribe);
				__args [3] = new JniArgumentValue ((callback == null) ? IntPtr.Zero : ((global::Java.Lang.Object) callback).Handle);
				// Argument order must match the descriptor: Context, String, boolean,
				// ResultCallback. A swapped slot would pass the wrong type to Java.
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				// Only the string made in this method is deleted. The Context and callback handles
				// belong to their managed objects and stay valid.
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_uuid);
			}
		}
		/// <summary>
		/// Cached delegate for the seven-parameter createChannel, which adds a name string, a
		/// showInPortal flag and a JSONObject.
		/// </summary>
		private static Delegate cb_createChannel_Landroid_content_Context_Ljava_lang_String_ZLjava_lang_String_ZLorg_json_JSONObject_Lcom_symetec_android_Symetec_ResultCallback_;
#pragma warning disable 0169
		/// <summary>
		/// Handler getter for the seven-parameter overload. The Action it casts to has nine
		/// parameters: jnienv, the instance, then the seven Java arguments, with each bool in its
		/// own position.
		/// </summary>
		private static Delegate GetCreateChannel_Landroid_content_Context_Ljava_lang_String_ZLjava_lang_String_ZLorg_json_JSONObject_Lcom_symetec_android_Symetec_ResultCallback_Handler ()
		{
			if (cb_createChannel_Landroid_content_Context_Ljava_lang_String_ZLjava_lang_String_ZLorg_json_JSONObject_Lcom_symetec_android_Symetec_ResultCallback_ == null)
				cb_createChannel_Landroid_content_Context_Ljava_lang_String_ZLjava_lang_String_ZLorg_json_JSONObject_Lcom_symetec_android_Symetec_ResultCallback_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, IntPtr, bool, IntPtr, bool, IntPtr, IntPtr>) n_CreateChannel_Landroid_content_Context_Ljava_lang_String_ZLjava_lang_String_ZLorg_json_JSONObject_Lcom_symetec_android_Symetec_ResultCallback_);
			return cb_createChannel_Landroid_content_Context_Ljava_lang_String_ZLjava_lang_String_ZLorg_json_JSONObject_Lcom_symetec_android_Symetec_ResultCallback_;
		}

		/// <summary>
		/// The parameters follow the descriptor: c, uuid, subscribe (Z), name, showInPortal (Z),
		/// meta and callback. The two booleans come as bool values, and every object comes as a
		/// handle.
		/// </summary>
		static void n_CreateChannel_Landroid_content_Context_Ljava_lang_String_ZLjava_lang_String_ZLorg_json_JSONObject_Lcom_symetec_android_Symetec_ResultCallback_ (IntPtr jnienv, IntPtr native__this, IntPtr native_c, IntPtr native_uuid, bool subscribe, IntPtr native_name, bool showInPortal, IntPtr native_meta, IntPtr native__callback)
		{
			global::Com.Symetec.Android.PushSubscriptionManager __this = global::Java.Lang.Object.GetObject<global::Com.Symetec.Android.PushSubscriptionManager> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			global::Android.Content.Context p0 = global::Java.Lang.Object.GetObject<global::Android.Content.Context> (native_c, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			string? p1 = global::Android.Runtime.JNIEnv.GetString (native_uuid, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			// The second Java string, name, is copied into its own managed string, just as uuid is
			// on the line before.
			string? p3 = global::Android.Runtime.JNIEnv.GetString (native_name, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			global::Org.Json.JSONObject p5 = global::Java.Lang.Object.GetObject<global::Org.Json.JSONObject> (native_meta, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			global::Com.Symetec.Android.Symetec.ResultCallback p6 = global::Java.Lang.Object.GetObject<global::Com.Symetec.Android.Symetec.ResultCallback> (native__callback, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			// The names p0, p1, p3, p5 and p6 match parameter positions. Positions 2 and 4 are the
			// booleans, which are passed through directly.
			__this.CreateChannel (p0, p1, subscribe, p3, showInPortal, p5, p6);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.symetec.android']/class[@name='PushSubscriptionManager']/method[@name='createChannel' and count(parameter)=7 and parameter[1][@type='android.content.Context'] and parameter[2][@type='java.lang.String'] and parameter[3][@type='boolean'] and parameter[4][@type='java.lang.String'] and parameter[5][@type='boolean'] and parameter[6][@type='org.json.JSONObject'] and parameter[7][@type='com.symetec.android.Symetec.ResultCallback']]"
		[global::Android.Runtime.Register ("createChannel", "(Landroid/content/Context;Ljava/lang/String;ZLjava/lang/String;ZLorg/json/JSONObject;Lcom/symetec/android/Symetec$ResultCallback;)V", "GetCreateChannel_Landroid_content_Context_Ljava_lang_String_ZLjava_lang_String_ZLorg_json_JSONObject_Lcom_symetec_android_Symetec_ResultCallback_Handler")]
		public virtual unsafe void CreateChannel (global::Android.Content.Context? c, string? uuid, bool subscribe, string? name, bool showInPortal, global::Org.Json.JSONObject? meta, global::Com.Symetec.Android.Symetec.ResultCallback? callback)
		{
			// The descriptor has two "Ljava/lang/String;" entries and two "Z" entries. Their order
			// (uuid, subscribe, name, showInPortal) decides which argument slot is which.
			const string __id = "createChannel.(Landroid/content/Context;Ljava/lang/String;ZLjava/lang/String;ZLorg/json/JSONObject;Lcom/symetec/android/Symetec$ResultCallback;)V";
			IntPtr native_uuid = global::Android.Runtime.JNIEnv.NewString (uuid);
			// A second string local reference is needed because both uuid and name travel as
			// separate Java strings.
			IntPtr native_name = global::Android.Runtime.JNIEnv.NewString (name);
			// Both string references are created before the try, so the finally block can delete
			// each of them.
			try {
				var __args = stackalloc JniArgumentValue [7];
				__args [0] = new JniArgumentValue ((c == null) ? IntPtr.Zero : ((global::Java.Lang.Object) c).Handle);
				__args [1] = new JniArgumentValue (native_uuid);
				__args [2] = new JniArgumentValue (subscribe);
				__args [3] = new JniArgumentValue (native_name);
				__args [4] = new JniArgumentValue (showInPortal);
				// Slot 5 carries the JSONObject handle, or IntPtr.Zero so Java receives null when
				// no metadata is given.
				__args [5] = new JniArgumentValue ((meta == null) ? IntPtr.Zero : ((global::Java.Lang.Object) meta).Handle);
				__args [6] = new JniArgumentValue ((callback == null) ? IntPtr.Zero : ((global::Java.Lang.Object) callback).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				// Both Java strings are released after the call, whatever its outcome. Only the
				// uuid release would leave the name reference behind until the JNI frame ends.
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_uuid);
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_name);
			}
		}
		/// <summary>
		/// Cached delegate for the five-parameter createChannel, which takes a JSONObject but no
		/// name or showInPortal.
		/// </summary>
		private static Delegate cb_createChannel_Landroid_content_Context_Ljava_lang_String_ZLorg_json_JSONObject_Lcom_symetec_android_Symetec_ResultCallback_;
#pragma warning disable 0169
		/// <summary>
		/// Its Action type lists jnienv, the instance, c, uuid, subscribe as a bool, then meta and
		/// callback as handles. That makes seven parameters.
		/// </summary>
		private static Delegate GetCreateChannel_Landroid_content_Context_Ljava_lang_String_ZLorg_json_JSONObject_Lcom_symetec_android_Symetec_ResultCallback_Handler ()
		{
			if (cb_createChannel_Landroid_content_Context_Ljava_lang_String_ZLorg_json_JSONObject_Lcom_symetec_android_Symetec_ResultCallback_ == null)
				cb_createChannel_Landroid_content_Context_Ljava_lang_String_ZLorg_json_JSONObject_Lcom_symetec_android_Symetec_ResultCallback_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, IntPtr, bool, IntPtr, IntPtr>) n_CreateChannel_Landroid_content_Context_Ljava_lang_String_ZLorg_json_JSONObject_Lcom_symetec_android_Symetec_ResultCallback_);
			return cb_createChannel_Landroid_content_Context_Ljava_lang_String_ZLorg_json_JSONObject_Lcom_symetec_android_Symetec_ResultCallback_;
		}

		/// <summary>
		/// Converts the handles back to managed values. It has no name string, so only uuid needs a
		/// string copy.
		/// </summary>
		static void n_CreateChannel_Landroid_content_Context_Ljava_lang_String_ZLorg_json_JSONObject_Lcom_symetec_android_Symetec_ResultCallback_ (IntPtr jnienv, IntPtr native__this, IntPtr native_c, IntPtr native_uuid, bool subscribe, IntPtr native_meta, IntPtr native__callback)
		{
			global::Com.Symetec.Android.PushSubscriptionManager __this = global::Java.Lang.Object.GetObject<global::Com.Symetec.Android.PushSubscriptionManager> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			global::Android.Content.Context p0 = global::Java.Lang.Object.GetObject<global::Android.Content.Context> (native_c, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			string? p1 = global::Android.Runtime.JNIEnv.GetString (native_uuid, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			global::Org.Json.JSONObject p3 = global::Java.Lang.Object.GetObject<global::Org.Json.JSONObject> (native_meta, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			global::Com.Symetec.Android.Symetec.ResultCallback p4 = global::Java.Lang.Object.GetObject<global::Com.Symetec.Android.Symetec.ResultCallback> (native__callback, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			// The locals are named by position. p2 is missing because subscribe is passed through
			// directly as a bool.
			__this.CreateChannel (p0, p1, subscribe, p3, p4);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.symetec.android']/class[@name='PushSubscriptionManager']/method[@name='createChannel' and count(parameter)=5 and parameter[1][@type='android.content.Context'] and parameter[2][@type='java.lang.String'] and parameter[3][@type='boolean'] and parameter[4][@type='org.json.JSONObject'] and parameter[5][@type='com.symetec.android.Symetec.ResultCallback']]"
		[global::Android.Runtime.Register ("createChannel", "(Landroid/content/Context;Ljava/lang/String;ZLorg/json/JSONObject;Lcom/symetec/android/Symetec$ResultCallback;)V", "GetCreateChannel_Landroid_content_Context_Ljava_lang_String_ZLorg_json_JSONObject_Lcom_symetec_android_Symetec_ResultCallback_Handler")]
		public virtual unsafe void CreateChannel (global::Android.Content.Context? c, string? uuid, bool subscribe, global::Org.Json.JSONObject? meta, global::Com.Symetec.Android.Symetec.ResultCallback? callback)
		{
			// This descriptor differs from the four-parameter one only by "Lorg/json/JSONObject;"
			// before the callback. That difference alone selects this overload.
			const string __id = "createChannel.(Landroid/content/Context;Ljava/lang/String;ZLorg/json/JSONObject;Lcom/symetec/android/Symetec$ResultCallback;)V";
			IntPtr native_uuid = global::Android.Runtime.JNIEnv.NewString (uuid);
			try {
				// Five slots in the order Context, uuid, subscribe, meta, callback.
				var __args = stackalloc JniArgumentValue [5];
				__args [0] = new JniArgumentValue ((c == null) ? IntPtr.Zero : ((global::Java.Lang.Object) c).Handle);
				__args [1] = new JniArgumentValue (native_uuid);
				__args [2] = new JniArgumentValue (subscribe);
				// A null meta is sent as a Java null. A non-null meta lends its existing handle
				// for the call.
				__args [3] = new JniArgumentValue ((meta == null) ? IntPtr.Zero : ((global::Java.Lang.Object) meta).Handle);
				__args [4] = new JniArgumentValue ((callback == null) ? IntPtr.Zero : ((global::Java.Lang.Object) callback).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				// Only the uuid string was created here, so it is the only reference deleted.
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_uuid);
			}
		}
		/// <summary>
		/// Cached delegate for listChannels, which takes only a Context and a ResultCallback.
		/// </summary>
		private static Delegate cb_listChannels_Landroid_content_Context_Lcom_symetec_android_Symetec_ResultCallback_;
#pragma warning disable 0169
		/// <summary>
		/// Handler getter for listChannels. Its Action has four IntPtr values: jnienv, the
		/// instance, the Context and the callback.
		/// </summary>
		private static Delegate GetListChannels_Landroid_content_Context_Lcom_symetec_android_Symetec_ResultCallback_Handler ()
		{
			if (cb_listChannels_Landroid_content_Context_Lcom_symetec_android_Symetec_ResultCallback_ == null)
				cb_listChannels_Landroid_content_Context_Lcom_symetec_android_Symetec_ResultCallback_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, IntPtr>) n_ListChannels_Landroid_content_Context_Lcom_symetec_android_Symetec_ResultCallback_);
			return cb_listChannels_Landroid_content_Context_Lcom_symetec_android_Symetec_ResultCallback_;
		}

		/// <summary>
		/// Entry point for calls from Java into listChannels. Both object arguments are wrapped
		/// without taking ownership before the virtual method runs.
		/// </summary>
		static void n_ListChannels_Landroid_content_Context_Lcom_symetec_android_Symetec_ResultCallback_ (IntPtr jnienv, IntPtr native__this, IntPtr native_c, IntPtr native__callback)
		{
			global::Com.Symetec.Android.PushSubscriptionManager __this = global::Java.Lang.Object.GetObject<global::Com.Symetec.Android.PushSubscriptionManager> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			global::Android.Content.Context p0 = global::Java.Lang.Object.GetObject<global::Android.Content.Context> (native_c, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			global::Com.Symetec.Android.Symetec.ResultCallback p1 = global::Java.Lang.Object.GetObject<global::Com.Symetec.Android.Symetec.ResultCallback> (native__callback, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			__this.ListChannels (p0, p1);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.symetec.android']/class[@name='PushSubscriptionManager']/method[@name='listChannels' and count(parameter)=2 and parameter[1][@type='android.content.Context'] and parameter[2][@type='com.symetec.android.Symetec.ResultCallback']]"
		[global::Android.Runtime.Register ("listChannels", "(Landroid/content/Context;Lcom/symetec/android/Symetec$ResultCallback;)V", "GetListChannels_Landroid_content_Context_Lcom_symetec_android_Symetec_ResultCallback_Handler")]
		public virtual unsafe void ListChannels (global::Android.Content.Context? c, global::Com.Symetec.Android.Symetec.ResultCallback? callback)
		{
			// There is no string or array argument, so nothing is created that needs releasing,
			// and no try/finally is needed.
			const string __id = "listChannels.(Landroid/content/Context;Lcom/symetec/android/Symetec$ResultCallback;)V";
			var __args = stackalloc JniArgumentValue [2];
			__args [0] = new JniArgumentValue ((c == null) ? IntPtr.Zero : ((global::Java.Lang.Object) c).Handle);
			__args [1] = new JniArgumentValue ((callback == null) ? IntPtr.Zero : ((global::Java.Lang.Object) callback).Handle);
			// Only __id tells this call apart from the other methods, because all of them share
			// the same member table.
			_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
		}
		/// <summary>
		/// Cached delegate for the two-parameter setSubscriptions, whose second Java parameter is a
		/// String array.
		/// </summary>
		private static Delegate cb_setSubscriptions_Landroid_content_Context_arrayLjava_lang_String_;
#pragma warning disable 0169
		/// <summary>
		/// Handler getter for setSubscriptions without a callback. The Java String array arrives as
		/// a single IntPtr handle in the delegate's parameter list.
		/// </summary>
		private static Delegate GetSetSubscriptions_Landroid_content_Context_arrayLjava_lang_String_Handler ()
		{
			if (cb_setSubscriptions_Landroid_content_Context_arrayLjava_lang_String_ == null)
				cb_setSubscriptions_Landroid_content_Context_arrayLjava_lang_String_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, IntPtr>) n_SetSubscriptions_Landroid_content_Context_arrayLjava_lang_String_);
			return cb_setSubscriptions_Landroid_content_Context_arrayLjava_lang_String_;
		}

		/// <summary>
		/// Array arguments are converted both ways. The Java array is copied into a managed array,
		/// the override runs, and the managed contents are then copied back into the Java array.
		/// </summary>
		static void n_SetSubscriptions_Landroid_content_Context_arrayLjava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_c, IntPtr native_uuids)
		{
			global::Com.Symetec.Android.PushSubscriptionManager __this = global::Java.Lang.Object.GetObject<global::Com.Symetec.Android.PushSubscriptionManager> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			global::Android.Content.Context p0 = global::Java.Lang.Object.GetObject<global::Android.Content.Context> (native_c, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			// JNIEnv.GetArray with typeof(string) builds a managed string[] from the Java String
			// array. A zero handle gives null.
			string[]? p1 = (string[]?) global::Android.Runtime.JNIEnv.GetArray (native_uuids, global::Android.Runtime.JniHandleOwnership.DoNotTransfer, typeof (string));
			// The override receives a copy of the array. Any change it makes to elements is not
			// yet visible to Java at this point.
			__this.SetSubscriptions (p0, p1);
			// Writes the elements of the managed array back into the Java array, so Java sees
			// changes made by the override. This step is skipped for a null array because there is
			// nothing to copy.
			if (p1 != null)
				global::Android.Runtime.JNIEnv.CopyArray (p1, native_uuids);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.symetec.android']/class[@name='PushSubscriptionManager']/method[@name='setSubscriptions' and count(parameter)=2 and parameter[1][@type='android.content.Context'] and parameter[2][@type='java.lang.String[]']]"
		[global::Android.Runtime.Register ("setSubscriptions", "(Landroid/content/Context;[Ljava/lang/String;)V", "GetSetSubscriptions_Landroid_content_Context_arrayLjava_lang_String_Handler")]
		public virtual unsafe void SetSubscriptions (global::Android.Content.Context? c, string[]? uuids)
		{
			// "[Ljava/lang/String;" is the JNI descriptor for a String array. The leading "["
			// marks an array.
			const string __id = "setSubscriptions.(Landroid/content/Context;[Ljava/lang/String;)V";
			// JNIEnv.NewArray copies the managed strings into a new Java String array local
			// reference before the call.
			IntPtr native_uuids = global::Android.Runtime.JNIEnv.NewArray (uuids);
			try {
				var __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue ((c == null) ? IntPtr.Zero : ((global::Java.Lang.Object) c).Handle);
				// The array travels as a single handle. The Java method can read it, and can also
				// overwrite its elements.
				__args [1] = new JniArgumentValue (native_uuids);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				// The array is copied back and released only when uuids was given. With a null
				// uuids there is no managed array to receive elements.
				if (uuids != null) {
					// Copies the Java array's elements back into uuids, so that element changes
					// made by the Java method show up in the caller's managed array.
					global::Android.Runtime.JNIEnv.CopyArray (native_uuids, uuids);
					// The local array reference is deleted only after the copy back, because the
					// copy still needs the handle to be valid.
					global::Android.Runtime.JNIEnv.DeleteLocalRef (native_uuids);
				}
			}
		}
		/// <summary>
		/// Cached delegate for setSubscriptions with a Callback as the third parameter.
		/// </summary>
		private static Delegate cb_setSubscriptions_Landroid_content_Context_arrayLjava_lang_String_Lcom_symetec_android_Symetec_Callback_;
#pragma warning disable 0169
		/// <summary>
		/// Handler getter for this overload. Its Action has five IntPtr values: jnienv, the
		/// instance, the Context, the array and the callback.
		/// </summary>
		private static Delegate GetSetSubscriptions_Landroid_content_Context_arrayLjava_lang_String_Lcom_symetec_android_Symetec_Callback_Handler ()
		{
			if (cb_setSubscriptions_Landroid_content_Context_arrayLjava_lang_String_Lcom_symetec_android_Symetec_Callback_ == null)
				cb_setSubscriptions_Landroid_content_Context_arrayLjava_lang_String_Lcom_symetec_android_Symetec_Callback_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, IntPtr, IntPtr>) n_SetSubscriptions_Landroid_content_Context_arrayLjava_lang_String_Lcom_symetec_android_Symetec_Callback_);
			return cb_setSubscriptions_Landroid_content_Context_arrayLjava_lang_String_Lcom_symetec_android_Symetec_Callback_;
		}

		/// <summary>
		/// Same array round trip as the two-parameter entry point, plus a callback handle that is
		/// wrapped without ownership.
		/// </summary>
		static void n_SetSubscriptions_Landroid_content_Context_arrayLjava_lang_String_Lcom_symetec_android_Symetec_Callback_ (IntPtr jnienv, IntPtr native__this, IntPtr native_c, IntPtr native_uuids, IntPtr native__callback)
		{
			global::Com.Symetec.Android.PushSubscriptionManager __this = global::Java.Lang.Object.GetObject<global::Com.Symetec.Android.PushSubscriptionManager> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			global::Android.Content.Context p0 = global::Java.Lang.Object.GetObject<global::Android.Content.Context> (native_c, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			string[]? p1 = (string[]?) global::Android.Runtime.JNIEnv.GetArray (native_uuids, global::Android.Runtime.JniHandleOwnership.DoNotTransfer, typeof (string));
			global::Com.Symetec.Android.Symetec.Callback p2 = global::Java.Lang.Object.GetObject<global::Com.Symetec.Android.Symetec.Callback> (native__callback, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			// The override gets the managed copy of the array together with the wrapped callback.
			// A null callback handle gives null.
			__this.SetSubscriptions (p0, p1, p2);
			// Copies the override's element changes back into the Java array after it returns.
			if (p1 != null)
				global::Android.Runtime.JNIEnv.CopyArray (p1, native_uuids);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.symetec.android']/class[@name='PushSubscriptionManager']/method[@name='setSubscriptions' and count(parameter)=3 and parameter[1][@type='android.content.Context'] and parameter[2][@type='java.lang.String[]'] and parameter[3][@type='com.symetec.android.Symetec.Callback']]"
		[global::Android.Runtime.Register ("setSubscriptions", "(Landroid/content/Context;[Ljava/lang/String;Lcom/symetec/android/Symetec$Callback;)V", "GetSetSubscriptions_Landroid_content_Context_arrayLjava_lang_String_Lcom_symetec_android_Symetec_Callback_Handler")]
		public virtual unsafe void SetSubscriptions (global::Android.Content.Context? c, string[]? uuids, global::Com.Symetec.Android.Symetec.Callback? callback)
		{
			// Identical to the two-parameter descriptor except for the trailing "$Callback"
			// parameter.
			const string __id = "setSubscriptions.(Landroid/content/Context;[Ljava/lang/String;Lcom/symetec/android/Symetec$Callback;)V";
			// The Java String array is created before the try, so the finally block can copy it
			// back and release it.
			IntPtr native_uuids = global::Android.Runtime.JNIEnv.NewArray (uuids);
			try {
				var __args = stackalloc JniArgumentValue [3];
				__args [0] = new JniArgumentValue ((c == null) ? IntPtr.Zero : ((global::Java.Lang.Object) c).Handle);
				__args [1] = new JniArgumentValue (native_uuids);
				__args [2] = new JniArgumentValue ((callback == null) ? IntPtr.Zero : ((global::Java.Lang.Object) callback).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				if (uuids != null) {
					// Copies the array back before deleting the reference. Reversing these two
					// steps would copy from a reference that is no longer valid.
					global::Android.Runtime.JNIEnv.CopyArray (native_uuids, uuids);
					global::Android.Runtime.JNIEnv.DeleteLocalRef (native_uuids);
				}
			}
		}
		/// <summary>
		/// Cached delegate for the two-parameter subscribe. Its shape matches setSubscriptions: a
		/// Context and a String array.
		/// </summary>
		private static Delegate cb_subscribe_Landroid_content_Context_arrayLjava_lang_String_;
#pragma warning disable 0169
		/// <summary>
		/// Looked up by the name given in the Register attribute on Subscribe(Context, string[]),
		/// then cached.
		/// </summary>
		private static Delegate GetSubscribe_Landroid_content_Context_arrayLjava_lang_String_Handler ()
		{
			if (cb_subscribe_Landroid_content_Context_arrayLjava_lang_String_ == null)
				cb_subscribe_Landroid_content_Context_arrayLjava_lang_String_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, IntPtr>) n_Subscribe_Landroid_content_Context_arrayLjava_lang_String_);
			return cb_subscribe_Landroid_content_Context_arrayLjava_lang_String_;
		}

		/// <summary>
		/// Converts the Java array to a managed copy, runs the override, and copies the elements
		/// back, in that order.
		/// </summary>
		static void n_Subscribe_Landroid_content_Context_arrayLjava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_c, IntPtr native_uuids)
		{
			global::Com.Symetec.Android.PushSubscriptionManager __this = global::Java.Lang.Object.GetObject<global::Com.Symetec.Android.PushSubscriptionManager> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			global::Android.Content.Context p0 = global::Java.Lang.Object.GetObject<global::Android.Content.Context> (native_c, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			string[]? p1 = (string[]?) global::Android.Runtime.JNIEnv.GetArray (native_uuids, global::Android.Runtime.JniHandleOwnership.DoNotTransfer, typeof (string));
			// Runs the possibly overridden Subscribe with the managed copy of the array.
			__this.Subscribe (p0, p1);
			if (p1 != null)
				global::Android.Runtime.JNIEnv.CopyArray (p1, native_uuids);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.symetec.android']/class[@name='PushSubscriptionManager']/method[@name='subscribe' and count(parameter)=2 and parameter[1][@type='android.content.Context'] and parameter[2][@type='java.lang.String[]']]"
		[global::Android.Runtime.Register ("subscribe", "(Landroid/content/Context;[Ljava/lang/String;)V", "GetSubscribe_Landroid_content_Context_arrayLjava_lang_String_Handler")]
		public virtual unsafe void Subscribe (global::Android.Content.Context? c, string[]? uuids)
		{
			// "subscribe" is the Java method name and the text after the dot is its signature.
			// Together they must match the Java class exactly.
			const string __id = "subscribe.(Landroid/content/Context;[Ljava/lang/String;)V";
			// A null uuids makes NewArray produce no Java array. In that case the finally block
			// skips both the copy back and the delete.
			IntPtr native_uuids = global::Android.Runtime.JNIEnv.NewArray (uuids);
			try {
				var __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue ((c == null) ? IntPtr.Zero : ((global::Java.Lang.Object) c).Handle);
				__args [1] = new JniArgumentValue (native_uuids);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				if (uuids != null) {
					// Brings element changes made in Java back into the caller's array, the same
					// as in SetSubscriptions.
					global::Android.Runtime.JNIEnv.CopyArray (native_uuids, uuids);
					global::Android.Runtime.JNIEnv.DeleteLocalRef (native_uuids);
				}
			}
		}
		/// <summary>
		/// Cached delegate for subscribe with a Callback as the third parameter.
		/// </summary>
		private static Delegate cb_subscribe_Landroid_content_Context_arrayLjava_lang_String_Lcom_symetec_android_Symetec_Callback_;
#pragma warning disable 0169
		/// <summary>
		/// Handler getter for this overload. It is called by the name in the Register attribute and
		/// keeps one delegate for all later registrations.
		/// </summary>
		private static Delegate GetSubscribe_Landroid_content_Context_arrayLjava_lang_String_Lcom_symetec_android_Symetec_Callback_Handler ()
		{
			if (cb_subscribe_Landroid_content_Context_arrayLjava_lang_String_Lcom_symetec_android_Symetec_Callback_ == null)
				cb_subscribe_Landroid_content_Context_arrayLjava_lang_String_Lcom_symetec_android_Symetec_Callback_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, IntPtr, IntPtr>) n_Subscribe_Landroid_content_Context_arrayLjava_lang_String_Lcom_symetec_android_Symetec_Callback_);
			return cb_subscribe_Landroid_content_Context_arrayLjava_lang_String_Lcom_symetec_android_Symetec_Callback_;
		}

		/// <summary>
		/// Wraps the Context and the callback without ownership, copies the array in, and after the
		/// call copies it back.
		/// </summary>
		static void n_Subscribe_Landroid_content_Context_arrayLjava_lang_String_Lcom_symetec_android_Symetec_Callback_ (IntPtr jnienv, IntPtr native__this, IntPtr native_c, IntPtr native_uuids, IntPtr native__callback)
		{
			global::Com.Symetec.Android.PushSubscriptionManager __this = global::Java.Lang.Object.GetObject<global::Com.Symetec.Android.PushSubscriptionManager> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			global::Android.Content.Context p0 = global::Java.Lang.Object.GetObject<global::Android.Content.Context> (native_c, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			string[]? p1 = (string[]?) global::Android.Runtime.JNIEnv.GetArray (native_uuids, global::Android.Runtime.JniHandleOwnership.DoNotTransfer, typeof (string));
			global::Com.Symetec.Android.Symetec.Callback p2 = global::Java.Lang.Object.GetObject<global::Com.Symetec.Android.Symetec.Callback> (native__callback, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			__this.Subscribe (p0, p1, p2);
			if (p1 != null)
				global::Android.Runtime.JNIEnv.CopyArray (p1, native_uuids);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.symetec.android']/class[@name='PushSubscriptionManager']/method[@name='subscribe' and count(parameter)=3 and parameter[1][@type='android.content.Context'] and parameter[2][@type='java.lang.String[]'] and parameter[3][@type='com.symetec.android.Symetec.Callback']]"
		[global::Android.Runtime.Register ("subscribe", "(Landroid/content/Context;[Ljava/lang/String;Lcom/symetec/android/Symetec$Callback;)V", "GetSubscribe_Landroid_content_Context_arrayLjava_lang_String_Lcom_symetec_android_Symetec_Callback_Handler")]
		public virtual unsafe void Subscribe (global::Android.Content.Context? c, string[]? uuids, global::Com.Symetec.Android.Symetec.Callback? callback)
		{
			// The descriptor ends with "$Callback;)V", which marks a void method with a nested
			// Callback as its last parameter.
			const string __id = "subscribe.(Landroid/content/Context;[Ljava/lang/String;Lcom/symetec/android/Symetec$Callback;)V";
			IntPtr native_uuids = global::Android.Runtime.JNIEnv.NewArray (uuids);
			try {
				var __args = stackalloc JniArgumentValue [3];
				__args [0] = new JniArgumentValue ((c == null) ? IntPtr.Zero : ((global::Java.Lang.Object) c).Handle);
				__args [1] = new JniArgumentValue (native_uuids);
				__args [2] = new JniArgumentValue ((callback == null) ? IntPtr.Zero : ((global::Java.Lang.Object) callback).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				if (uuids != null) {
					// The local array reference is released only inside the non-null branch. The
					// copy back happens first, so the caller's array holds the final element
					// values.
					global::Android.Runtime.JNIEnv.CopyArray (native_uuids, uuids);
					global::Android.Runtime.JNIEnv.DeleteLocalRef (native_uuids);
				}
			}
		}
		/// <summary>
		/// Cached delegate for the two-parameter unsubscribe, which takes a Context and a String
		/// array.
		/// </summary>
		private static Delegate cb_unsubscribe_Landroid_content_Context_arrayLjava_lang_String_;
#pragma warning disable 0169
		/// <summary>
		/// Handler getter for Unsubscribe(Context, string[]). Its delegate has the same four-IntPtr
		/// shape as the other two-parameter array methods.
		/// </summary>
		private static Delegate GetUnsubscribe_Landroid_content_Context_arrayLjava_lang_String_Handler ()
		{
			if (cb_unsubscribe_Landroid_content_Context_arrayLjava_lang_String_ == null)
				cb_unsubscribe_Landroid_content_Context_arrayLjava_lang_String_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, IntPtr>) n_Unsubscribe_Landroid_content_Context_arrayLjava_lang_String_);
			return cb_unsubscribe_Landroid_content_Context_arrayLjava_lang_String_;
		}

		/// <summary>
		/// Java-to-managed entry point for unsubscribe, with the same array copy-in and copy-back
		/// steps as subscribe.
		/// </summary>
		static void n_Unsubscribe_Landroid_content_Context_arrayLjava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_c, IntPtr native_uuids)
		{
			global::Com.Symetec.Android.PushSubscriptionManager __this = global::Java.Lang.Object.GetObject<global::Com.Symetec.Android.PushSubscriptionManager> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			global::Android.Content.Context p0 = global::Java.Lang.Object.GetObject<global::Android.Content.Context> (native_c, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			string[]? p1 = (string[]?) global::Android.Runtime.JNIEnv.GetArray (native_uuids, global::Android.Runtime.JniHandleOwnership.DoNotTransfer, typeof (string));
			__this.Unsubscribe (p0, p1);
			if (p1 != null)
				global::Android.Runtime.JNIEnv.CopyArray (p1, native_uuids);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.symetec.android']/class[@name='PushSubscriptionManager']/method[@name='unsubscribe' and count(parameter)=2 and parameter[1][@type='android.content.Context'] and parameter[2][@type='java.lang.String[]']]"
		[global::Android.Runtime.Register ("unsubscribe", "(Landroid/content/Context;[Ljava/lang/String;)V", "GetUnsubscribe_Landroid_content_Context_arrayLjava_lang_String_Handler")]
		public virtual unsafe void Unsubscribe (global::Android.Content.Context? c, string[]? uuids)
		{
			// The descriptor differs from subscribe only in the method name. The shared argument
			// layout means the slot order below is the same.
			const string __id = "unsubscribe.(Landroid/content/Context;[Ljava/lang/String;)V";
			IntPtr native_uuids = global::Android.Runtime.JNIEnv.NewArray (uuids);
			try {
				var __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue ((c == null) ? IntPtr.Zero : ((global::Java.Lang.Object) c).Handle);
				__args [1] = new JniArgumentValue (native_uuids);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				if (uuids != null) {
					// Copies the Java array back into uuids before the local reference is deleted
					// on the next line.
					global::Android.Runtime.JNIEnv.CopyArray (native_uuids, uuids);
					global::Android.Runtime.JNIEnv.DeleteLocalRef (native_uuids);
				}
			}
		}
		/// <summary>
		/// Cached delegate for unsubscribe with a Callback as the third parameter.
		/// </summary>
		private static Delegate cb_unsubscribe_Landroid_content_Context_arrayLjava_lang_String_Lcom_symetec_android_Symetec_Callback_;
#pragma warning disable 0169
		private static Delegate GetUnsubscribe_Landroid_content_Context_arrayLjava_lang_String_Lcom_symetec_android_Symetec_Callback_Handler ()
		{
			if (cb_unsubscribe_Landroid_content_Context_arrayLjava_lang_String_Lcom_symetec_android_Symetec_Callback_ == null)
				cb_unsubscribe_Landroid_content_Context_arrayLjava_lang_String_Lcom_symetec_android_Symetec_Callback_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, IntPtr, IntPtr>) n_Unsubscribe_Landroid_content_Context_arrayLjava_lang_String_Lcom_symetec_android_Symetec_Callback_);
			return cb_unsubscribe_Landroid_content_Context_arrayLjava_lang_String_Lcom_symetec_android_Symetec_Callback_;
		}

		/// <summary>
		/// Resolves all three handles without ownership, runs the override, and then writes the
		/// array elements back to Java.
		/// </summary>
		static void n_Unsubscribe_Landroid_content_Context_arrayLjava_lang_String_Lcom_symetec_android_Symetec_Callback_ (IntPtr jnienv, IntPtr native__this, IntPtr native_c, IntPtr native_uuids, IntPtr native__callback)
		{
			global::Com.Symetec.Android.PushSubscriptionManager __this = global::Java.Lang.Object.GetObject<global::Com.Symetec.Android.PushSubscriptionManager> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			global::Android.Content.Context p0 = global::Java.Lang.Object.GetObject<global::Android.Content.Context> (native_c, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			string[]? p1 = (string[]?) global::Android.Runtime.JNIEnv.GetArray (native_uuids, global::Android.Runtime.JniHandleOwnership.DoNotTransfer, typeof (string));
			global::Com.Symetec.Android.Symetec.Callback p2 = global::Java.Lang.Object.GetObject<global::Com.Symetec.Android.Symetec.Callback> (native__callback, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			__this.Unsubscribe (p0, p1, p2);
			if (p1 != null)
				global::Android.Runtime.JNIEnv.CopyArray (p1, native_uuids);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.symetec.android']/class[@name='PushSubscriptionManager']/method[@name='unsubscribe' and count(parameter)=3 and parameter[1][@type='android.content.Context'] and parameter[2][@type='java.lang.String[]'] and parameter[3][@type='com.symetec.android.Symetec.Callback']]"
		[global::Android.Runtime.Register ("unsubscribe", "(Landroid/content/Context;[Ljava/lang/String;Lcom/symetec/android/Symetec$Callback;)V", "GetUnsubscribe_Landroid_content_Context_arrayLjava_lang_String_Lcom_symetec_android_Symetec_Callback_Handler")]
		public virtual unsafe void Unsubscribe (global::Android.Content.Context? c, string[]? uuids, global::Com.Symetec.Android.Symetec.Callback? callback)
		{
			// The argument slots below are the Context, the String array and the Callback, in
			// descriptor order.
			const string __id = "unsubscribe.(Landroid/content/Context;[Ljava/lang/String;Lcom/symetec/android/Symetec$Callback;)V";
			IntPtr native_uuids = global::Android.Runtime.JNIEnv.NewArray (uuids);
			try {
				var __args = stackalloc JniArgumentValue [3];
				__args [0] = new JniArgumentValue ((c == null) ? IntPtr.Zero : ((global::Java.Lang.Object) c).Handle);
				__args [1] = new JniArgumentValue (native_uuids);
				__args [2] = new JniArgumentValue ((callback == null) ? IntPtr.Zero : ((global::Java.Lang.Object) callback).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				if (uuids != null) {
					// This is the last array round trip in the class. Element changes made in Java
					// are copied into uuids, and then the local array reference is freed.
					global::Android.Runtime.JNIEnv.CopyArray (native_uuids, uuids);
					global::Android.Runtime.JNIEnv.DeleteLocalRef (native_uuids);
				}
			}
		}
	}
}
