using System;
using System.ServiceModel;

namespace Torrozo.Core.WCF
{
    /// <summary>
    /// A duplex channel to T made from the named client endpoint of the application's
    /// configuration. A faulted channel is aborted and made anew on the next call.
    /// </summary>
    public class DuplexChannelServiceClientWrapper<T> where T : class
    {
        private readonly DuplexChannelFactory<T> factory;
        private T channel;

        /// <param name="name">The service's name, for the caller's own reference.</param>
        public DuplexChannelServiceClientWrapper(InstanceContext callback, string endpointConfigurationName, string name)
        {
            factory = new DuplexChannelFactory<T>(callback, endpointConfigurationName);
        }

        public void Invoke(Action<T> action)
        {
            lock (factory)
                action(channel = Channels.Usable(factory, channel));
        }
    }

    internal static class Channels
    {
        /// <summary>
        /// Returns channel, or a new one from factory when it is missing or faulted; a faulted
        /// channel is aborted first.
        /// </summary>
        internal static T Usable<T>(ChannelFactory<T> factory, T channel)
        {
            var current = channel as ICommunicationObject;
            if (current != null && current.State != CommunicationState.Faulted)
                return channel;
            current?.Abort();
            return factory.CreateChannel();
        }
    }
}
