using System;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace VCapStream.Tests
{
    /// <summary>
    /// Drives the program's windows from a test: pumps messages, answers modal dialogs, clicks.
    /// </summary>
    static class Ui
    {
        public static bool Pump(Func<bool> done, int timeoutMs = 10000)
        {
            Stopwatch sw = Stopwatch.StartNew();
            while (!done() && sw.ElapsedMilliseconds < timeoutMs) {
                Application.DoEvents();
                Thread.Sleep(10);
            }
            return done();
        }

        private static readonly System.Collections.Generic.List<System.Windows.Forms.Timer> m_Timers = new System.Collections.Generic.List<System.Windows.Forms.Timer>();

        /// <summary>
        /// Drops the dialog answers that a test left unused.
        /// </summary>
        public static void Reset()
        {
            m_Timers.ForEach(t => t.Dispose());
            m_Timers.Clear();
        }

        /// <summary>
        /// The next dialog of type T that opens (modal or not) is handed to act once it is shown;
        /// which, when given, picks among the open ones.
        /// </summary>
        public static void OnDialog<T>(Action<T> act, Func<T, bool> which = null) where T : Form
        {
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
            m_Timers.Add(timer);
            timer.Interval = 50;
            timer.Tick += (s, e) => {
                T frm = Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible && (which == null || which(f)));
                if (frm != null) {
                    timer.Stop();
                    timer.Dispose();
                    act(frm);
                }
            };
            timer.Start();
        }

        /// <summary>
        /// Answers the next message box: returns a holder that receives its text.
        /// </summary>
        public static string[] OnMessage(string button = "button1")
        {
            string[] text = new string[1];
            OnDialog<FormRingMsg>(f => {
                text[0] = Find<Label>(f, "lbl_Message").Text;
                Click(f, button);
            });
            return text;
        }

        public static T Find<T>(Control root, string name) where T : Control
        {
            return (T)root.Controls.Find(name, true).Single();
        }

        public static void Click(Control root, string name)
        {
            Find<Button>(root, name).PerformClick();
        }

        public static void Set(Control root, string name, string text)
        {
            Find<Control>(root, name).Text = text;
        }

        public static void Menu(Form frm, string text)
        {
            foreach (ToolStripMenuItem top in frm.MainMenuStrip.Items) {
                foreach (ToolStripItem item in top.DropDownItems) {
                    if (item.Text == text) {
                        item.PerformClick();
                        return;
                    }
                }
            }
            throw new ArgumentException(text);
        }

        public static int FreePort()
        {
            TcpListener l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }
    }
}
