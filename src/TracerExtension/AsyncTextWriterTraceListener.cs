#region Imports
using System;
using System.IO;
using System.Text;
using System.Threading;
using System.Linq;
using System.Collections.Generic;
using System.Globalization;
using System.Diagnostics;
using JaldeMex.Automation.SoMachineBasic.Common.CommonCore;
using JaldeMex.Automation.SoMachineBasic.Common.CommonCore.Lifecycle;
#endregion

namespace JaldeMex.Automation.SoMachineBasic.Common.CommonHelper.TracerExtension
{
    /// <summary>
    /// Queues messages and writes them on one shared low-priority background thread used by all
    /// instances.
    /// </summary>
    public class AsyncTextWriterTraceListener: TextWriterTraceListener
    {
        #region Constructor
        public AsyncTextWriterTraceListener()
        {
            StartWorkingThread();
        }

        public AsyncTextWriterTraceListener(Stream stream)
        {
            StartWorkingThread();
            // Assigned after the thread starts; the thread only writes after this listener's event
            // is set by Write.
            Writer = new StreamWriter(stream);
        }

        public AsyncTextWriterTraceListener(string fileName)
        {
            StartWorkingThread();
            // A relative file name resolves against the application base directory, not the
            // current directory; the file is opened in append mode.
            var absFilename = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, fileName);
            var dirFilename = Path.GetDirectoryName(absFilename);
            // Creates any missing folders in the path so opening the StreamWriter does not fail.
            Directory.CreateDirectory(dirFilename);
            Writer = new StreamWriter(absFilename, true, Encoding.UTF8);
        }

        public AsyncTextWriterTraceListener(TextWriter writer)
        {
            StartWorkingThread();
            Writer = writer;
        }

        public AsyncTextWriterTraceListener(Stream stream, string name) : base(stream, name)
        {
            StartWorkingThread();
            Writer = new StreamWriter(stream, Encoding.UTF8);
        }

        public AsyncTextWriterTraceListener(string fileName, string name) : base(fileName, name)
        {
            StartWorkingThread();
            var absFilename = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, fileName);
            var dirFilename = Path.GetDirectoryName(absFilename);
            Directory.CreateDirectory(dirFilename);
            Writer = new StreamWriter(absFilename, true, Encoding.UTF8);
        }

        public AsyncTextWriterTraceListener(TextWriter writer, string name) : base(writer, name)
        {
            StartWorkingThread();
            Writer = writer;
        }

        #endregion

        #region Private members static
        private static object _globalSyncRoot = new object();
        private static ManualResetEventSlim _changedListner = new ManualResetEventSlim(false);
        private static Thread _workingThread = null;
        private static CancellationTokenSource _doStop = null;
        private static ManualResetEventSlim _stopDone = new ManualResetEventSlim(false);
        private static List<WeakReference<AsyncTextWriterTraceListener>> _runningListeners = new List<WeakReference<AsyncTextWriterTraceListener>>();
        private static DelegatesLifecycleSubscriber _subscriver = null;

        #endregion

        #region Private members standard
        private ManualResetEventSlim _receivedEvent = new ManualResetEventSlim(false);
        private object _syncRoot = new object();
        private List<string> _queuedMessages = new List<string>();
        private void StartWorkingThread()
        {
            // Ensure only one thread is started for all
            if (_workingThread == null)
            {
                // The null check is outside the lock, so two constructors running at the same time
                // can both reach this branch.
                lock (_globalSyncRoot)
                {
                    _workingThread = new Thread(WorkingThreadWorker);
                    _workingThread.Priority = ThreadPriority.Lowest;
                    // A background thread: it never keeps the application alive.
                    _workingThread.IsBackground = true;
                    // Only the first listener resets its event and creates the stop token; later
                    // listeners share the token.
                    _receivedEvent.Reset();
                    _doStop = new CancellationTokenSource();
                    _runningListeners.Add(WeakReference<AsyncTextWriterTraceListener>.Create(this));
                    _workingThread.Start();

                    // Registers CleanAll to run through the lifecycle observer so the worker
                    // thread is stopped.
                    _subscriver = new DelegatesLifecycleSubscriber(null, null,CleanAll);
                    LifecycleObserver.AddSubscriver(_subscriver);
                }
            }
            else
            {
                lock (_globalSyncRoot)
                {
                    _runningListeners.Add(WeakReference<AsyncTextWriterTraceListener>.Create(this));

                    // Notify the thread that a new listner was added
                    _changedListner.Set();
                }
            }
            // The start line is queued like any other message, without waking the worker before the
            // Writer is assigned: it is written with the next message, or at exit.
            lock (_syncRoot) { _queuedMessages.Add("Start Trace\n"); }
        }

        protected override void Dispose(bool disposing)
        {
            lock (_globalSyncRoot)
            {
                // Finds the live weak reference that points at this instance.
                var toBeDeleted = _runningListeners.Find(s => s.IsAlive && ReferenceEquals(s.Instance, this));
                if (toBeDeleted != null)
                {
                    _runningListeners.Remove(toBeDeleted);

                    // Notify the thread that a listner was removed
                    _changedListner.Set();
                }

                if (_receivedEvent != null)
                {
                    // Disposed under the global lock, but the worker may still be waiting on this
                    // handle.
                    _receivedEvent.Dispose();
                    _receivedEvent = null;
                }
            }

            base.Dispose(disposing);
        }

        #endregion

        #region Private method
        private static void WorkingThreadWorker()
        {
            _stopDone.Reset();
            while (true)
            {
                // The list is rebuilt every pass because listeners can be added, removed or
                // collected.
                var waitHandlers = new List<WaitHandle>();

                // Build for current handle to wait on, from a copy: listeners may be added or disposed
                foreach (var listener in _runningListeners.ToArray().Where(s => s.IsAlive).Select(s => s.Instance))
                {
                    waitHandlers.Add(listener._receivedEvent.WaitHandle);
                }
                waitHandlers.Add(_doStop.Token.WaitHandle);
                waitHandlers.Add(_changedListner.WaitHandle);

                // Wakes on data for any listener, on stop, or on a change to the listener list.
                WaitHandle.WaitAny(waitHandlers.ToArray());
                if (_doStop.IsCancellationRequested)
                {
                    // CleanAll waits for this under its lock: write what is still queued and stop.
                    foreach (var listener in _runningListeners.Where(s => s.IsAlive).Select(s => s.Instance))
                    {
                        lock (listener._syncRoot) { listener.DoRealWrite(listener._queuedMessages); }
                    }
                    _stopDone.Set();
                    return;
                }

                // Only a wake that was not caused by a list change drains the queues; after a
                // change the list is just rebuilt.
                if (_changedListner.IsSet == false)
                {
                    // Ok data somewhere for dequeue: each listener whose event is set is drained in
                    // turn, from a copy, as listeners added or disposed meanwhile change the list.
                    foreach (var listener in _runningListeners.ToArray().Where(s => s.IsAlive).Select(s => s.Instance).Where(l => l._receivedEvent.IsSet))
                    {
                        listener.DoDequeue();
                    }
                }
                else
                {
                    _changedListner.Reset();
                }
            }
        }


        /// <summary>
        /// Cancels the worker and waits for it, then releases the shared handles and clears all
        /// listeners.
        /// </summary>
        private static void CleanAll()
        {
            lock (_globalSyncRoot)
            {
                if (_workingThread != null && _workingThread.IsAlive)
                {
                    // Thread was a still running, so stop it.
                    _doStop.Cancel();

                    // Wait until allocated resources are released
                    _stopDone.Wait(); 
                }
                _doStop.Dispose();
                _doStop = null;

                _changedListner.Dispose();
                // A listener made after this starts a new worker.
                _changedListner = new ManualResetEventSlim(false);
                _workingThread = null;

                _runningListeners.Clear();
                // Drops the last reference to the subscriber that holds the CleanAll delegate.
                _subscriver = null; // !! This allows GC to remove the method
            }
        }

        private void DoDequeue()
        {
            DoRealWrite(new[] {"Start DoDequeue"});
            do
            {
                try
                {
                    // The event is set when the worker calls this, so only a cancelled token stops
                    // the wait; the loop goes on while more messages come in.
                    _receivedEvent.Wait(_doStop.Token);
                    _receivedEvent.Reset();
                }
                catch (OperationCanceledException)
                {
                    DoRealWrite(new[] { "Stop DoDequeue with Cancel order" });
                    return;
                }
                if (_queuedMessages.Count > 0)
                {

                    List<string> local = null;
                    lock (_syncRoot)
                    {
                        // Swaps in a new list under the lock so writing happens outside it and
                        // Write is never blocked by I/O.
                        local = _queuedMessages;
                        _queuedMessages = new List<string>();
                    }
                    DoRealWrite(local);

                }
            }
            while (_receivedEvent.IsSet && _doStop.IsCancellationRequested == false);
            DoRealWrite(new[] { "Stop DoDequeue" });
        }

        private void DoRealWrite(IEnumerable<string> messages)
        {
            if (messages != null)
            {
                foreach (string message in messages)
                {
                    Writer.Write(message);
                }
                // Flushes after each batch so queued lines reach the writer's target.
                Writer.Flush();
            }


        }
        #endregion

        #region Override method
        /// <summary>
        /// Write to file but in asynchronous way
        /// </summary>
        /// <param name="message"></param>
        public override void Write(string message)
        {
            // Null, empty and whitespace-only messages are dropped without queuing.
            if (string.IsNullOrWhiteSpace(message) == false) // Let the caller stop if null or empty
            {
                lock (_syncRoot)
                {
                    _queuedMessages.Add(message);
                }
                // Notify our thread to dequeue the message
                _receivedEvent.Set();
            }
        }

        public override void WriteLine(string message)
        {
            // Always appends "\n", not Environment.NewLine.
            Write(string.Format(CultureInfo.CurrentCulture,"{0}\n", message));
        }

        public override bool IsThreadSafe
        {
            get
            {
                return true;
            }
        }
        #endregion


    }
}
