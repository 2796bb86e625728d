/*
 * Runs background work for a service in two ways. QueueTask adds a function returning bool, with
 * retry settings, to a first-in, first-out queue keyed by an int id, and StartQueue runs a single
 * worker task that takes jobs one at a time until the queue is empty, then stops until more work
 * arrives. SpawnTask instead runs each action at once on its own task, tracked by a Guid until
 * TaskDone removes it. Dispose waits briefly for those spawned tasks. Each mechanism has its own
 * lock over its own collections.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ElteVan.Domain.Services.Implementations
{
    /// <summary>
    /// One queued job: the function, how many tries it gets and the pause after a failed try;
    /// defaults are one try, no pause.
    /// </summary>
    public class Retry
    {
        public Retry()
        {
            PauseMSecs = 0;
            Attempts = 1;
        }

        public int PauseMSecs { get; set; }
        public int Attempts { get; set; }
        public Func<bool> Function { get; set; }
    }

    public class ServiceBase
    {
        // Tasks queue
        private Dictionary<Guid, Task> _tasks;
        /// <summary>
        /// Guards _tasks, which is changed both by SpawnTask callers and by each spawned task as it
        /// finishes.
        /// </summary>
        private object _taskLock;
        // Retrying task queue
        private List<int> _queuedTasksList = new List<int>();
        /// <summary>
        /// The list holds queue order and the dictionary maps each id to its job; both are changed
        /// together under _taskQueueLock.
        /// </summary>
        private Dictionary<int, Retry> _queuedTasksDict = new Dictionary<int, Retry>();
        /// <summary>
        /// Read and written only under _taskQueueLock, so at most one worker loop exists.
        /// </summary>
        private bool _queueRunning;
        private object _taskQueueLock;

        public ServiceBase()
        {
            _tasks = new Dictionary<Guid, Task>();
            _taskLock = new Object();
            _taskQueueLock = new object();
        }

        /// <summary>
        /// Returns false only for a null function; a call whose id is already queued is silently
        /// dropped but still returns true. Attempts below 1 become 1, so attempts 0 runs the
        /// function once.
        /// </summary>
        public bool QueueTask(Func<bool> func, int attempts = 1, int pauseMSecs = 0, int? identifier = null)
        {
            if (func == null)
            {
                return false;
            }
            else
            {
                lock (_taskQueueLock)
                {
                    if (!identifier.HasValue)
                    {
                        do
                        {
                            // Next(0, int.MaxValue) gives 0 to int.MaxValue - 1; the loop repeats
                            // until the id is unused.
                            identifier = (new Random()).Next(0, int.MaxValue);
                        }
                        while (_queuedTasksDict.ContainsKey(identifier.Value));
                    }

                    if (!_queuedTasksDict.ContainsKey(identifier.Value))
                    {
                        Retry r = new Retry()
                        {
                            PauseMSecs = pauseMSecs,
                            Attempts = (attempts >= 1) ? attempts : 1,
                            Function = func
                        };

                        _queuedTasksList.Add(identifier.Value);
                        _queuedTasksDict.Add(identifier.Value, r);
                    }
                }

                // Called outside the lock; StartQueue takes the lock itself and returns at once if
                // a worker is already running.
                StartQueue();
            }

            return true;
        }

        protected async void StartQueue()
        {
            lock (_taskQueueLock)
            {
                if (_queueRunning)
                {
                    return;
                }

                // Set before the worker starts so a concurrent QueueTask cannot start a second
                // one.
                _queueRunning = true;
            }

            Task t = new Task(() => 
            {
                int identifier = 0;
                while (true)
                {
                    Retry r = null;
                    lock (_taskQueueLock)
                    {
                        if (_queuedTasksList.Count == 0)
                        {
                            // Cleared under the same lock QueueTask adds under, so a job added
                            // after this point sees the flag false and starts a new worker.
                            _queueRunning = false;
                            App.LoggerService.WriteMessage("QUEUE EMPTY: (" + this.GetType().FullName + ")");
                            break;
                        }

                        // The head is only read here; it stays queued while it runs, so a caller
                        // reusing its id is ignored until it finishes.
                        identifier = _queuedTasksList[0];
                        r = _queuedTasksDict[identifier];
                    }

                    if (r != null)
                    {
                        // Stops at the first true result; an exception counts as a failure. With
                        // Attempts 3, PauseMSecs 1000 and constant failure: three runs, each
                        // followed by a one-second wait.
                        for (int i = 0; i < r.Attempts; i++)
                        {
                            App.LoggerService.WriteMessage("QUEUE EXECUTING: (" + this.GetType().FullName + "): " + identifier.ToString());

                            bool succeeded;
                            try
                            {
                                succeeded = r.Function();
                            }
                            catch (Exception ex)
                            {
                                App.LoggerService.WriteMessage("QUEUE EXCEPTION: (" + this.GetType().FullName + "): " + identifier.ToString() + " " + ex.Message);
                                succeeded = false;
                            }

                            if (succeeded)
                            {
                                break;
                            }
                            else if (r.PauseMSecs > 0)
                            {
                                // Blocks the worker, holding back every job behind this one.
                                Task.Delay(r.PauseMSecs).Wait();
                            }
                        }

                        // The job leaves the queue whether or not it succeeded; RemoveAt(0)
                        // matches the id read above because only this worker removes entries.
                        lock (_taskQueueLock)
                        {
                            _queuedTasksDict.Remove(identifier);
                            _queuedTasksList.RemoveAt(0);
                        }
                    }
                }
            });
            
            t.Start();
        }

        /// <summary>
        /// Logs any exception from the action instead of rethrowing it, and always returns true.
        /// </summary>
        public bool SpawnTask(Action task)
        {
            Guid taskGuid = Guid.NewGuid();
            Task t = new Task(() =>
            {
                try
                {
                    task();
                }
                catch (Exception ex)
                {
                    App.LoggerService.WriteMessage("TASK EXCEPTION: (" + this.GetType().FullName + "): " + ex.Message);
                }
                TaskDone(taskGuid);
            });

            // The entry is added before Start, so the task's own TaskDone call cannot run before
            // it exists.
            lock (_taskLock)
            {
                _tasks.Add(taskGuid, t);
            }

            t.Start();
            return true;
        }

        /// <summary>
        /// Unknown ids are ignored and the result is always true; the check inside the lock covers
        /// another caller removing the id first.
        /// </summary>
        public bool TaskDone(Guid taskID)
        {
            if (_tasks.ContainsKey(taskID))
            {
                lock (_taskLock)
                {
                    if (_tasks.ContainsKey(taskID))
                    {
                        _tasks.Remove(taskID);
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Waits at most 5000 ms for a snapshot of spawned tasks; queued retry jobs are not waited
        /// on.
        /// </summary>
        public void Dispose()
        {
            Task[] tasks;
            lock (_taskLock)
            {
                tasks = new Task[_tasks.Values.Count];
                _tasks.Values.CopyTo(tasks, 0);
            }

            Task.WaitAll(tasks, 5000);
        }
    }
}
