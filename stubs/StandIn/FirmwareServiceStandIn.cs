// Stand-in for the firmware web service (a server): a WCF host of the project's own
// IMaestroCustomer contract over basicHttpBinding on a loopback URL, serving the firmware tree and
// images from a folder and calibrations from one text file per serial.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.ServiceModel;
using Maestro.Interface.MaestroService;

namespace StandIn
{
    public class FirmwareServiceStandIn : IDisposable
    {
        private const int ChunkSize = 256;

        private readonly string _url;
        private readonly FirmwareService _service;
        private ServiceHost _host;

        public FirmwareServiceStandIn(string url, string firmwareFolder, string calibrationFolder)
        {
            _url = url;
            _service = new FirmwareService(firmwareFolder, calibrationFolder);
        }

        public void Start()
        {
            var binding = new BasicHttpBinding { MaxReceivedMessageSize = 64 * 1024 * 1024 };
            _host = new ServiceHost(_service, new Uri(_url));
            _host.AddServiceEndpoint(typeof(IMaestroCustomer), binding, "");
            _host.Open();
        }

        public void Dispose()
        {
            if (_host == null) return;
            try
            {
                _host.Close(TimeSpan.FromSeconds(2));
            }
            catch (Exception)
            {
                _host.Abort();
            }
            _host = null;
        }

        [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple)]
        private class FirmwareService : IMaestroCustomer
        {
            private readonly string _firmwareFolder;
            private readonly string _calibrationFolder;

            public FirmwareService(string firmwareFolder, string calibrationFolder)
            {
                _firmwareFolder = firmwareFolder;
                _calibrationFolder = calibrationFolder;
            }

            public List<CategoryOfFirmware> GetFirmwareTree(ulong serial)
            {
                var tree = new List<CategoryOfFirmware>();
                if (!Directory.Exists(_firmwareFolder)) return tree;
                foreach (var folder in Directory.GetDirectories(_firmwareFolder).OrderBy(f => f, StringComparer.Ordinal))
                    tree.Add(new CategoryOfFirmware
                    {
                        Name = Path.GetFileName(folder),
                        FirmwareNames = Directory.GetFiles(folder).Select(Path.GetFileName)
                            .OrderBy(n => n, StringComparer.Ordinal).ToList()
                    });
                return tree;
            }

            public List<byte[]> GetFirmware(ulong serial, string firmwareName)
            {
                var chunks = new List<byte[]>();
                if (!Directory.Exists(_firmwareFolder)) return chunks;
                var file = Directory.GetDirectories(_firmwareFolder).OrderBy(f => f, StringComparer.Ordinal)
                    .SelectMany(folder => Directory.GetFiles(folder).OrderBy(f => f, StringComparer.Ordinal))
                    .FirstOrDefault(f => Path.GetFileName(f) == firmwareName);
                if (file == null) return chunks;

                var bytes = File.ReadAllBytes(file);
                for (var offset = 0; offset < bytes.Length; offset += ChunkSize)
                {
                    var chunk = new byte[Math.Min(ChunkSize, bytes.Length - offset)];
                    Array.Copy(bytes, offset, chunk, 0, chunk.Length);
                    chunks.Add(chunk);
                }
                return chunks;
            }

            public CalibrationData GetCalibration(ulong serial)
            {
                var calibration = new CalibrationData();
                var file = Path.Combine(_calibrationFolder, serial + ".txt");
                if (!File.Exists(file)) return calibration;
                foreach (var line in File.ReadAllLines(file))
                {
                    var parts = line.Split('=');
                    short value;
                    if (parts.Length != 2 || !short.TryParse(parts[1].Trim(), out value)) continue;
                    switch (parts[0].Trim())
                    {
                        case "CalibrationX": calibration.CalibrationX = value; break;
                        case "CalibrationY": calibration.CalibrationY = value; break;
                        case "CalibrationZ": calibration.CalibrationZ = value; break;
                    }
                }
                return calibration;
            }
        }
    }
}
