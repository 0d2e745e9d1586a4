// The RW420 stand-in as a process of its own, for a by-hand run of the field app: the printer
// (Rw420PrinterHost) listens on 127.0.0.1 at the port given as its argument (the field app's
// Rw420PrinterPort setting) and writes what it is sent (a ticket's ZPL) to standard output; while
// its card reader is on ("! U1 MCR <eighths of a second>"), a line typed on standard input is
// read as a card's track 1 (e.g. a VIN) and sent back as the reader does.
using System;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;

namespace Stubs.Rw420Printer
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            using (var printer = new ConsoleRw420(int.Parse(args[0])))
            {
                Console.WriteLine("RW420 stand-in on 127.0.0.1:" + printer.Port);
                string line;
                while ((line = Console.ReadLine()) != null)
                    printer.Swipe(line);
                Thread.Sleep(Timeout.Infinite);
            }
        }

        private sealed class ConsoleRw420 : Rw420PrinterHost
        {
            private readonly object _SyncRoot = new object();
            private Stream _Reader;
            private DateTime _ReaderOffAt;

            public ConsoleRw420(int port) : base(port) { }

            public void Swipe(string track)
            {
                lock (_SyncRoot)
                {
                    if (_Reader == null || DateTime.Now > _ReaderOffAt)
                    {
                        Console.WriteLine("(the card reader is off)");
                        return;
                    }
                    var answer = Encoding.ASCII.GetBytes("T1:" + track + "\r\n");
                    _Reader.Write(answer, 0, answer.Length);
                    _Reader = null;
                }
            }

            protected override string Answer(string text, Stream stream)
            {
                text = base.Answer(text, stream);
                var mcr = Regex.Match(text, @"! U1 MCR (\d+)[^\n]*\n");
                if (mcr.Success)
                {
                    lock (_SyncRoot)
                    {
                        _Reader = stream;
                        _ReaderOffAt = DateTime.Now.AddMilliseconds(int.Parse(mcr.Groups[1].Value) * 125);
                    }
                    Console.WriteLine("(the card reader is on: type a card's track 1)");
                    text = text.Remove(mcr.Index, mcr.Length);
                }
                Console.Write(text);
                return text;
            }
        }
    }
}
