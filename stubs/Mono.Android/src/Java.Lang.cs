// Stand-in for the Java peer base classes of Mono.Android (Java.Lang.Object, Java.Lang.Enum):
// there is no Java VM; a peer's handle is its entry in the JNI stand-in's handle table (JNIEnv).
using System;
using Android.Runtime;
using Java.Interop;

namespace Java.Lang
{
    public partial class Object : IJavaObject, IJavaPeerable, IDisposable
    {
        static readonly JniPeerMembers _members = new XAPeerMembers("java/lang/Object", typeof(Object));
        IntPtr handle;
        // Objects made on the managed side get a handle the first time one is asked for.
        readonly bool managedPeer;

        public Object() { managedPeer = true; }

        public Object(IntPtr handle, JniHandleOwnership transfer) { SetHandle(handle, transfer); }

        public IntPtr Handle
        {
            get
            {
                if (handle == IntPtr.Zero && managedPeer)
                    handle = JNIEnv.AddPeer(this);
                return handle;
            }
        }

        public JniObjectReference PeerReference => new JniObjectReference(Handle);

        public virtual JniPeerMembers JniPeerMembers => _members;

        protected virtual IntPtr ThresholdClass => JniPeerMembers.JniPeerType.PeerReference.Handle;

        protected virtual Type ThresholdType => JniPeerMembers.ManagedPeerType;

        protected void SetHandle(IntPtr value, JniHandleOwnership transfer)
        {
            handle = value;
            if (value != IntPtr.Zero)
                JNIEnv.BindPeer(value, this);
        }

        public static T GetObject<T>(IntPtr handle, JniHandleOwnership transfer) where T : class, IJavaObject
        {
            var value = JNIEnv.Lookup(handle) as T;
            if (transfer == JniHandleOwnership.TransferLocalRef && value == null)
                JNIEnv.DeleteLocalRef(handle);
            return value;
        }

        public static T GetObject<T>(IntPtr jnienv, IntPtr handle, JniHandleOwnership transfer) where T : class, IJavaObject
            => GetObject<T>(handle, transfer);

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (handle != IntPtr.Zero)
                JNIEnv.DeleteLocalRef(handle);
            handle = IntPtr.Zero;
        }
    }

    public partial class Enum : Object
    {
        public Enum(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { }
    }
}

namespace Java.Security
{
    // Stand-in for java.security.MessageDigest, computed with System.Security.Cryptography.
    public class MessageDigest : Java.Lang.Object
    {
        readonly System.Security.Cryptography.IncrementalHash hash;

        MessageDigest(System.Security.Cryptography.HashAlgorithmName name)
        {
            hash = System.Security.Cryptography.IncrementalHash.CreateHash(name);
        }

        // "SHA" is SHA-1, the one algorithm the head asks for.
        public static MessageDigest GetInstance(string algorithm) => algorithm == "SHA"
            ? new MessageDigest(System.Security.Cryptography.HashAlgorithmName.SHA1)
            : throw new ArgumentException(algorithm + " MessageDigest not available");

        public void Update(byte[] input) => hash.AppendData(input);
    }
}

namespace Java.IO
{
    // Stand-in for java.io.File: a path on this machine's file system.
    public class File : Java.Lang.Object
    {
        public File(string path) { Path = path; }
        public string Path { get; }
        public string AbsolutePath => System.IO.Path.GetFullPath(Path);
        public override string ToString() => Path;
    }
}

namespace Org.Json
{
    // Stand-in for org.json.JSONObject: keeps the JSON text it was made from.
    public class JSONObject : Java.Lang.Object
    {
        readonly string json;
        public JSONObject() : this("{}") { }
        public JSONObject(string json) { this.json = json; }
        public override string ToString() => json;
    }
}
