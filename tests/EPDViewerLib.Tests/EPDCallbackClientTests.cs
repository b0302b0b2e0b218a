/*
 * Hosts the stub callback service in-process and checks two things about the shared
 * EPDCallbackClient. However often Init is called, it must register only once. It must also raise
 * Trigger and Notify with the values the service sends.
 */
using System.Collections.Concurrent;
using System.ServiceModel;
using System.Threading.Tasks;
using EPDServer;
using EPDViewerLib;
using EPInterface.Data;
using Torrozo.Core.Util;
using Xunit;

namespace EPDViewerLib.Tests
{
    public class EPDCallbackClientTests
    {
        [Fact]
        public async Task InitRegistersOnceAndPassesOnTriggersAndNotices()
        {
            // The host gets this one instance, so the test can read its client count and send
            // callbacks through it directly.
            var service = new EPDCallbackService();
            var host = new ServiceHost(service);
            host.Open();
            try
            {
                var client = Singleton<EPDCallbackClient>.Instance;
                // These collections carry events raised on callback threads to the test, which
                // waits up to ten seconds for each.
                var triggers = new BlockingCollection<TriggerEventArgs>();
                var notices = new BlockingCollection<string>();
                client.Trigger += (s, e) => triggers.Add(e);
                client.Notify += (s, e) => notices.Add(e);

                // A pool thread has no synchronization context, so callbacks are not queued to
                // one that this test blocks.
                await Task.Run(() =>
                {
                    client.Init();
                    // A second Init, here with false, must not add a second registration, as the
                    // count of one below requires.
                    client.Init(false);
                });
                Assert.Equal(1, service.ClientCount);

                service.Trigger(1, "Ratio", 125000);
                service.Notify(0, EPDEventType.Info, "recipe started");

                Assert.True(triggers.TryTake(out var trigger, 10000));
                Assert.Equal(1, trigger.Channel);
                Assert.Equal("Ratio", trigger.Name);
                Assert.Equal(125000, trigger.Ticket);
                Assert.True(notices.TryTake(out var notice, 10000));
                Assert.Equal("recipe started", notice);
            }
            finally
            {
                // Abort closes the host at once, without waiting for open sessions to end.
                host.Abort();
            }
        }
    }
}
