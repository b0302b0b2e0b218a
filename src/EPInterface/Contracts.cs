using System;
using System.Collections.Generic;
using System.ServiceModel;
using EPInterface.Data;
using Torrozo.Core.WCF;

namespace EPInterface
{
    /// <summary>
    /// The EPD service: per channel, the pixel wavelengths, the latest data, the current recipe's
    /// start and step tickets (milliseconds), and the model (name, XML) of the recipe.
    /// </summary>
    [ServiceContract]
    public interface IEPDService
    {
        [OperationContract]
        float[] QueryWave(int channel);

        [OperationContract]
        CRawDataItem QueryData(int channel);

        [OperationContract]
        List<long> QueryStepTime(int channel);

        [OperationContract]
        long QueryRecipeTime(int channel);

        [OperationContract]
        Tuple<string, string> QueryModel(int channel);
    }

    public interface IEPDCallback
    {
        [OperationContract(IsOneWay = true)]
        void OnNotify(int channel, EPDEventType type, string message);

        [OperationContract(IsOneWay = true)]
        void OnTrigger(int channel, string name, long ticket);
    }

    [ServiceContract(CallbackContract = typeof(IEPDCallback))]
    public interface IEPDCallbackService
    {
        [OperationContract]
        void Register(Guid id);

        [OperationContract]
        void UnRegister(Guid id);
    }

    /// <summary>
    /// Service is a proxy made from the "Client_IEPDService" endpoint of the application's
    /// configuration; a faulted proxy is replaced, so polling goes on once the service is back.
    /// </summary>
    public class EPDClient
    {
        private readonly ChannelFactory<IEPDService> factory = new ChannelFactory<IEPDService>("Client_IEPDService");
        private IEPDService service;

        public IEPDService Service
        {
            get
            {
                lock (factory)
                    return service = Channels.Usable(factory, service);
            }
        }
    }
}
