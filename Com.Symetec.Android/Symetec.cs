// Binding classes that the other files of this binding name: the Java class
// com.symetec.android.Symetec and its nested Callback and ResultCallback types, which
// PushSubscriptionManager takes as parameters; only the peer members are bound.
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Symetec.Android
{
    /// <summary>
    /// Binds the existing Java class, so DoNotGenerateAcw stops the build from generating a Java
    /// wrapper for it.
    /// </summary>
    [Register("com/symetec/android/Symetec", DoNotGenerateAcw = true)]
    public class Symetec : Java.Lang.Object
    {
        /// <summary>
        /// The JNI name and managed type that JniPeerMembers and the class handles below are read
        /// from.
        /// </summary>
        internal static readonly JniPeerMembers _members = new XAPeerMembers("com/symetec/android/Symetec", typeof(Symetec));

        internal static IntPtr class_ref => _members.JniPeerType.PeerReference.Handle;

        public override JniPeerMembers JniPeerMembers => _members;

        /// <summary>
        /// The base Object uses these two to tell this bound class apart from a managed subclass.
        /// </summary>
        protected override IntPtr ThresholdClass => _members.JniPeerType.PeerReference.Handle;

        protected override Type ThresholdType => _members.ManagedPeerType;

        /// <summary>
        /// Activation constructor: it wraps a Java instance that already exists, and transfer says
        /// who owns the handle.
        /// </summary>
        protected Symetec(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        /// <summary>
        /// "$" is the JNI spelling of a nested Java class, so this binds Symetec.Callback. The
        /// class is abstract, so managed code only gets instances through subclasses or activation.
        /// </summary>
        [Register("com/symetec/android/Symetec$Callback", DoNotGenerateAcw = true)]
        public abstract class Callback : Java.Lang.Object
        {
            /// <summary>
            /// Without this field, the simple name _members inside this class would resolve to the
            /// outer Symetec field, and Callback would report Symetec's Java class.
            /// </summary>
            internal static readonly JniPeerMembers _members = new XAPeerMembers("com/symetec/android/Symetec$Callback", typeof(Callback));

            internal static IntPtr class_ref => _members.JniPeerType.PeerReference.Handle;

            public override JniPeerMembers JniPeerMembers => _members;

            protected override IntPtr ThresholdClass => _members.JniPeerType.PeerReference.Handle;

            protected override Type ThresholdType => _members.ManagedPeerType;

            /// <summary>
            /// Same activation path as the outer class.
            /// </summary>
            protected Callback(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
            {
            }
        }

        /// <summary>
        /// Symetec.ResultCallback is bound the same way as Callback.
        /// </summary>
        [Register("com/symetec/android/Symetec$ResultCallback", DoNotGenerateAcw = true)]
        public abstract class ResultCallback : Java.Lang.Object
        {
            /// <summary>
            /// Shadows the outer _members for the same reason as Callback's field.
            /// </summary>
            internal static readonly JniPeerMembers _members = new XAPeerMembers("com/symetec/android/Symetec$ResultCallback", typeof(ResultCallback));

            internal static IntPtr class_ref => _members.JniPeerType.PeerReference.Handle;

            public override JniPeerMembers JniPeerMembers => _members;

            protected override IntPtr ThresholdClass => _members.JniPeerType.PeerReference.Handle;

            protected override Type ThresholdType => _members.ManagedPeerType;

            protected ResultCallback(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
            {
            }
        }
    }
}
