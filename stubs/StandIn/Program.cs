// Stand-in launcher: starts the stand-in for the gyro unit (a device) and the stand-in for the
// firmware web service (a server), and keeps them up until Enter or Ctrl+C.
using System;
using System.Threading;

namespace StandIn
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            ulong serial = 72058697861383816;
            var version = "1.0";
            var infos = "infos.txt";
            var firmwareOut = "firmware.bin";
            var port = 2000;
            var firmwareDir = "firmware";
            var calibrationDir = "calibration";
            var serviceUrl = "http://127.0.0.1:8733/MaestroService";

            for (var i = 0; i < args.Length; i++)
            {
                var value = i + 1 < args.Length ? args[i + 1] : null;
                if (value == null) return Usage("missing value for " + args[i]);
                switch (args[i])
                {
                    case "--serial": serial = ulong.Parse(value); break;
                    case "--version": version = value; break;
                    case "--infos": infos = value; break;
                    case "--firmware-out": firmwareOut = value; break;
                    case "--port": port = int.Parse(value); break;
                    case "--firmware-dir": firmwareDir = value; break;
                    case "--calibration-dir": calibrationDir = value; break;
                    case "--service-url": serviceUrl = value; break;
                    default: return Usage("unknown option " + args[i]);
                }
                i++;
            }

            using (var unit = new UnitStandIn(serial, version, infos, firmwareOut, port))
            using (var service = new FirmwareServiceStandIn(serviceUrl, firmwareDir, calibrationDir))
            {
                unit.Start();
                Console.WriteLine("Unit stand-in listening on 127.0.0.1:{0} (serial {1}, version {2})", port, serial, version);
                service.Start();
                Console.WriteLine("Firmware service stand-in listening on {0}", serviceUrl);
                Console.WriteLine("Press Enter or Ctrl+C to stop.");

                var stop = new ManualResetEvent(false);
                Console.CancelKeyPress += (sender, e) => { e.Cancel = true; stop.Set(); };
                new Thread(() =>
                {
                    // A line stops; a closed stdin (null) leaves the stand-ins running until killed.
                    if (Console.ReadLine() != null) stop.Set();
                }) { IsBackground = true }.Start();
                stop.WaitOne();
            }
            return 0;
        }

        private static int Usage(string error)
        {
            Console.Error.WriteLine(error);
            Console.Error.WriteLine("options: --serial N --version TEXT --infos FILE --firmware-out FILE --port N " +
                                    "--firmware-dir DIR --calibration-dir DIR --service-url URL");
            return 2;
        }
    }
}
