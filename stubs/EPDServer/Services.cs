// Stand-in for the EPD service: answers the library's queries from the simulation and keeps the
// callers' callback channels.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.ServiceModel;
using System.Xml.Serialization;
using EPCommon.Model.Scripts;
using EPInterface;
using EPInterface.Data;

namespace EPDServer
{
    public class EPDService : IEPDService
    {
        public float[] QueryWave(int channel) => Simulation.Wave;

        public CRawDataItem QueryData(int channel) => Simulation.Read(channel, Simulation.Now);

        public List<long> QueryStepTime(int channel) => Simulation.StepTimes(channel, Simulation.Now);

        public long QueryRecipeTime(int channel) => Simulation.RecipeStart(channel, Simulation.Now);

        public Tuple<string, string> QueryModel(int channel)
        {
            var model = new ScriptModelDefine
            {
                Name = "Model" + channel,
                Regions = Simulation.RegionNames.Select(x => new ScriptItemDefine { Name = x }).ToList(),
                Formulas = Simulation.FormulaNames.Select(x => new ScriptItemDefine { Name = x }).ToList()
            };
            var xml = new StringWriter();
            new XmlSerializer(typeof(ScriptModelDefine)).Serialize(xml, model);
            return Tuple.Create(model.Name, xml.ToString());
        }
    }

    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple)]
    public class EPDCallbackService : IEPDCallbackService
    {
        readonly ConcurrentDictionary<Guid, IEPDCallback> clients = new ConcurrentDictionary<Guid, IEPDCallback>();

        public int ClientCount => clients.Count;

        public void Register(Guid id)
        {
            clients[id] = OperationContext.Current.GetCallbackChannel<IEPDCallback>();
        }

        public void UnRegister(Guid id)
        {
            clients.TryRemove(id, out _);
        }

        public void Notify(int channel, EPDEventType type, string message)
        {
            Send(x => x.OnNotify(channel, type, message));
        }

        public void Trigger(int channel, string name, long ticket)
        {
            Send(x => x.OnTrigger(channel, name, ticket));
        }

        /// <summary>
        /// A client whose channel fails is dropped.
        /// </summary>
        void Send(Action<IEPDCallback> call)
        {
            foreach (var client in clients)
            {
                try
                {
                    call(client.Value);
                }
                catch (Exception)
                {
                    clients.TryRemove(client.Key, out _);
                }
            }
        }
    }
}
