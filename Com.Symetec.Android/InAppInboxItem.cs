// Binding class that the other files of this binding name: the Java
// com.symetec.android.InAppInboxItem peer, with only what the binding uses (its handle).
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Symetec.Android
{
    [Register("com/symetec/android/InAppInboxItem", DoNotGenerateAcw = true)]
    public class InAppInboxItem : Java.Lang.Object
    {
        internal static readonly JniPeerMembers _members = new XAPeerMembers("com/symetec/android/InAppInboxItem", typeof(InAppInboxItem));

        internal static IntPtr class_ref => _members.JniPeerType.PeerReference.Handle;

        public override JniPeerMembers JniPeerMembers => _members;

        protected override IntPtr ThresholdClass => _members.JniPeerType.PeerReference.Handle;

        protected override Type ThresholdType => _members.ManagedPeerType;

        protected InAppInboxItem(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }
    }
}
