/*
 * Exposes a Java class to .NET over JNI. The managed type is registered against the Java class
 * name, and its members find Java methods through a shared member table keyed by name and
 * signature. Id passes an Android Context handle to the static Java method id and turns the
 * returned Java string into a managed string.
 */
using System;

using Android.Content;
using Android.Runtime;
using Java.Interop;

namespace Com.Symetec.Android
{
    [Register("com/symetec/android/Installation", DoNotGenerateAcw = true)]
    public class Installation : Java.Lang.Object
    {
        /// <summary>
        /// Same member table pattern as SymetecInApp; the class name must match the Java class
        /// exactly.
        /// </summary>
        internal static readonly JniPeerMembers _members = new XAPeerMembers("com/symetec/android/Installation", typeof(Installation));

        internal static IntPtr class_ref => _members.JniPeerType.PeerReference.Handle;

        public override JniPeerMembers JniPeerMembers => _members;

        protected override IntPtr ThresholdClass => _members.JniPeerType.PeerReference.Handle;

        protected override Type ThresholdType => _members.ManagedPeerType;

        protected Installation(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        [Register(".ctor", "()V", "")]
        public unsafe Installation() : base(IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
        {
            // A nonzero handle means a Java peer is already bound to this object, so no second
            // Java instance is created.
            if (Handle != IntPtr.Zero)
                return;

            // Ordered steps: create the Java object for the "()V" constructor, adopt its local
            // reference as this object's handle, then finish construction with this as the peer.
            JniObjectReference created = _members.InstanceMethods.StartCreateInstance("()V", GetType(), null);
            SetHandle(created.Handle, JniHandleOwnership.TransferLocalRef);
            _members.InstanceMethods.FinishCreateInstance("()V", this, null);
        }

        [Register("id", "(Landroid/content/Context;)Ljava/lang/String;", "")]
        public static unsafe string Id(Context context)
        {
            JniArgumentValue* args = stackalloc JniArgumentValue[1];
            // A null context is sent to Java as a null reference instead of failing on the managed
            // side.
            args[0] = new JniArgumentValue(context == null ? IntPtr.Zero : context.Handle);

            JniObjectReference result = _members.StaticMethods.InvokeObjectMethod("id.(Landroid/content/Context;)Ljava/lang/String;", args);
            // TransferLocalRef hands the returned local reference to GetString, which copies the
            // characters into a managed string.
            return JNIEnv.GetString(result.Handle, JniHandleOwnership.TransferLocalRef);
        }
    }
}
