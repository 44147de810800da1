using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;

namespace Tests
{
    /// <summary>
    /// Runs the built player (Player.dll, copied next to the test assembly) as a subprocess with a fresh
    /// persistentDataPath, feeds it typed commands and collects its standard output.
    /// WaitFor searches the output from a cursor that only WaitFor moves; Command waits for the
    /// command's own acknowledgement ("> ok ..." / "> error: ...") and returns the lines printed meanwhile.
    /// </summary>
    public sealed class PlayerSession : IDisposable
    {
        private readonly Process m_process;
        private readonly List<string> m_lines = new List<string>();
        private int m_cursor;

        /// <summary>The player's persistentDataPath and working folder (a new temporary folder, deleted on Dispose).</summary>
        public string DataPath { get; }

        /// <param name="env">Player settings, e.g. ("PLAYER_QUDAO", "0"); PLAYER_DATA is set here.</param>
        public PlayerSession(params (string Name, string Value)[] env)
        {
            DataPath = Path.Combine(Path.GetTempPath(), "player-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(DataPath);
            ProcessStartInfo psi = new ProcessStartInfo(Environment.GetEnvironmentVariable("DOTNET_HOST_PATH") ?? "dotnet")
            {
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                StandardInputEncoding = new UTF8Encoding(false),
                StandardOutputEncoding = Encoding.UTF8,
                StandardErrorEncoding = Encoding.UTF8,
                UseShellExecute = false,
                // Files a tool writes relative to the working folder (the editor's project folder) land here too.
                WorkingDirectory = DataPath,
            };
            psi.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "Player.dll"));
            psi.Environment["PLAYER_DATA"] = DataPath;
            foreach ((string name, string value) in env) psi.Environment[name] = value;
            m_process = new Process { StartInfo = psi };
            m_process.OutputDataReceived += (s, e) => Add(e.Data);
            m_process.ErrorDataReceived += (s, e) => Add(e.Data == null ? null : "[stderr] " + e.Data);
            m_process.Start();
            m_process.BeginOutputReadLine();
            m_process.BeginErrorReadLine();
        }

        /// <summary>Starts the player at the login screen of a build (PLAYER_QUDAO: "1" channel, "0" own)
        /// and waits until the screen is up; dataPath, when given, is the persistentDataPath to keep.</summary>
        public static PlayerSession AtLogin(string qudao, string dataPath = null)
        {
            PlayerSession player = dataPath == null ? new PlayerSession(("PLAYER_QUDAO", qudao))
                : new PlayerSession(("PLAYER_QUDAO", qudao), ("PLAYER_DATA", dataPath));
            return player.WaitForLogin();
        }

        /// <summary>Waits until the login screen is up.</summary>
        public PlayerSession WaitForLogin()
        {
            WaitFor("^Loading scene 1$");
            Command("wait 0.5");
            return this;
        }

        /// <summary>Waits until the hall scene is loaded and its start-up requests are answered.</summary>
        public void WaitForHall()
        {
            WaitFor("^Loading scene 3$", 60);
            Command("wait 1");
        }

        /// <summary>The listing of `show path`, or empty when the object is not shown.</summary>
        public string Show(string path)
        {
            try
            {
                return Command("show " + path);
            }
            catch (InvalidOperationException)
            {
                return string.Empty;
            }
        }

        /// <summary>Waits until `show path` lists the text (e.g. a reply arrived); returns the listing.</summary>
        public string WaitShown(string path, string text, double timeoutSeconds = 10)
        {
            DateTime end = DateTime.UtcNow.AddSeconds(timeoutSeconds);
            while (true)
            {
                string shown = Show(path);
                if (shown.Contains(text)) return shown;
                if (DateTime.UtcNow > end) throw new TimeoutException(path + " never showed " + text + "\n" + shown);
                Command("wait 0.2");
            }
        }

        private void Add(string line)
        {
            if (line == null) return;
            lock (m_lines)
            {
                m_lines.Add(line);
                Monitor.PulseAll(m_lines);
            }
        }

        /// <summary>All output so far.</summary>
        public string Output
        {
            get { lock (m_lines) return string.Join("\n", m_lines); }
        }

        /// <summary>Waits for an output line after the cursor that matches; moves the cursor past it.</summary>
        public Match WaitFor(string pattern, double timeoutSeconds = 30)
        {
            Regex re = new Regex(pattern);
            int index = WaitForLine(m_cursor, l => re.IsMatch(l), timeoutSeconds, "a line matching " + pattern);
            m_cursor = index + 1;
            lock (m_lines) return re.Match(m_lines[index]);
        }

        /// <summary>Sends a command, waits for its acknowledgement and returns the lines printed
        /// before it (e.g. the listing of `show`). Throws when the player answers with an error.</summary>
        public string Command(string text, double timeoutSeconds = 30)
        {
            int start;
            lock (m_lines) start = m_lines.Count;
            m_process.StandardInput.WriteLine(text);
            m_process.StandardInput.Flush();
            string ok = "> ok " + text, error = " (" + text + ")";
            int index = WaitForLine(start, l => l == ok || l.StartsWith("> error: ") && l.EndsWith(error), timeoutSeconds, "the acknowledgement of " + text);
            lock (m_lines)
            {
                if (m_lines[index] != ok) throw new InvalidOperationException(m_lines[index]);
                return string.Join("\n", m_lines.GetRange(start, index - start));
            }
        }

        private int WaitForLine(int from, Func<string, bool> match, double timeoutSeconds, string what)
        {
            DateTime end = DateTime.UtcNow.AddSeconds(timeoutSeconds);
            lock (m_lines)
            {
                for (int i = from; ; i++)
                {
                    while (i >= m_lines.Count)
                    {
                        TimeSpan left = end - DateTime.UtcNow;
                        if (left <= TimeSpan.Zero || m_process.HasExited && !Monitor.Wait(m_lines, 200))
                            throw new TimeoutException("No " + what + " within " + timeoutSeconds + " s. Output:\n" + string.Join("\n", m_lines));
                        Monitor.Wait(m_lines, left);
                    }
                    if (match(m_lines[i])) return i;
                }
            }
        }

        public void Dispose()
        {
            try
            {
                if (!m_process.HasExited)
                {
                    m_process.StandardInput.WriteLine("quit");
                    m_process.StandardInput.Flush();
                    if (!m_process.WaitForExit(5000)) m_process.Kill(true);
                }
            }
            catch (Exception) { }
            m_process.Dispose();
            try { Directory.Delete(DataPath, true); }
            catch (Exception) { }
        }
    }
}
