// Stand-in for the JNI layer of Mono.Android (Android.Runtime.JNIEnv and the Java.Interop peer
// members): there is no Java VM. JNIEnv keeps a table of the objects it hands out as handles
// (strings, arrays, peers); each Java call a binding makes is printed with its JNI id and its
// arguments, recorded in JniCallLog, and returns null/0.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using Java.Interop;

namespace Android.Runtime
{
    /// <summary>
    /// Only two values are defined here; Mono.Android's enum also has TransferGlobalRef and
    /// DoNotRegister.
    /// </summary>
    public enum JniHandleOwnership { DoNotTransfer = 0, TransferLocalRef = 1 }

    public interface IJavaObject
    {
        IntPtr Handle { get; }
    }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface | AttributeTargets.Method | AttributeTargets.Constructor | AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = false)]
    public sealed class RegisterAttribute : Attribute
    {
        public RegisterAttribute(string name) { Name = name; }
        public RegisterAttribute(string name, string signature, string connector) : this(name) { Signature = signature; Connector = connector; }
        public string Name { get; }
        public string Signature { get; }
        public string Connector { get; }
        public bool DoNotGenerateAcw { get; set; }
    }

    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.ReturnValue)]
    public sealed class GeneratedEnumAttribute : Attribute { }

    public static class ResourceIdManager
    {
        // Resource ids are compiled in; there is nothing to update.
        public static void UpdateIdValues() { }
    }

    public static class JNINativeWrapper
    {
        /// <summary>
        /// The delegate comes back unchanged, without the wrapper Mono.Android puts around it to
        /// route exceptions raised inside it to its unhandled-exception handling.
        /// </summary>
        public static Delegate CreateDelegate(Delegate dlg) => dlg;
    }

    public class XAPeerMembers : JniPeerMembers
    {
        public XAPeerMembers(string jniPeerTypeName, Type managedPeerType) : base(jniPeerTypeName, managedPeerType) { }
    }

    public class JavaList<T> : List<T>
    {
        JavaList(IEnumerable<T> items) : base(items) { }

        public static JavaList<T> FromJniHandle(IntPtr handle, JniHandleOwnership transfer)
        {
            var items = JNIEnv.Lookup(handle) as System.Collections.IEnumerable;
            if (transfer == JniHandleOwnership.TransferLocalRef)
                JNIEnv.DeleteLocalRef(handle);
            return items == null ? null : new JavaList<T>(items.Cast<T>());
        }
    }

    public static class JNIEnv
    {
        static readonly object gate = new object();
        static readonly Dictionary<IntPtr, object> table = new Dictionary<IntPtr, object>();
        static long next = 0x1000;

        internal static IntPtr AddPeer(object value)
        {
            lock (gate)
            {
                var handle = new IntPtr(++next);
                table[handle] = value;
                return handle;
            }
        }

        internal static void BindPeer(IntPtr handle, object peer) { lock (gate) table[handle] = peer; }

        internal static object Lookup(IntPtr handle)
        {
            lock (gate)
                return table.TryGetValue(handle, out var value) ? value : null;
        }

        public static IntPtr NewString(string value) => value == null ? IntPtr.Zero : AddPeer(value);

        public static string GetString(IntPtr handle, JniHandleOwnership transfer)
        {
            var value = Lookup(handle);
            if (transfer == JniHandleOwnership.TransferLocalRef)
                DeleteLocalRef(handle);
            return value?.ToString();
        }

        /// <summary>
        /// Removing the table entry drops the handle for every holder, so a peer whose Handle it
        /// was can no longer be found through Lookup or GetObject; JNI frees only that one local
        /// reference and leaves other references to the object alive.
        /// </summary>
        public static void DeleteLocalRef(IntPtr handle) { lock (gate) table.Remove(handle); }

        // A Java array is a copy of the managed one; CopyArray carries changes either way.
        public static IntPtr NewArray(string[] array) => array == null ? IntPtr.Zero : AddPeer(array.Clone());

        public static Array GetArray(IntPtr handle, JniHandleOwnership transfer, Type elementType)
        {
            var source = Lookup(handle) as Array;
            if (transfer == JniHandleOwnership.TransferLocalRef)
                DeleteLocalRef(handle);
            if (source == null)
                return null;
            var copy = Array.CreateInstance(elementType, source.Length);
            Array.Copy(source, copy, source.Length);
            return copy;
        }

        public static void CopyArray(IntPtr source, string[] destination)
        {
            if (Lookup(source) is string[] array)
                Array.Copy(array, destination, Math.Min(array.Length, destination.Length));
        }

        public static void CopyArray(string[] source, IntPtr destination)
        {
            if (Lookup(destination) is string[] array)
                Array.Copy(source, array, Math.Min(array.Length, source.Length));
        }
    }
}

namespace Java.Interop
{
    public interface IJavaPeerable
    {
        JniObjectReference PeerReference { get; }
    }

    public readonly struct JniObjectReference
    {
        public JniObjectReference(IntPtr handle) { Handle = handle; }
        public IntPtr Handle { get; }
    }

    [StructLayout(LayoutKind.Explicit)]
    public struct JniArgumentValue
    {
        [FieldOffset(0)] readonly long j;
        [FieldOffset(0)] readonly bool z;
        [FieldOffset(0)] readonly IntPtr l;

        /// <summary>
        /// Only pointer and boolean arguments can be built here, unlike Java.Interop's
        /// JniArgumentValue, which also has constructors for the other primitive types and for
        /// JniObjectReference; Read gives back any other kind as the whole 64-bit slot.
        /// </summary>
        public JniArgumentValue(IntPtr value) { this = default; l = value; }
        public JniArgumentValue(bool value) { this = default; z = value; }

        internal object Read(char kind) => kind switch
        {
            'Z' => z,
            'L' or '[' => Android.Runtime.JNIEnv.Lookup(l) is Array a ? a.Clone() : Android.Runtime.JNIEnv.Lookup(l),
            _ => j,
        };
    }

    public class JniType
    {
        /// <summary>
        /// Any name is accepted and given a handle; the real JniType looks the class up in the Java
        /// VM and throws if it is not found.
        /// </summary>
        public JniType(string name) { Name = name; PeerReference = new JniObjectReference(Android.Runtime.JNIEnv.AddPeer(this)); }
        public string Name { get; }
        public JniObjectReference PeerReference { get; }
        public override string ToString() => "class " + Name;
    }

    public class JniPeerMembers
    {
        public JniPeerMembers(string jniPeerTypeName, Type managedPeerType)
        {
            JniPeerType = new JniType(jniPeerTypeName);
            ManagedPeerType = managedPeerType;
            InstanceMethods = new JniInstanceMethods(this);
            StaticMethods = new JniStaticMethods(this);
            StaticFields = new JniStaticFields(this);
        }

        public JniType JniPeerType { get; }
        public Type ManagedPeerType { get; }
        public JniInstanceMethods InstanceMethods { get; }
        public JniStaticMethods StaticMethods { get; }
        public JniStaticFields StaticFields { get; }

        internal unsafe void Call(string id, IntPtr self, JniArgumentValue* args)
            => JniCallLog.Add(new JniCall(JniPeerType.Name, id, self, args));
    }

    public sealed unsafe class JniInstanceMethods
    {
        readonly JniPeerMembers members;
        internal JniInstanceMethods(JniPeerMembers members) { this.members = members; }

        // Allocates the Java object's handle; FinishCreateInstance runs (prints) the constructor.
        public JniObjectReference StartCreateInstance(string constructorSignature, Type declaringType, JniArgumentValue* parameters)
            => new JniObjectReference(Android.Runtime.JNIEnv.AddPeer(new object()));

        public void FinishCreateInstance(string constructorSignature, IJavaPeerable self, JniArgumentValue* parameters)
            => members.Call("<init>." + constructorSignature, self.PeerReference.Handle, parameters);

        public void InvokeVirtualVoidMethod(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters)
            => members.Call(encodedMember, self.PeerReference.Handle, parameters);
    }

    public sealed unsafe class JniStaticMethods
    {
        readonly JniPeerMembers members;
        internal JniStaticMethods(JniPeerMembers members) { this.members = members; }

        public JniObjectReference InvokeObjectMethod(string encodedMember, JniArgumentValue* parameters)
        {
            members.Call(encodedMember, IntPtr.Zero, parameters);
            return default;
        }

        public void InvokeVoidMethod(string encodedMember, JniArgumentValue* parameters)
            => members.Call(encodedMember, IntPtr.Zero, parameters);
    }

    public sealed class JniStaticFields
    {
        readonly JniPeerMembers members;
        internal JniStaticFields(JniPeerMembers members) { this.members = members; }

        public unsafe JniObjectReference GetObjectValue(string encodedMember)
        {
            members.Call(encodedMember, IntPtr.Zero, null);
            return default;
        }
    }

    // One Java call as it reached the JNI stand-in: the class, the JNI id (name.signature), the
    // receiver's handle (zero for static members) and the arguments read from the handle table.
    public sealed class JniCall
    {
        internal unsafe JniCall(string type, string id, IntPtr self, JniArgumentValue* args)
        {
            Type = type;
            Id = id;
            This = self;
            var kinds = ParameterKinds(id);
            Arguments = args == null ? new object[0] : kinds.Select((k, i) => args[i].Read(k)).ToArray();
        }

        public string Type { get; }
        public string Id { get; }
        public IntPtr This { get; }
        public object[] Arguments { get; }

        // 'Z' boolean, 'L' object, '[' array, other letters primitives; fields have none.
        static List<char> ParameterKinds(string id)
        {
            var kinds = new List<char>();
            int i = id.IndexOf('(') + 1;
            while (i > 0 && id[i] != ')')
            {
                char c = id[i];
                while (id[i] == '[') i++;
                if (id[i] == 'L') i = id.IndexOf(';', i);
                kinds.Add(c);
                i++;
            }
            return kinds;
        }

        static string Show(object value) => value switch
        {
            null => "null",
            string s => "\"" + s + "\"",
            bool b => b ? "true" : "false",
            Array a => "[" + string.Join(", ", a.Cast<object>().Select(Show)) + "]",
            long l => l.ToString(),
            Java.Lang.Object o => $"{o.GetType().Name}@0x{o.Handle.ToInt64():x}",
            _ => value.GetType().Name,
        };

        public override string ToString()
            => $"{Type}.{Id}{(This == IntPtr.Zero ? " static" : $" on 0x{This.ToInt64():x}")} ({string.Join(", ", Arguments.Select(Show))})";
    }

    public static class JniCallLog
    {
        static readonly List<JniCall> calls = new List<JniCall>();

        public static IReadOnlyList<JniCall> Calls { get { lock (calls) return calls.ToArray(); } }

        internal static void Add(JniCall call)
        {
            lock (calls) calls.Add(call);
            Console.WriteLine("[JNI] " + call);
        }
    }
}
