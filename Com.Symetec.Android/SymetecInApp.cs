/*
 * Binds a Java class of static in-app inbox calls, and its nested Java enum, to .NET over JNI.
 * Each static method packs its arguments into a stack-allocated JniArgumentValue array, maps null
 * managed objects to a zero handle, and invokes the Java method through the shared member table
 * using a "name.signature" key. Returned local references are wrapped in managed peers.
 * PresentInboxMessage yields one of the enum's constants, which are read from the Java class's
 * static fields. The consent and deep-link calls return nothing and only forward their values to
 * Java.
 */
using System;
using System.Collections.Generic;

using Android.Content;
using Android.Runtime;
using Java.Interop;

namespace Com.Symetec.Android
{
    // Metadata.xml XPath class reference: path="/api/package[@name='com.symetec.android']/class[@name='SymetecInApp']"
    [Register("com/symetec/android/SymetecInApp", DoNotGenerateAcw = true)]
    public class SymetecInApp : Java.Lang.Object
    {
        /// <summary>
        /// Every method lookup on this class resolves through this table, so the class name string
        /// has to match the Java class, slashes included.
        /// </summary>
        internal static readonly JniPeerMembers _members = new XAPeerMembers("com/symetec/android/SymetecInApp", typeof(SymetecInApp));

        internal static IntPtr class_ref => _members.JniPeerType.PeerReference.Handle;

        public override JniPeerMembers JniPeerMembers => _members;

        protected override IntPtr ThresholdClass => _members.JniPeerType.PeerReference.Handle;

        protected override Type ThresholdType => _members.ManagedPeerType;

        protected SymetecInApp(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        [Register(".ctor", "()V", "")]
        public unsafe SymetecInApp() : base(IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
        {
            // Skips creation when a Java peer is already bound, for example when the object was
            // built around an existing handle.
            if (Handle != IntPtr.Zero)
                return;

            // The handle must be set before FinishCreateInstance runs, because that step receives
            // this object as the peer of the new Java instance.
            JniObjectReference created = _members.InstanceMethods.StartCreateInstance("()V", GetType(), null);
            SetHandle(created.Handle, JniHandleOwnership.TransferLocalRef);
            _members.InstanceMethods.FinishCreateInstance("()V", this, null);
        }

        [Register("getInboxItems", "(Landroid/content/Context;)Ljava/util/List;", "")]
        public static unsafe IList<InAppInboxItem> GetInboxItems(Context context)
        {
            JniArgumentValue* args = stackalloc JniArgumentValue[1];
            // A null context becomes a Java null; what Java does with it is up to the Java method.
            args[0] = new JniArgumentValue(context == null ? IntPtr.Zero : context.Handle);

            JniObjectReference result = _members.StaticMethods.InvokeObjectMethod("getInboxItems.(Landroid/content/Context;)Ljava/util/List;", args);
            // The returned java.util.List is wrapped as a typed list of inbox items, and the
            // wrapper takes over the local reference.
            return JavaList<InAppInboxItem>.FromJniHandle(result.Handle, JniHandleOwnership.TransferLocalRef);
        }

        [Register("presentInboxMessage", "(Landroid/content/Context;Lcom/symetec/android/InAppInboxItem;)Lcom/symetec/android/SymetecInApp$InboxMessagePresentationResult;", "")]
        public static unsafe InboxMessagePresentationResult PresentInboxMessage(Context context, InAppInboxItem item)
        {
            // Two slots, in the order the signature lists them: the context first, then the inbox
            // item.
            JniArgumentValue* args = stackalloc JniArgumentValue[2];
            args[0] = new JniArgumentValue(context == null ? IntPtr.Zero : context.Handle);
            args[1] = new JniArgumentValue(item == null ? IntPtr.Zero : item.Handle);

            JniObjectReference result = _members.StaticMethods.InvokeObjectMethod("presentInboxMessage.(Landroid/content/Context;Lcom/symetec/android/InAppInboxItem;)Lcom/symetec/android/SymetecInApp$InboxMessagePresentationResult;", args);
            // The Java result is an enum constant, so GetObject gives back its managed peer of the
            // nested enum type.
            return GetObject<InboxMessagePresentationResult>(result.Handle, JniHandleOwnership.TransferLocalRef);
        }

        [Register("setDeepLinkHandler", "(Lcom/symetec/android/InAppDeepLinkHandlerInterface;)V", "")]
        public static unsafe void SetDeepLinkHandler(IInAppDeepLinkHandlerInterface handler)
        {
            JniArgumentValue* args = stackalloc JniArgumentValue[1];
            // The handler must be a Java.Lang.Object so Java receives a real object implementing
            // the interface; the cast only reaches its handle.
            args[0] = new JniArgumentValue(handler == null ? IntPtr.Zero : ((Java.Lang.Object)handler).Handle);

            _members.StaticMethods.InvokeVoidMethod("setDeepLinkHandler.(Lcom/symetec/android/InAppDeepLinkHandlerInterface;)V", args);
        }

        [Register("updateConsentForUser", "(Z)V", "")]
        public static unsafe void UpdateConsentForUser(bool consentGiven)
        {
            JniArgumentValue* args = stackalloc JniArgumentValue[1];
            // The bool is packed as a JNI boolean, matching the "(Z)" signature.
            args[0] = new JniArgumentValue(consentGiven);

            _members.StaticMethods.InvokeVoidMethod("updateConsentForUser.(Z)V", args);
        }

        [Register("com/symetec/android/SymetecInApp$InboxMessagePresentationResult", DoNotGenerateAcw = true)]
        public sealed class InboxMessagePresentationResult : Java.Lang.Enum
        {
            /// <summary>
            /// The nested enum keeps its own member table under the $-qualified Java name. Its
            /// fields and methods therefore resolve on the enum class, not on the outer class.
            /// </summary>
            internal static readonly JniPeerMembers _members = new XAPeerMembers("com/symetec/android/SymetecInApp$InboxMessagePresentationResult", typeof(InboxMessagePresentationResult));

            [Register("FAILED")]
            public static InboxMessagePresentationResult Failed => ReadField("FAILED.Lcom/symetec/android/SymetecInApp$InboxMessagePresentationResult;");

            [Register("FAILED_EXPIRED")]
            public static InboxMessagePresentationResult FailedExpired => ReadField("FAILED_EXPIRED.Lcom/symetec/android/SymetecInApp$InboxMessagePresentationResult;");

            [Register("PRESENTED")]
            public static InboxMessagePresentationResult Presented => ReadField("PRESENTED.Lcom/symetec/android/SymetecInApp$InboxMessagePresentationResult;");

            internal static IntPtr class_ref => _members.JniPeerType.PeerReference.Handle;

            public override JniPeerMembers JniPeerMembers => _members;

            protected override IntPtr ThresholdClass => _members.JniPeerType.PeerReference.Handle;

            protected override Type ThresholdType => _members.ManagedPeerType;

            internal InboxMessagePresentationResult(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
            {
            }

            private static InboxMessagePresentationResult ReadField(string fieldId)
            {
                // Static field reads return a local reference, which GetObject takes over through
                // TransferLocalRef.
                JniObjectReference value = _members.StaticFields.GetObjectValue(fieldId);
                return GetObject<InboxMessagePresentationResult>(value.Handle, JniHandleOwnership.TransferLocalRef);
            }

            [Register("valueOf", "(Ljava/lang/String;)Lcom/symetec/android/SymetecInApp$InboxMessagePresentationResult;", "")]
            public static unsafe InboxMessagePresentationResult ValueOf(string name)
            {
                // NewString creates a Java string local reference. The finally block deletes it
                // even when valueOf throws, which Java's Enum.valueOf does for a name that matches
                // no constant.
                IntPtr nativeName = JNIEnv.NewString(name);
                try
                {
                    JniArgumentValue* args = stackalloc JniArgumentValue[1];
                    args[0] = new JniArgumentValue(nativeName);

                    JniObjectReference result = _members.StaticMethods.InvokeObjectMethod("valueOf.(Ljava/lang/String;)Lcom/symetec/android/SymetecInApp$InboxMessagePresentationResult;", args);
                    return GetObject<InboxMessagePresentationResult>(result.Handle, JniHandleOwnership.TransferLocalRef);
                }
                finally
                {
                    JNIEnv.DeleteLocalRef(nativeName);
                }
            }

            [Register("values", "()[Lcom/symetec/android/SymetecInApp$InboxMessagePresentationResult;", "")]
            public static unsafe InboxMessagePresentationResult[] Values()
            {
                // values takes no arguments, so no argument array is passed.
                JniObjectReference result = _members.StaticMethods.InvokeObjectMethod("values.()[Lcom/symetec/android/SymetecInApp$InboxMessagePresentationResult;", null);
                // GetArray converts the Java array into a managed array of enum peers and releases
                // the local reference it was given.
                return (InboxMessagePresentationResult[])JNIEnv.GetArray(result.Handle, JniHandleOwnership.TransferLocalRef, typeof(InboxMessagePresentationResult));
            }
        }
    }
}
