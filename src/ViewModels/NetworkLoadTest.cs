/*
 * Measures download and then upload throughput against an FTP server and records the result.
 * StartTestCommand begins the download, and the download's finally block starts the upload unless
 * the run was cancelled or failed. The upload's finally block then saves a record through
 * HistoryViewModel. Each phase runs a one-second timer that advances ProgressValue and cancels
 * that phase's own token after the configured number of seconds, so a normal phase ends through
 * cancellation. CancelClicked, shared by both phases and the cancel command, is what tells that
 * timed stop apart from a user cancel or an error.
 */
using System;
using System.IO;
using System.Net;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Microsoft.AppCenter.Crashes;
using NetSpeed2.Models;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace NetSpeed2.ViewModels
{
    public class NetworkLoadTest : CommonBase
    {

        // Login and Password and path to the files with the ftp upload and download server array login & password
        const string ftpLogin = "<FTP_LOGIN>";
        const string ftpPassword = "<FTP_PASSWORD>";
        const string ftpDownloadFile = "ftp://speedtest.example/DownloadTestFile.123";
        const string ftpUploadFile = "ftp://speedtest.example/UploadTestFile.123";

        private double _DownloadSpeed;
        private double _UploadSpeed;
        private double _NeedlePointerSpeed;
        //Progress
        private double _ProgressValue;
        private string _TestStatus;
        private bool _CancelVisible;
       


        public double DownloadSpeed { get => _DownloadSpeed; set { 
                if (_DownloadSpeed == value) {return; }
                _DownloadSpeed = value; OnPropertyChanged(); } }
        public double UploadSpeed { get => _UploadSpeed; set {
                if (_UploadSpeed == value) { return; }
                _UploadSpeed = value; OnPropertyChanged();
            } }
        public double NeedlePointerSpeed
        {
            get => _NeedlePointerSpeed;
            set {
                if (_NeedlePointerSpeed == value) { return; }
                _NeedlePointerSpeed = value;
                OnPropertyChanged();
            }
        }
        public double ProgressValue { get => _ProgressValue; set {
                if (_ProgressValue == value) { return; }
                _ProgressValue = value; OnPropertyChanged();
            } }
        public string TestStatus { get => _TestStatus; set {
                if (_TestStatus == value) { return; }
                _TestStatus = value; OnPropertyChanged();
            } }
        public bool CancelVisible { get => _CancelVisible; set {
                if (_CancelVisible == value) { return; } 
                _CancelVisible = value; OnPropertyChanged();
            } }

        /// <summary>
        /// Reset at the start of each download and set by the cancel command or by an error; both
        /// finally blocks read it to decide whether to continue and save.
        /// </summary>
        bool CancelClicked;
        NetworkInfo networkInfo { get; set; }
        CancellationTokenSource cancelDownloadTokenSource { get; set; }
        CancellationTokenSource cancelUploadTokenSource { get; set; }
        System.Diagnostics.Stopwatch stopwatch { get; set; }
        /// <summary>
        /// Shared by both phases: the download's finally aborts and clears it before starting the
        /// upload, which creates its own request.
        /// </summary>
        FtpWebRequest ftp;
        /// <summary>
        /// In mebibytes rounded to two places, kept in fields so the upload's finally can store
        /// both amounts in the history record.
        /// </summary>
        double DownloadTestData;
        double UploadTestData;
        /// <summary>
        /// The download reads 1 MiB per chunk, while the upload below sends 256 KiB per chunk.
        /// </summary>
        byte[] downloadBuffer = new byte[1048576];
        byte[] uploadBuffer = new byte[262144];

        public NetworkLoadTest()
        {
            TestStatus = "Ready for test ";
            ProgressValue = 0;
            CancelVisible = false;
            // Created with the test, so its lookups start now; the values saved later are whatever
            // those lookups have reached by then.
            networkInfo = new NetworkInfo();
        }

        public ICommand StartTestCommand => new Command(async (parameter) =>
        {
            if(Connectivity.NetworkAccess != NetworkAccess.Internet)
            {
                await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("No Internet", "check the internet connection and restart the app", "OK");
                return;
            }
            // Resets the gauges; StartDownloadTest is async void, so the command returns without
            // waiting for the test.
            DownloadSpeed = UploadSpeed = NeedlePointerSpeed = 0;
            StartDownloadTest();
        });

        public ICommand CancelTestCommand => new Command((parameter) =>
        {
            CancelClicked = true;
            // Null-conditional because each source is cleared to null when its phase ends, so only
            // the running phase's source is cancelled.
            cancelDownloadTokenSource?.Cancel();
            cancelUploadTokenSource?.Cancel();
        });
        private async void StartDownloadTest()
        {
            cancelDownloadTokenSource = new CancellationTokenSource();
            CancellationToken ct = cancelDownloadTokenSource.Token;

            // Путь для сохранения файла
            string filePath = System.IO.Path.Combine(Xamarin.Essentials.FileSystem.AppDataDirectory, Path.GetFileName(ftpDownloadFile));
            // Поток для записи полученного файла
            FileStream fileStream = new FileStream(filePath, FileMode.Create, FileAccess.Write, FileShare.None);
            stopwatch = new System.Diagnostics.Stopwatch();
            // Создаем объект FtpWebRequest       
            ftp = (FtpWebRequest)WebRequest.Create(ftpDownloadFile);
            ftp.Credentials = new NetworkCredential(ftpLogin, ftpPassword);
            ftp.KeepAlive = false;
            ftp.Method = WebRequestMethods.Ftp.DownloadFile;
            ftp.UseBinary = true;
            ftp.Proxy = null;
            ftp.EnableSsl = false;
            // Captured by the timer callback; once this is false, the next tick returns false and
            // the timer stops.
            bool timerRunning = true;

            

            try
            {
                TestStatus = "Download test";
                CancelVisible = true;
                CancelClicked = false;
                int i = 1;
                // With TestTimeSpan 10, ticks 1 to 10 set progress 0.1 through 1.0, and tick 10
                // cancels the token, which stops the read loop at its next check.
                Device.StartTimer(TimeSpan.FromSeconds(1), () =>
                {
                    if (i == SetupViewModel.Setup.TestTimeSpan)
                    {
                        cancelDownloadTokenSource?.Cancel();
                    }
                    if (CancelClicked == false && i <= SetupViewModel.Setup.TestTimeSpan)
                    {
                        ProgressValue = (double)i / SetupViewModel.Setup.TestTimeSpan;
                    }

                    i++;
                    // The timer keeps running until timerRunning is set to false in the finally
                    // block.
                    return timerRunning;
                });
                // Receive server file stream
                var httpWebResponseFtp = await ftp.GetResponseAsync();
                var ftpStream = httpWebResponseFtp.GetResponseStream();
                int contentLen;
                // Started only after the server response arrives, so connection setup is not
                // counted in the speed.
                stopwatch.Start();
                
                while ((contentLen = await ftpStream.ReadAsync(downloadBuffer, 0, downloadBuffer.Length)) > 0)
                {
                    await Task.Run(async () =>
                    {
                        await fileStream.WriteAsync(downloadBuffer, 0, contentLen);
                        // Uses the file's length, the total bytes written so far, not the size of
                        // the latest chunk.
                        DownloadTestData = Math.Round(fileStream.Length / 1024.0 / 1024.0, 2);
                        double seconds = Math.Round(stopwatch.ElapsedMilliseconds / 1000.0, 3);
                        if (stopwatch.ElapsedMilliseconds > 500)
                        {
                            // Mebibytes times 8 over seconds gives megabits per second, e.g. 25
                            // MiB after 4 s gives 25 * 8 / 4 = 50; the 500 ms threshold skips the
                            // first short intervals, which would give inflated figures.
                            NeedlePointerSpeed = DownloadSpeed = Math.Round(DownloadTestData * 8 / seconds, 3);
                        }
                    });

                    // Checked after each chunk is written, so a cancel takes effect only between
                    // reads; this token is not passed to the read itself.
                    ct.ThrowIfCancellationRequested();
                }
            }
            catch (OperationCanceledException)
            {
                // Both a timed stop and a user cancel land here; CancelClicked decides which one
                // it was.
                timerRunning = false;
            }
            catch (Exception ex)
            {
                // An error ends the test as a cancel does: nothing follows it and nothing is saved.
                CancelClicked = true;
                Crashes.TrackError(ex);
            }
            finally
            {
                timerRunning = false;
                // Cleared so that the cancel command no longer reaches this finished phase.
                cancelDownloadTokenSource = null;
                ftp?.Abort();
                ftp = null;
                fileStream?.Close();
                // Progress and needle are reset, while DownloadSpeed keeps its last measured value
                // for display and for the record.
                ProgressValue = NeedlePointerSpeed = 0;
                if (!CancelClicked)
                {
                    // Only a timed stop, with no click and no error, continues to the upload.
                    StartUploadTest();

                }
                else
                {
                    CancelVisible = false;
                    TestStatus = "Test cancelled";
                }
            }

        }

        private async void StartUploadTest()
        {
            TestStatus = "Upload test";
            // A fresh stopwatch so that upload time counts from zero.
            stopwatch = new System.Diagnostics.Stopwatch();
            cancelUploadTokenSource = new CancellationTokenSource();
            // Create FtpWebRequest object
            ftp = (FtpWebRequest)WebRequest.Create(ftpUploadFile);
            ftp.Credentials = new NetworkCredential(ftpLogin, ftpPassword);
            ftp.Method = WebRequestMethods.Ftp.UploadFile;
            // Path to the file to be written
            Assembly assembly = Assembly.GetExecutingAssembly();
            string path = "NetSpeed2.Assets.UploadTestFile.txt";
            // The upload data comes from this embedded resource; if it runs out before the time
            // limit, the loop ends normally and the phase completes without cancellation.
            Stream stream = assembly.GetManifestResourceStream(path);

            bool timerRunning = true;
            // Write to a stream

            try
            {
                Stream ftpStream = await ftp.GetRequestStreamAsync();

                // Loop writing file

                int i = 1;
                Device.StartTimer(TimeSpan.FromSeconds(1), () =>
                {
                    if (i == SetupViewModel.Setup.TestTimeSpan)
                    {
                        cancelUploadTokenSource?.Cancel();
                    }
                    if (CancelClicked == false && i <= SetupViewModel.Setup.TestTimeSpan)
                    {
                        ProgressValue = (double)i / SetupViewModel.Setup.TestTimeSpan;
                    }
                    i++;
                    return timerRunning;

                });

                stopwatch.Start();

                int contentLen;
                // Once the timer or the cancel command cancels this token, the next read throws
                // OperationCanceledException.
                while ((contentLen = await stream.ReadAsync(uploadBuffer, 0, uploadBuffer.Length, cancelUploadTokenSource.Token)) > 0)
                {
                    await ftpStream.WriteAsync(uploadBuffer, 0, contentLen);
                    // Upload in real time, calculate the upload speed
                    await Task.Run(() =>
                    {
                        // The resource stream's position, the bytes read so far, stands for the
                        // amount sent; the speed formula matches the download phase.
                        UploadTestData = Math.Round(stream.Position / 1024.0 / 1024.0, 2);
                        double seconds = Math.Round(stopwatch.ElapsedMilliseconds / 1000.0, 3);
                        if (stopwatch.ElapsedMilliseconds > 500)
                        {
                            NeedlePointerSpeed = UploadSpeed = Math.Round(UploadTestData * 8 / seconds, 3);

                        }
                    });

                }
            }
            catch (OperationCanceledException)
            {
                timerRunning = false;
            }
            catch (Exception ex)
            {
                // An error ends the test as a cancel does: nothing follows it and nothing is saved.
                CancelClicked = true;
                Crashes.TrackError(ex);
            }
            finally
            {
                timerRunning = false;
                ftp?.Abort();
                ftp = null;
                stream.Close();
                cancelUploadTokenSource = null;
                ProgressValue = NeedlePointerSpeed = 0;

                if (!CancelClicked)
                {
                    TestStatus = "Test completed";
                    // Saved only after a complete run; HistoryViewModel.Add puts the record first
                    // and persists the list. The networkInfo values are read at this moment, so a
                    // lookup still pending gives its default value.
                    HistoryViewModel.Add(new TestModel()
                    {
                        DownloadSpeed = DownloadSpeed,
                        UploadSpeed = UploadSpeed,
                        LanName = networkInfo.NetworkName,
                        TestTime = DateTime.Now.ToLocalTime(),
                        Hostname = networkInfo.HostName,
                        LocalIPv4Adress = networkInfo.LocalIPv4Adress,
                        NetworkName = networkInfo.NetworkName,
                        ConnectionProfiles = networkInfo.ConnectionProfiles,
                        TestTimeSpan = SetupViewModel.Setup.TestTimeSpan,
                        DownloadloadTestData = DownloadTestData,
                        UploadTestData = UploadTestData,
                        PublicIPv4Adress = networkInfo.HostInfo.query,
                        ISP = networkInfo.HostInfo.isp,
                        PublicIPv6Adress = networkInfo.IPv6,
                        Organization = networkInfo.HostInfo.org,
                        GpsLatitude = networkInfo.GpsLatitude,
                        GpsLongitude = networkInfo.GpsLongitude,
                        IpLatitude = networkInfo.IpLatitude,
                        IpLongitude = networkInfo.IpLongitude,
                        gpsLocation = networkInfo.gpsLocation,
                        ipLocation = networkInfo.ipLocation
                    });
                }
                else
                {
                    TestStatus = "Test cancelled";
                }
                // Hidden after both outcomes, because the whole test ends here either way.
                CancelVisible = false;
            }

        }
    }
}
