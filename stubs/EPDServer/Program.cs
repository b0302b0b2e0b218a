// Stand-in for the EPD service: hosts the service and its callbacks on this machine (App.config)
// and runs until it is stopped, notifying recipe starts and triggering end points.
using System;
using System.Linq;
using System.ServiceModel;
using System.Threading;
using EPInterface.Data;

namespace EPDServer
{
    static class Program
    {
        static void Main()
        {
            var callbacks = new EPDCallbackService();
            var hosts = new[] { new ServiceHost(typeof(EPDService)), new ServiceHost(callbacks) };
            foreach (var host in hosts)
                host.Open();
            Console.WriteLine("EPD stand-in listening on " +
                string.Join(", ", hosts.SelectMany(x => x.Description.Endpoints).Select(x => x.Address.Uri)));

            var channels = Enumerable.Range(0, Simulation.ChannelCount).ToArray();
            var recipes = channels.Select(x => Simulation.RecipeStart(x, Simulation.Now)).ToArray();
            var ratios = channels.Select(x => Simulation.Read(x, Simulation.Now).TrendData[0]).ToArray();
            while (true)
            {
                Thread.Sleep(200);
                var now = Simulation.Now;
                foreach (var channel in channels)
                {
                    var start = Simulation.RecipeStart(channel, now);
                    var ratio = Simulation.Read(channel, now).TrendData[0];
                    if (start != recipes[channel])
                        callbacks.Notify(channel, EPDEventType.Info, $"Channel {channel}: recipe started");
                    else if (ratios[channel] >= Simulation.EndPointLevel && ratio < Simulation.EndPointLevel)
                        callbacks.Trigger(channel, Simulation.FormulaNames[0], now);
                    recipes[channel] = start;
                    ratios[channel] = ratio;
                }
            }
        }
    }
}
