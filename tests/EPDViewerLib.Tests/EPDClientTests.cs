/*
 * Checks that the shared EPDClient fails while no service is hosted and works once the stub
 * service is. It also checks that the wave, the data and the model agree in size.
 */
using System;
using System.ServiceModel;
using EPCommon.Model.Scripts;
using EPDServer;
using EPInterface;
using Torrozo.Core.Util;
using Xunit;

namespace EPDViewerLib.Tests
{
    public class EPDClientTests
    {
        [Fact]
        public void ServiceWorksOnceTheServiceIsUpAndReadsItsData()
        {
            var client = Singleton<EPDClient>.Instance;
            // No host is open yet, so this call fails; the calls below then show the client
            // recovers once the service is up.
            Assert.ThrowsAny<Exception>(() => client.Service.QueryRecipeTime(0));

            var host = new ServiceHost(typeof(EPDService));
            host.Open();
            try
            {
                var wave = client.Service.QueryWave(0);
                var data = client.Service.QueryData(0);
                var model = (ScriptModelDefine)ObjectSerializer.DeserializeObjectFromXml(client.Service.QueryModel(0).Item2, typeof(ScriptModelDefine));

                // Raw data has one value per wavelength, and the region and trend counts match the
                // model's region and formula lists.
                Assert.Equal(wave.Length, data.RawData.Length);
                Assert.Equal(data.RegionNum, model.Regions.Count);
                Assert.Equal(data.TrendNum, model.Formulas.Count);
            }
            finally
            {
                host.Abort();
            }
        }
    }
}
