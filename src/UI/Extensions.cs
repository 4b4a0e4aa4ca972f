/*
 * Waits for a task's result by running Eto UI loop iterations until it completes, so the window
 * stays responsive, then turns cancellation or failure into exceptions.
 */
using System;
using System.Threading.Tasks;
using Eto.Forms;

namespace UI
{
    static class Extensions
    {
        public static T RunWithMessageLoop<T>(this Task<T> task)
        {
            while (!task.IsCompleted)
                Application.Instance.RunIteration();

            if (task.IsCanceled)
                throw new TaskCanceledException();

            // The task's AggregateException becomes the inner exception, so the real error stays
            // in it.
            if (task.IsFaulted)
                throw new InvalidOperationException("Task failed", task.Exception);

            return task.Result;
        }
    }
}
