/*
 * Exercises the dorrania.Analytics SDK by reading what it leaves behind: the outbox.jsonl and
 * user_id files under an hbi folder of a per-test data directory, and the messages it sends to
 * Application.logMessageReceived. The constructor points H_DATA_DIR at a fresh temp folder and
 * clears HBI_DATA_DIR and HBI_OUTBOX before any SDK instance is built, and Dispose unsubscribes
 * the log handler and deletes the folder. Outbox() parses each written line as JSON and Errors()
 * keeps only error-prefixed log lines, so tests compare exact event content and exact error text.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using UnityEngine;
using Xunit;

namespace Tests.Dorrania
{
    /// <summary>The HBI SDK (dorrania.Analytics) on the native engine stand-in, with a fresh data folder per test.</summary>
    public class AnalyticsTests : IDisposable
    {
        /// <summary>
        /// The "N" format gives 32 hex digits with no dashes, so each test instance gets its own
        /// folder name.
        /// </summary>
        private readonly string dataDir = Path.Combine(Path.GetTempPath(), "hbi-test-" + Guid.NewGuid().ToString("N"));
        private readonly List<string> log = new List<string>();

        public AnalyticsTests()
        {
            Directory.CreateDirectory(dataDir);
            NativeEnvironment.Set("H_DATA_DIR", dataDir);
            // Clearing these two variables keeps values set elsewhere out of the run, so events
            // land under dataDir/hbi, where Outbox() reads.
            NativeEnvironment.Set("HBI_DATA_DIR", null);
            NativeEnvironment.Set("HBI_OUTBOX", null);
            // The event is static, so the handler must be removed in Dispose; otherwise later
            // tests' messages would keep landing in this instance's list.
            Application.logMessageReceived += OnLog;
        }

        public void Dispose()
        {
            Application.logMessageReceived -= OnLog;
            // The recursive flag also removes the hbi subfolder and the files the SDK wrote.
            Directory.Delete(dataDir, true);
        }

        private void OnLog(string condition, string stackTrace, LogType type)
        {
            log.Add(condition);
        }

        private List<JsonElement> Outbox()
        {
            string path = Path.Combine(dataDir, "hbi", "outbox.jsonl");
            // A missing file means nothing was written and yields an empty list rather than an
            // exception, which lets tests assert Empty.
            return File.Exists(path) ? File.ReadAllLines(path).Select(l => JsonDocument.Parse(l).RootElement).ToList() : new List<JsonElement>();
        }

        private List<string> Errors()
        {
            // Only messages with this exact prefix count as errors; other SDK log levels are
            // ignored.
            return log.Where(l => l.StartsWith("[HBI SDK] [ERROR] ")).ToList();
        }

        [Fact]
        public void UserIdIsKeptAcrossRunsAndSessionIdIsNew()
        {
            var first = new dorrania.Analytics("skiproj", "SKI2D", true);
            string user = first.UserId();
            string session = first.SessionId();
            // A second instance over the same data folder acts as a second run of the program.
            var second = new dorrania.Analytics("skiproj", "SKI2D", true);

            Assert.True(Guid.TryParse(user, out _) && Guid.TryParse(session, out _));
            Assert.Equal(user, second.UserId());
            Assert.NotEqual(session, second.SessionId());
            // The user id is kept as plain text; Trim allows a trailing newline in the file.
            Assert.Equal(user, File.ReadAllText(Path.Combine(dataDir, "hbi", "user_id")).Trim());
            Assert.Empty(Errors());
        }

        [Fact]
        public void EventIsWrittenWithEachParamInItsType()
        {
            var hbi = new dorrania.Analytics("skiproj", "SKI2D", true);
            // One value of each supported type; the string holds a quote so escaping is checked.
            hbi.LogEvent(new Dictionary<string, object> { { "b", true }, { "i", 7 }, { "l", 12345678901L }, { "d", 2.0 }, { "s", "a\"b" } });

            JsonElement line = Outbox().Single();
            JsonElement p = line.GetProperty("params");
            Assert.Equal("skiproj", line.GetProperty("project").GetString());
            Assert.Equal("SKI2D", line.GetProperty("sku").GetString());
            Assert.True(line.GetProperty("dev").GetBoolean());
            Assert.Equal(hbi.UserId(), line.GetProperty("user_id").GetString());
            Assert.Equal(hbi.SessionId(), line.GetProperty("session_id").GetString());
            // The raw text pins insertion order of keys, keeps the decimal point on 2.0, writes
            // the long beyond int range in full and escapes the quote as \".
            Assert.Equal("{\"b\":true,\"i\":7,\"l\":12345678901,\"d\":2.0,\"s\":\"a\\\"b\"}", p.GetRawText());
            // A plain event leaves the cents key out entirely rather than writing zero.
            Assert.False(line.TryGetProperty("cents", out _));
            Assert.Empty(Errors());
        }

        [Fact]
        public void MonetizeEventCarriesCents()
        {
            // With the two-argument constructor the dev flag comes out false, as checked below.
            new dorrania.Analytics("skiproj", "SKI2D").LogMonetizeEvent(new Dictionary<string, object> { { "item", "coins" } }, 499);

            JsonElement line = Outbox().Single();
            Assert.Equal(499, line.GetProperty("cents").GetInt64());
            Assert.False(line.GetProperty("dev").GetBoolean());
        }

        [Fact]
        public void UnsupportedTypeStopsPushesButSendsAndLeavesNoBusyState()
        {
            var hbi = new dorrania.Analytics("skiproj", "SKI2D", true);
            // The float stops pushing at "f", so "s" after it is dropped too, yet the event is
            // still sent with only "i"; the next event goes out whole.
            hbi.LogEvent(new Dictionary<string, object> { { "i", 1 }, { "f", 1.5f }, { "s", "never pushed" } });
            hbi.LogEvent(new Dictionary<string, object> { { "next", "ok" } });

            Assert.Equal(new[] { "[HBI SDK] [ERROR] Unsupported type. Must be: bool, int, long, double or string" }, Errors());
            Assert.Equal(new[] { "{\"i\":1}", "{\"next\":\"ok\"}" }, Outbox().Select(l => l.GetProperty("params").GetRawText()));
        }

        [Fact]
        public void EmptyEventIsDroppedAndItsErrorsAreReportedOnce()
        {
            var hbi = new dorrania.Analytics("skiproj", "SKI2D", true);
            // An empty dictionary yields two errors, empty params then noLoggingActive, and writes
            // nothing; only the second event reaches the outbox.
            hbi.LogEvent(new Dictionary<string, object>());
            hbi.LogEvent(new Dictionary<string, object> { { "next", 1 } });

            Assert.Equal(new[] { "[HBI SDK] [ERROR] Logging params are empty!", "[HBI SDK] [ERROR] Internal error (noLoggingActive)" }, Errors());
            Assert.Single(Outbox());
        }

        [Fact]
        public void FailedInitializeLeavesEngineUninitialized()
        {
            // An empty project name makes initialization fail with a single error.
            var hbi = new dorrania.Analytics("", "SKI2D", true);
            Assert.Single(Errors());
            Assert.Null(hbi.UserId());
            hbi.LogEvent(new Dictionary<string, object> { { "i", 1 } });

            // Six uninitialized errors come from the calls after the failed start, and no outbox
            // line is written.
            Assert.Equal(6, Errors().Count(e => e == "[HBI SDK] [ERROR] Analytics has not been initialized!"));
            Assert.DoesNotContain(log, l => l.Contains("initialized properly"));
            Assert.Empty(Outbox());
        }
    }
}
