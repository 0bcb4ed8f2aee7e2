/*
 * Covers the shared task progress window and its rows, stage reporting for long tasks, the wait
 * dialog with a notification window, a completion source that expires, and password-based text
 * encryption. Collector keeps progress reports in call order, so assertions can follow the
 * reporting calls directly.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using DorvaFen.Core.Classes.Helpers;
using DorvaFen.Core.Classes.Notifications;
using DorvaFen.Core.Classes.Security;
using DorvaFen.Core.Forms;
using DorvaFen.Core.Forms.Components;
using DorvaFen.Tests.Ui;
using Xunit;

namespace DorvaFen.Tests.Forms
{
    public class ProgressAndNoticesTests
    {
        /// <summary>
        /// Report adds inline on the calling thread, unlike Progress&lt;T&gt;, which posts through
        /// the captured synchronization context.
        /// </summary>
        private class Collector<T> : IProgress<T>
        {
            public readonly List<T> Reports = new List<T>();
            public void Report(T value) => Reports.Add(value);
        }

        [Fact]
        public void ATasksProgressRunsToItsEndAndItsRowCanBeRemoved()
        {
            // Shown without a modal host, which would disable the shared window that an earlier test made.
            var host = new HostForm();
            host.Show();
            var task = new TaskProgressPanel();
            // GetInstance returns the shared window, which this test and earlier tests reuse.
            var window = TasksProgressDisplayForm.GetInstance();
            window.ShowOnScreen(null);
            window.AddTaskProgressPanel(task);
            task.SetTaskDescription("Экспорт");
            // Maximum 3, then increments of 2 and 5. The bar reads 3, the label gains the
            // "выполнено" suffix, and the remove button is enabled only once the end is reached.
            task.SetTaskMaxProgressValue(3);
            task.IncTaskProgess(2);
            var remove = UiScript.Find<Button>(task, "removeTaskButton");
            Assert.False(remove.Enabled);
            task.IncTaskProgess(5);
            Assert.Equal(("Экспорт - выполнено", 3, true), (UiScript.Find<Label>(task, "taskDescriptionLabel").Text, UiScript.Find<ProgressBar>(task, "taskProgressBar").Value, remove.Enabled));
            Assert.True(window.Visible);
            // Removing the last row hides the window.
            remove.PerformClick();
            Assert.False(window.Visible);

            // A row that ends after the user closed the window leaves the window's layout alone.
            var late = new TaskProgressPanel();
            window.AddTaskProgressPanel(late);
            window.ShowOnScreen(null);
            // The window is closed before the late row completes. Its table must still have one
            // row after the row is removed.
            window.Close();
            late.SetTaskMaxProgressValue(1);
            late.IncTaskProgess(1);
            UiScript.Find<Button>(late, "removeTaskButton").PerformClick();
            Assert.Equal(1, UiScript.Field<TableLayoutPanel>(window, "contentPanel").RowCount);

            // Minimum is not set and reads as 0.
            var bar = new SimpleProgressBar { Maximum = 10, Value = 4, ProgressColor = Color.Blue, Text = "4 из 10", Size = new Size(100, 20) };
            host.Controls.Add(bar);
            bar.Refresh();
            Assert.Equal((0, 10, 4, "4 из 10"), (bar.Minimum, bar.Maximum, bar.Value, bar.Text));

            host.Close();

            // A window disposed by a close that is not the user's (its owner's, under Windows) is
            // replaced by a new one.
            window.Dispose();
            // GetInstance must hand out a live window after the shared one is disposed.
            Assert.False(TasksProgressDisplayForm.GetInstance().IsDisposed);
        }

        [Fact]
        public void LongTasksReportTheirStages()
        {
            var progress = new Collector<LongExecutingTaskReporter>();
            // Two stages. The constructor reports the initialization message at 0, each
            // SetNextStage adds 1, and every report carries the range 0 to 2.
            var stages = new LongExecutingTaskProgressStageWrapper(progress, 2);
            stages.SetNextStage("Чтение");
            stages.SetNextStage("Запись");
            Assert.Equal(new[] { ("Инициализация...", 0), ("Чтение", 1), ("Запись", 2) }, progress.Reports.Select(r => (r.ProgressMessage, r.TotalProgressValue)).ToArray());
            Assert.All(progress.Reports, r => Assert.Equal((0, 2), (r.TotalProgressMin, r.TotalProgressMax)));
            // The copy constructor keeps the message of the report it copies.
            Assert.Equal("Запись", new LongExecutingTaskReporter(progress.Reports.Last()).ProgressMessage);
        }

        [Fact]
        public void TheWaitDialogAndANotificationOpenAndClose()
        {
            // The NotificationShown handler completes this source, and the source is awaited only
            // after the loop has ended.
            var shown = new TaskCompletionSource<Notification>();
            var notification = new Notification { Level = NotificationLevel.CRITICAL, Message = "Нет связи с камерой" };
            var wait = new InProgressDialog("Анализ...");
            wait.SetTextColor(Color.Red);
            new UiScript()
                .On<InProgressDialog>(dialog =>
                {
                    Assert.Equal("Анализ...", UiScript.All<Label>(dialog).Single().Text);
                    var notice = new UserNotificationForm(notification);
                    notice.NotificationShown += (s, n) => shown.TrySetResult(n);
                    notice.Show(dialog);
                    // A CRITICAL notification is shown with a red background.
                    Assert.Equal(Color.Red, notice.BackColor);
                    Assert.Equal("Нет связи с камерой", UiScript.All<Label>(notice).Single().Text);
                    dialog.Close();
                })
                .Run(wait);
            Assert.Same(notification, shown.Await());
        }

        [Fact]
        public void AnExpirableResultCompletesOrExpires()
        {
            // The long expiry lets TrySetResult win. The short one must expire within
            // TestSupport.Timeout with a null result, after which setting a result fails.
            var answered = new ExpirableTaskCompletionSource<string>(5000);
            Assert.True(answered.TrySetResult("ответ"));
            Assert.Equal("ответ", answered.Task.Result);

            var expired = new ExpirableTaskCompletionSource<string>(100);
            Assert.True(expired.Task.Wait(TestSupport.Timeout));
            Assert.Null(expired.Task.Result);
            Assert.False(expired.TrySetResult("поздно"));
        }

        [Fact]
        public void EncryptedTextDecryptsWithTheSamePasswordOnly()
        {
            // Encryption must report no error and change the text. Decryption returns the original
            // only with the same password.
            var secret = Cryptography.Encrypt("masterkey и ключ", "пароль", out var error);
            Assert.True(string.IsNullOrEmpty(error));
            Assert.NotEqual("masterkey и ключ", secret);
            Assert.Equal("masterkey и ключ", Cryptography.Decrypt(secret, "пароль", out _));
            Assert.NotEqual("masterkey и ключ", Cryptography.Decrypt(secret, "другой", out _));
        }
    }
}
