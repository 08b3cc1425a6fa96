/*
 * Checks the Java binding of the push subscription manager: Subscribe must make a JNI call,
 * recorded by JniCallLog, to the subscribe method that takes a Context and a String array and
 * returns void, passing the same context object and the channel names in order.
 */
using System.Linq;
using Com.Symetec.Android;
using Java.Interop;
using Xunit;

namespace Jalvifen.Tests
{
    public class SymetecBindingTests
    {
        [Fact]
        public void SubscribeHandsTheChannelArrayToTheJavaCall()
        {
            var context = new Android.Content.Context();
            var manager = new PushSubscriptionManager();
            var channels = new[] { "news", "offers" };

            manager.Subscribe(context, channels);

            var call = JniCallLog.Calls.Last(c => c.This == manager.Handle);
            Assert.Equal("subscribe.(Landroid/content/Context;[Ljava/lang/String;)V", call.Id);
            Assert.Same(context, call.Arguments[0]);
            Assert.Equal(new[] { "news", "offers" }, (string[])call.Arguments[1]);
        }
    }
}
