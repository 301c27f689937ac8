using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using PasswordAnalysis.Models;

namespace PasswordAnalysis.Managers
{
    /// <summary>
    /// The earlier scans, kept in history.json in the application-data folder.
    /// </summary>
    public class HistoryManager
    {
        /// <summary>
        /// Guards histories. Count events are raised outside the lock so handlers can call back in.
        /// </summary>
        private readonly object sync = new object();
        private List<Keychain> histories = new List<Keychain>();

        public event HistoryCountChangedEventHandler HistoryCountChangedEvent;

        public static string HistoryFile
        {
            get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Peldabex", "Keychain", "history.json"); }
        }

        public IEnumerable<Keychain> Histories
        {
            // Returns a copy, so callers can enumerate it while others add or delete.
            get { lock (sync) return histories.ToArray(); }
        }

        public bool HasHistory()
        {
            lock (sync) return histories.Count > 0;
        }

        /// <summary>
        /// Reads the saved scans; without a file the history is empty.
        /// </summary>
        public void Load()
        {
            string file = HistoryFile;
            // The file is read outside the lock. A JSON null gives an empty list, and malformed
            // JSON throws.
            List<Keychain> loaded = File.Exists(file) ? JsonConvert.DeserializeObject<List<Keychain>>(File.ReadAllText(file)) : null;
            int count;
            lock (sync)
            {
                histories = loaded ?? new List<Keychain>();
                count = histories.Count;
            }
            HistoryCountChangedEvent?.Invoke(this, count);
        }

        public void Save()
        {
            string file = HistoryFile;
            // Creates the missing parent folders on the first save; existing ones are left as they
            // are.
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            string json;
            // Serialized under the lock and written after it, so a slow disk never blocks Add or
            // Delete.
            lock (sync) json = JsonConvert.SerializeObject(histories, Formatting.Indented);
            File.WriteAllText(file, json);
        }

        public void Add(Keychain keychain)
        {
            Change(() => histories.Add(keychain));
        }

        public void Delete(Keychain keychain)
        {
            // Removing an absent item still raises the event, with the count unchanged.
            Change(() => histories.Remove(keychain));
        }

        private void Change(Action change)
        {
            int count;
            lock (sync)
            {
                change();
                count = histories.Count;
            }
            // Raised on the calling thread, after the lock is released.
            HistoryCountChangedEvent?.Invoke(this, count);
        }
    }
}
