/*
 * Starts Program.exe under mono in the test output folder with standard output redirected. It
 * reads lines until "30/30" appears, then checks that two expected lines came before it. The
 * assembly attribute turns off parallel test runs, so this process and FountainTest's in-process
 * run don't overlap.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;
using System.Threading.Tasks;
using Xunit;

// The program started here and the one that FountainTest runs share the display, so they run one after the other.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class StartTest {
    [Fact]
    public async Task ConsoleCountsTheTicksOfARound() {
        var start = new ProcessStartInfo("mono", "Program.exe") {
            WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory,
            UseShellExecute = false,
            RedirectStandardOutput = true,
            StandardOutputEncoding = Encoding.UTF8,
        };
        // The output stream is decoded as UTF-8, so the child is told to write UTF-8 too. Without
        // that, the non-ASCII line checked below could fail to match.
        start.EnvironmentVariables["LANG"] = "C.UTF-8";
        using (var program = Process.Start(start)) {
            try {
                var lines = new List<string>();
                var read = Task.Run(() => {
                    string line;
                    // The loop stops at "30/30" without adding it to lines. If the stream ends
                    // first, line is null and the check on the returned value fails.
                    while ((line = program.StandardOutput.ReadLine()) != null && line != "30/30") {
                        lines.Add(line);
                    }
                    return line;
                });
                // WhenAny returns whichever task finishes first. If the two-minute delay wins,
                // Assert.Same fails while read is still blocked until Kill closes the stream.
                Assert.Same(read, await Task.WhenAny(read, Task.Delay(TimeSpan.FromMinutes(2))));
                Assert.Equal("30/30", await read);
                Assert.Contains("DEBUG CONSOLE", lines);
                Assert.Contains("딜레이 / 갱신 대기 시간", lines);
            } finally {
                // This runs in finally, so the process is ended even when an assert throws.
                // WaitForExit then holds until it has gone.
                program.Kill();
                program.WaitForExit();
            }
        }
    }
}
