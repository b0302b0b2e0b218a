/*
 * Receives server-to-client callbacks over a WCF duplex channel and raises them again as .NET
 * events. The singleton EPDCallbackClient is the callback object. Init builds an
 * EPDCallbackServiceClient around it and registers under a fresh Guid. Incoming OnNotify and
 * OnTrigger calls then raise Notify and Trigger.
 */
using System;
using Torrozo.Core.Util;
using Torrozo.Core.WCF;
using EPInterface;

namespace EPDViewerLib
{
    public class EPDCallbackClient : Singleton<EPDCallbackClient>, IEPDCallback
    {
        private EPDCallbackServiceClient _service;
        public event EventHandler<string> Notify;
        public event EventHandler<TriggerEventArgs> Trigger;
        public EPDCallbackClient()
        {
        }
        /// <summary>
        /// With renew set to false, an existing connection is kept; otherwise a new client replaces
        /// it and registers again.
        /// </summary>
        public void Init(bool renew = true)
        {
            if (_service != null && !renew)
                return;
            _service = new EPDCallbackServiceClient(this);
            _service.Register();
        }
        public void OnNotify(int channel, EPInterface.Data.EPDEventType type, string message)
        {
            // Only the message text is passed on; the channel and type are dropped.
            Notify?.Invoke(this, message);
        }
        public void OnTrigger(int channel, string name, long ticket)
        {
            Trigger?.Invoke(this, new TriggerEventArgs() { Channel = channel, Name = name, Ticket = ticket });
        }
    }
    public class TriggerEventArgs
    {
        public int Channel { get; set; }
        public string Name { get; set; }
        public long Ticket { get; set; }
    }
    public class EPDCallbackServiceClient : DuplexChannelServiceClientWrapper<IEPDCallbackService>
    {
        Guid _clientId = Guid.Empty;

        public EPDCallbackServiceClient(IEPDCallback callback)
            : base(new System.ServiceModel.InstanceContext(callback), "Client_IEPDCallbackService", "IEPDCallbackService")
        {
        }

        /// <summary>
        /// A client that already holds an id unregisters it first, then registers under a new Guid.
        /// </summary>
        public void Register()
        {
            if (_clientId != Guid.Empty)
                UnRegister();
            _clientId = Guid.NewGuid();
            Invoke(x => x.Register(_clientId));
        }

        public void UnRegister()
        {
            Invoke(x => x.UnRegister(_clientId));
        }
    }
}
