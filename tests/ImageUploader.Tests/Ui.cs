using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace ImageUploader.Tests
{
    /// <summary>
    /// Runs the program's windows as a user would, under Xvfb.
    /// </summary>
    static class Ui
    {
        /// <summary>
        /// The message boxes that Answer closed.
        /// </summary>
        public static readonly List<string> Messages = new List<string>();

        /// <summary>
        /// Hands each window that opens, modal ones included, once to answer, from a timer that
        /// also ticks inside modal loops; message boxes are then closed and counted in Messages.
        /// </summary>
        public static System.Windows.Forms.Timer Answer(Action<Form> answer)
        {
            var answered = new HashSet<Form>();
            var timer = new System.Windows.Forms.Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                foreach (var form in Application.OpenForms.Cast<Form>().Where(f => f.Visible && answered.Add(f)).ToList())
                {
                    answer(form);
                    if (form.GetType().Name == "MessageBoxForm" && !form.IsDisposed)
                    {
                        Messages.Add(form.Text);
                        form.Close();
                    }
                }
            };
            timer.Start();
            return timer;
        }

        /// <summary>
        /// Pumps messages until done() holds, with windows handed to answer.
        /// </summary>
        public static void RunUntil(Func<bool> done, Action<Form> answer)
        {
            using (Answer(answer))
                PumpUntil(done);
        }

        public static void PumpUntil(Func<bool> done)
        {
            var until = DateTime.Now.AddSeconds(30);
            while (!done() && DateTime.Now < until)
            {
                Application.DoEvents();
                Thread.Sleep(20);
            }
            Assert.True(done(), "timed out");
        }

        public static T Field<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
        }

        public static void Click(Form form, string button)
        {
            Field<Button>(form, button).PerformClick();
        }
    }
}
