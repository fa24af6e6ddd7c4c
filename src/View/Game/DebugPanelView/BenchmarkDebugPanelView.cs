/*
 * Extends the debug panel to record FPS readings during a benchmark replay. On start it opens
 * Benchmark/result.csv under the persistent data path for appending and writes a header line; each
 * once-per-second reading is then appended while the writer is open. On finish it closes the file
 * and reads back every run recorded in it as one column per run. It then uploads the table over
 * FTP, with rows aligned by reading index and the latest run in the first column.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using Planet.Service.Benchmark;
using Planet.Service.Localization;
using Planet.Tools;
using Planet.Tools.Extensions;
using Uniject;
using Uniject.Impl;

namespace Planet.View.Game.DebugPanelView
{
    internal class BenchmarkDebugPanelView : DebugPanelView
    {
        private const string FolderName = "Benchmark";
        private const string FileName = "result.csv";
        
        private readonly IBenchmarkReplay _benchmarkReplay;
        private readonly string _dataPath;
        private TextWriter _textWriter;

        public BenchmarkDebugPanelView(
            [Resource("Prefabs/View/Game/DebugPanel",
                ScenePath = "UI Root/Game/Toolbox")] TestableGameObject obj,
            IUnityEventService eventService, IBenchmark benchmark, ILocalizationService localizationService) 
            : base(obj, eventService, localizationService)
        {
            _dataPath = UnityEngine.Application.persistentDataPath;
            // The cast throws if the injected benchmark is not an IBenchmarkReplay.
            _benchmarkReplay = (IBenchmarkReplay) benchmark;
            _benchmarkReplay.BenchmarkStart += BenchmarkReplayOnBenchmarkStart;
            _benchmarkReplay.BenchmarkFinish += BenchmarkReplayOnBenchmarkFinish;
        }

        private void BenchmarkReplayOnBenchmarkFinish()
        {
            try
            {
                _textWriter.Close();
                _textWriter = null;
                // The day.hour.minute.second stamp names the uploaded file.
                var curTime = $"{DateTime.Now.Day}.{DateTime.Now.Hour}.{DateTime.Now.Minute}.{DateTime.Now.Second}";

                var path = Path.Combine(_dataPath, FolderName);
                path = Path.Combine(path, FileName);
                List<List<string>> results = new List<List<string>>();
                List<string> current = null;
                int longestLength = 0;

                using (FileStream file = File.OpenRead(path))
                {
                    using(StreamReader reader = new StreamReader(file))
                    {
                        var currentLength = 0;
                        while (!reader.EndOfStream)
                        {
                            var value = reader.ReadLine();
                            // A line that is not a number is a run header and starts a new column.
                            // E.g. lines Average FPS(x), 60, 59, Average FPS(y), 58 give columns
                            // [header x, 60, 59] and [header y, 58], with a longest length of 3.
                            if (!float.TryParse(value, out float result))
                            {
                                results.Add(new List<string>());
                                current = results[results.Count - 1];
                                longestLength = UnityEngine.MathU.Max(longestLength, currentLength);
                                currentLength = 0;
                            }
                            current.Add(value);
                            currentLength++;
                        }
                        // The last column has no header after it, so its length is folded in here.
                        longestLength = UnityEngine.MathU.Max(longestLength, currentLength);
                    }
                }

                var request = (FtpWebRequest) WebRequest.Create(new Uri($"ftp://192.168.0.200/benchmarkResult({curTime}).csv"));
                request.KeepAlive = true;
                request.UseBinary = true;
                request.Method = WebRequestMethods.Ftp.UploadFile;
                request.Credentials = new NetworkCredential("ftp-user", "<FTP_PASSWORD>");
                using (Stream requestStream = request.GetRequestStream())
                {
                    using (StreamWriter writer = new StreamWriter(requestStream))
                    {
                        for (int i = 0; i < longestLength; ++i)
                        {
                            // Columns are written newest first, and a column shorter than the row
                            // index gets a blank cell. With the example above, the rows are header
                            // y,header x then 58,60 then a blank,59.
                            for (int j = results.Count - 1; j >= 0; --j)
                            {
                                var item = results[j];
                                writer.Write(j == results.Count - 1 ? "{0}" : ",{0}",
                                    item.Count <= i ? " " : item[i]);
                            }
                            writer.Write("\n");
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Any failure, whether reading the file or uploading, is only logged.
                SLogger.LogForcibly("Exception: " + e);
            }
        }

        private void BenchmarkReplayOnBenchmarkStart()
        {
            var time = $"{DateTime.Now.Day}.{DateTime.Now.Hour}.{DateTime.Now.Minute}.{DateTime.Now.Second}";

            var path = Path.Combine(_dataPath, FolderName);
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }
            path = Path.Combine(path, FileName);
            // An empty file is created if missing; the writer below opens it for appending, so
            // earlier runs stay in it.
            if (!File.Exists(path))
            {
                using (var st = File.Create(path))
                {

                }
            }

            _textWriter = new StreamWriter(path, true);
            _textWriter.WriteLine("Average FPS({0})", time);
        }

        public override void OnDestroy()
        {
            _benchmarkReplay.BenchmarkStart -= BenchmarkReplayOnBenchmarkStart;
            _benchmarkReplay.BenchmarkFinish -= BenchmarkReplayOnBenchmarkFinish;
            base.OnDestroy();
        }

        protected override void ShowFPS(float fps)
        {
            base.ShowFPS(fps);
            // The writer is set only between start and finish, so readings outside a run reach the
            // label only. Values use the current culture, the same one float.TryParse uses when
            // the file is read back.
            _textWriter?.WriteLine("{0}", fps.ToString("0.00"));
        }
    }
}
