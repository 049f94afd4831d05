/*
 * Checks how tracer names are chosen, how TracerManager hands out and switches tracers, and how
 * AsyncTextWriterTraceListener writes its queue on a background thread and stops when the
 * lifecycle observer signals exit. The test assembly's attribute names "TestTrace", whose tracer
 * writes through the testFile listener. Tracers are shared per name, so enabling or disabling one
 * affects every later caller. The case without a trace setting runs in a separate application
 * domain that is given another configuration file.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using JaldeMex.Automation.SoMachineBasic.Common.CommonCore.Lifecycle;
using JaldeMex.Automation.SoMachineBasic.Common.CommonHelper.TracerExtension;
using Xunit;

[assembly: TracerName("TestTrace")]

namespace JaldeMex.Automation.SoMachineBasic.Common.CommonHelper.Tests
{
    public class TracingTests
    {
        /// <summary>
        /// A class attribute takes precedence over the assembly attribute.
        /// </summary>
        [TracerName("ClassTrace")]
        private class Named
        {
        }

        /// <summary>
        /// A blank class name falls back to the assembly attribute.
        /// </summary>
        [TracerName(" ")]
        private class BlankName
        {
        }

        private static string ReadShared(string path)
        {
            // FileShare.ReadWrite lets the file be read while a listener still holds it open for
            // writing.
            using (var stream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            using (var reader = new StreamReader(stream))
            {
                return reader.ReadToEnd();
            }
        }

        [Fact]
        public void TracerNameComesFromTheClassThenTheAssemblyThenTheType()
        {
            Assert.Equal("ClassTrace", TracerNameAttribute.GetTracerName(typeof(Named)));
            Assert.Equal("TestTrace", TracerNameAttribute.GetTracerName(typeof(BlankName)));
            Assert.Equal("TestTrace", TracerNameAttribute.GetTracerName(typeof(TracingTests)));
            // With neither attribute, the type's own name is used.
            Assert.Equal("StringSorter", TracerNameAttribute.GetTracerName(typeof(StringSorter)));
            // A null type gives an empty name rather than an exception.
            Assert.Equal(string.Empty, TracerNameAttribute.GetTracerName(null));
        }

        [Fact]
        public void EnabledTracingWritesToTheListenersOfTheConfiguredSource()
        {
            Assert.True(TracerManager.IsTraceEnabled());
            var tracer = this.GetTracer();
            Assert.Equal("TestTrace", tracer.Name);
            // Tracers are kept per name, so any type that resolves to TestTrace gets this same
            // instance.
            Assert.Same(tracer, TracerManager.Get(typeof(BlankName)));
            Assert.Contains(tracer.Listeners.Cast<TraceListener>(), l => l.Name == "testFile");
            Assert.True(TracerManager.IsTraceEnabled("TestTrace"));

            // The second argument selects dumping: with true, the array is written as [1, 2] and
            // null as the word null.
            this.Trace("plain {0}", false, 1);
            this.Trace("dump {0} {1}", true, new[] { 1, 2 }, null);
            // Disabling by name silences the shared tracer until it is enabled again, so "hidden"
            // never reaches the file.
            TracerManager.DisableTracer("TestTrace");
            Assert.False(TracerManager.IsTraceEnabled("TestTrace"));
            this.Trace("hidden", false);
            TracerManager.EnableTracer("TestTrace");
            Assert.True(tracer.TraceEnabled);
            // Flushing pushes buffered text to the file before it is read.
            tracer.Flush();

            var text = ReadShared(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "trace-tests.log"));
            // Each line follows the TraceSource form: source name, event type, event id 0, then
            // the message.
            Assert.Contains("TestTrace Information: 0 : plain 1", text);
            Assert.Contains("TestTrace Information: 0 : dump [1, 2] null", text);
            Assert.DoesNotContain("hidden", text);

            // A name that is not configured gets a tracer of its own, off until enabled.
            Assert.False(TracerManager.IsTraceEnabled("Other"));
            Assert.False(TracerManager.Get("Other").TraceEnabled);
            TracerManager.EnableTracer("Other");
            Assert.True(TracerManager.IsTraceEnabled("Other"));
            Assert.Throws<ArgumentNullException>(() => TracerManager.Get(" "));

            // Two threads asking at once for the same new name get the same tracer.
            int arrived = 0;
            // Each of two tasks asks for 1000 new names in turn. The counter acts as a barrier:
            // each thread adds one, then waits until arrived reaches 2·(i+1). For i = 0, both wait
            // for 2 and then call Get("Parallel0") together. LongRunning gives each task its own
            // thread, which the busy wait needs.
            var both = Enumerable.Range(0, 2).Select(t => Task.Factory.StartNew(() => Enumerable.Range(0, 1000).Select(i =>
            {
                Interlocked.Increment(ref arrived);
                while (Volatile.Read(ref arrived) < 2 * (i + 1))
                {
                }

                return TracerManager.Get("Parallel" + i);
            }).ToList(), TaskCreationOptions.LongRunning)).ToArray();
            Assert.True(Task.WaitAll(both, TimeSpan.FromSeconds(30)));
            // The two lists must match tracer for tracer.
            Assert.Equal(both[0].Result, both[1].Result);
        }

        /// <summary>
        /// This runs inside the other domain, so it is static and hands back its findings as one
        /// '|'-joined string through SetData.
        /// </summary>
        private static void CheckTracingOff()
        {
            var tracer = TracerManager.Get("TestTrace");
            TracerManager.EnableTracer("TestTrace");
            AppDomain.CurrentDomain.SetData("result", string.Join("|", TracerManager.IsTraceEnabled(), tracer.GetType().Name, tracer.TraceEnabled, new object().GetTracer().GetType().Name));
        }

        [Fact]
        public void WithoutTheTraceSettingEveryTracerIsANullTracer()
        {
            // none.config replaces the test's configuration file, so the new domain reads no trace
            // setting.
            var setup = new AppDomainSetup { ApplicationBase = AppDomain.CurrentDomain.BaseDirectory, ConfigurationFile = "none.config" };
            var domain = AppDomain.CreateDomain("TracingOff", null, setup);
            try
            {
                domain.DoCallBack(CheckTracingOff);
                // Enabling has no effect there: the global check stays off, and both the named
                // tracer and an object's tracer are NullTracer instances.
                Assert.Equal("False|NullTracer|False|NullTracer", domain.GetData("result"));
            }
            finally
            {
                // Unloading in finally removes the domain even when the assert fails.
                AppDomain.Unload(domain);
            }
        }

        [Fact]
        public void AsyncListenerWritesItsQueueAndStopsAtExit()
        {
            var file = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "async", "trace.log");
            var laterFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "async", "later.log");
            // Old files are deleted first so that text left by an earlier run cannot satisfy the
            // checks below.
            File.Delete(file);
            File.Delete(laterFile);

            // The relative path resolves under the base directory, where the test reads the file
            // back.
            var listener = new AsyncTextWriterTraceListener(Path.Combine("async", "trace.log"));
            listener.WriteLine("first");
            listener.Write(" ");
            listener.WriteLine("second");

            // A listener made once the worker writes for the first one must not break the exit.
            Assert.True(SpinWait.SpinUntil(() => ReadShared(file).Contains("second\n"), TimeSpan.FromSeconds(30)));
            var later = new AsyncTextWriterTraceListener(Path.Combine("async", "later.log"), "later");
            later.WriteLine("third");
            // Each listener's queue is written as it comes, not only at exit.
            Assert.True(SpinWait.SpinUntil(() => ReadShared(laterFile).Contains("third\n"), TimeSpan.FromSeconds(30)));

            // All listeners share one worker thread, held in a static field that is read here by
            // reflection.
            var worker = (Thread)typeof(AsyncTextWriterTraceListener).GetField("_workingThread", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
            // The exit notice runs on a task with a 30-second wait, so a worker that does not stop
            // fails the test instead of hanging it.
            var exit = Task.Run(() => LifecycleObserver.NotifyExiting());
            Assert.True(exit.Wait(TimeSpan.FromSeconds(30)));
            // The listener list holds weak references: as a source would, the test keeps them alive.
            GC.KeepAlive(listener);
            GC.KeepAlive(later);
            Assert.False(worker.IsAlive);

            var text = ReadShared(file);
            // Each file begins with "Start Trace", lines end in "\n" alone, and they appear in the
            // order they were queued.
            Assert.Contains("Start Trace\n", text);
            Assert.True(text.IndexOf("Start Trace\n") < text.IndexOf("first\n"));
            Assert.True(text.IndexOf("first\n") < text.IndexOf("second\n"));
            Assert.Contains("Start Trace\nthird\n", ReadShared(laterFile));
        }
    }
}
