// Stand-in for ESCPOS_NET (not served here): a printer reached over TCP that is sent ESC/POS bytes
// and reports the automatic status it sends back.
using System.Net.Sockets;

namespace ESCPOS_NET
{
    public class PrinterStatusEventArgs : EventArgs
    {
        public bool IsPrinterOnline { get; set; }
        public bool IsCoverOpen { get; set; }
        public bool IsPaperOut { get; set; }
        public bool IsPaperLow { get; set; }
        public bool IsCashDrawerOpen { get; set; }
    }

    public class NetworkPrinter : IDisposable
    {
        private readonly TcpClient _client;
        private readonly NetworkStream _stream;
        private readonly CancellationTokenSource _stop = new CancellationTokenSource();

        public event EventHandler StatusChanged;

        public NetworkPrinter(string ipAddress, int port, bool reconnectOnTimeout)
        {
            _client = new TcpClient();
            _client.Connect(ipAddress, port);
            _stream = _client.GetStream();
            _ = Task.Run(ReadStatus);
        }

        public void Write(byte[] bytes)
        {
            _stream.Write(bytes, 0, bytes.Length);
            _stream.Flush();
        }

        // The automatic status back is four bytes: drawer, offline and cover in the first,
        // paper near end and end in the third.
        private async Task ReadStatus()
        {
            var status = new byte[4];
            try
            {
                while (!_stop.IsCancellationRequested && await _stream.ReadAtLeastAsync(status, 4, true, _stop.Token) == 4)
                {
                    StatusChanged?.Invoke(this, new PrinterStatusEventArgs
                    {
                        IsCashDrawerOpen = (status[0] & 0x04) != 0,
                        IsPrinterOnline = (status[0] & 0x08) == 0,
                        IsCoverOpen = (status[0] & 0x20) != 0,
                        IsPaperLow = (status[2] & 0x03) != 0,
                        IsPaperOut = (status[2] & 0x0C) != 0
                    });
                }
            }
            catch (Exception ex) when (ex is IOException || ex is OperationCanceledException || ex is ObjectDisposedException || ex is EndOfStreamException)
            {
            }
        }

        public void Dispose()
        {
            _stop.Cancel();
            _client.Dispose();
        }
    }
}
