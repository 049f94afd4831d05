/*
 * Checks the logging extension methods and the NLog-backed logger against an in-memory NLog
 * target: which levels get through, how messages and dumped arguments are formatted, which logger
 * and call site each line names, and how long text is split. Each test gets a fresh configuration
 * from the constructor. There, creating an NLogLoggerManager registers it as the manager that the
 * extension methods look up, and Dispose removes the configuration again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using JaldeMex.Automation.SoMachineBasic.Common.CommonCore.Log;
using JaldeMex.Automation.SoMachineBasic.Common.CommonHelper.NLogUsage;
using NLog;
using NLog.Config;
using NLog.Targets;
using Xunit;

namespace JaldeMex.Automation.SoMachineBasic.Common.CommonHelper.Tests
{
    /// <summary>
    /// xUnit creates a new instance for each test, so the constructor and Dispose run around every
    /// test.
    /// </summary>
    public class LoggingTests : IDisposable
    {
        private readonly MemoryTarget _target;

        public LoggingTests()
        {
            // Configured as the application's NLog.config does: the library's renderers by assembly.
            LogManager.Configuration = XmlLoggingConfiguration.CreateFromXmlString(
                "<nlog throwExceptions='true'><extensions><add assembly='JaldeMex.Automation.SoMachineBasic.Common.CommonHelper' /></extensions>" +
                "<targets><target name='memory' type='Memory' layout='${level}|${slogger}|${callsiteext}|${message}' /></targets>" +
                "<rules><logger name='*' minlevel='Info' writeTo='memory' /></rules></nlog>");
            _target = LogManager.Configuration.FindTargetByName<MemoryTarget>("memory");
            // Constructing the manager is enough to register it; the instance itself is not kept.
            new NLogLoggerManager();
        }

        public void Dispose()
        {
            // Clearing the configuration leaves no target behind for the next test.
            LogManager.Configuration = null;
        }

        private IEnumerable<string> Messages
        {
            // The message is the fourth '|'-separated field of each line.
            get { return _target.Logs.Select(l => l.Split('|')[3]); }
        }

        /// <summary>
        /// Instances counts constructions, showing that logging through an object does not create
        /// another object of its type.
        /// </summary>
        private class Counted
        {
            public static int Instances;

            public Counted()
            {
                Instances++;
            }
        }

        [Fact]
        public void ExtensionLogsThroughTheLoggerNamedAfterTheCallersType()
        {
            this.LogDebug("hidden");
            this.LogInfo("info {0}", 1);
            this.LogWarn("warn");
            this.LogError("error {0}", "x");

            // Only the first line is checked down to the logger name, which is the type of the
            // object the method was called on. The Debug call is absent because it is below Info.
            Assert.Equal(new[] { "Info|<ESMEB>.Common.CommonHelper.Tests.LoggingTests", "Warn", "Error" }, _target.Logs.Select((l, i) => i == 0 ? string.Join("|", l.Split('|').Take(2)) : l.Split('|')[0]));
            Assert.Equal(new[] { "info 1", "warn", "error x" }, Messages);

            // The call site is the caller, not LoggerExtension nor NLogLogger.
            Assert.All(_target.Logs, l => Assert.Equal("." + nameof(ExtensionLogsThroughTheLoggerNamedAfterTheCallersType), l.Split('|')[2]));

            var counted = new Counted();
            counted.LogInfo("counted");
            Assert.Equal(1, Counted.Instances);
            // For a nested type, the logger name ends with the '+' form of the type name.
            Assert.EndsWith("|<ESMEB>.Common.CommonHelper.Tests.LoggingTests+Counted", string.Join("|", _target.Logs.Last().Split('|').Take(2)));
        }

        [Fact]
        public void DumpFormsBuildTheMessageWithTheArgumentsDumped()
        {
            this.LogDebugWithDump("hidden {0}", 1);
            this.LogInfoWithDump("values {0} {1} {2}", new List<int> { 1, 2 }, null, "text");
            // The object array is taken as the argument list itself, so its only argument is the
            // string array.
            this.LogWarnWithDump("{0}", new object[] { new[] { "a" } });
            this.LogErrorWithDump("error {0}", 3);
            this.LogInfoWithDump("{kept}");

            // A list or an array becomes bracketed, comma-separated items, and null becomes the
            // word null. A message without arguments keeps its braces.
            Assert.Equal(new[] { "values [1, 2] null text", "[a]", "error 3", "{kept}" }, Messages);
        }

        [Fact]
        public void DurationIsLoggedWhenTheBlockEnds()
        {
            using (this.LogDurationDebug("hidden"))
            {
            }

            using (this.LogDurationInfo("load {0}", 7))
            {
                // Nothing is written while the block runs; the line appears when the returned
                // object is disposed.
                Assert.Empty(_target.Logs);
            }

            using (this.LogDurationWarn("save {0}", new[] { 1, 2 }))
            {
            }

            using (this.LogDurationInfoWithDump("check"))
            {
            }

            using (this.LogDurationWarnWithDump("store {0}", new[] { 3 }))
            {
            }

            var logs = _target.Logs;
            // The Debug block wrote nothing, leaving four lines, each with "Duration", the
            // milliseconds, the formatted message with arrays bracketed, and a start value.
            Assert.Equal(4, logs.Count);
            Assert.Matches(@"^Info\|.*\|Duration \d+ ms-load 7- Start \S+", logs[0]);
            Assert.Matches(@"^Warn\|.*\|Duration \d+ ms-save \[1, 2\]- Start \S+", logs[1]);
            // The WithDump forms hand the line to the logger of the caller's type too.
            Assert.Matches(@"^Info\|<ESMEB>\.Common\.CommonHelper\.Tests\.LoggingTests\|.*\|Duration \d+ ms-check- Start \S+", logs[2]);
            Assert.Matches(@"^Warn\|<ESMEB>\.Common\.CommonHelper\.Tests\.LoggingTests\|.*\|Duration \d+ ms-store \[3\]- Start \S+", logs[3]);
        }

        [Fact]
        public void NothingIsLoggedWhileNoManagerIsRegistered()
        {
            // The setter of LoggerManager.Instance is non-public, so reflection is used to clear
            // the registered manager.
            typeof(LoggerManager).GetProperty("Instance").GetSetMethod(true).Invoke(null, new object[] { null });
            Assert.Null(LoggerManager.Get<LoggingTests>());
            Assert.Null(LoggerManager.Get("category"));

            this.LogInfo("lost");
            this.LogErrorWithDump("lost");
            // With no manager registered, the extension methods write nothing and do not throw.
            Assert.Empty(_target.Logs);

            new NLogLoggerManager();
            // A logger requested by category is named after that string.
            LoggerManager.Get("category").LogInfo("found");
            Assert.Equal("Info|category", string.Join("|", _target.Logs.Single().Split('|').Take(2)));
        }

        [Fact]
        public void LongMessagesAreSentLineByLine()
        {
            var logger = new NLogLogger(LogManager.GetLogger("long"));
            var lines = Enumerable.Range(0, 250).Select(i => "line " + i.ToString("000"));

            logger.LogInfo(string.Join(Environment.NewLine, lines));
            Assert.Equal(202, _target.Logs.Count);
            Assert.Equal("line 200", Messages.ElementAt(200));
            Assert.Equal("Too many information ...", Messages.Last());

            _target.Logs.Clear();
            logger.LogWarn("{0}\n\nafter the blank line", new string('x', 2000));
            // A 2000-character line stays whole. A lone "\n" also splits the text, and the empty
            // line between two breaks is kept as an empty message.
            Assert.Equal(new[] { new string('x', 2000), string.Empty, "after the blank line" }, Messages);

            _target.Logs.Clear();
            logger.LogDebug("hidden");
            logger.LogError("  ");
            logger.LogError("{braces} kept");
            // A blank message writes nothing, and braces with no arguments are left as text.
            Assert.Equal(new[] { "{braces} kept" }, Messages);
            Assert.Throws<ArgumentNullException>(() => new NLogLogger(null));
        }
    }
}
