// Stand-in for CloudOnce, the cloud save over the phone's game service. The cloud variables live
// in a device file; the cloud's copy of them lives in another file. Both are in GAME_DATA_DIR.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using UnityEngine;

namespace CloudOnce
{
    public static class CloudVariables
    {
        public static string SAVEFILE = "";
        public static bool review;

        internal static Dictionary<string, string> toMap()
        {
            return new Dictionary<string, string> { { "SAVEFILE", SAVEFILE }, { "review", review.ToString() } };
        }

        internal static void fromMap(Dictionary<string, string> map)
        {
            if (map.TryGetValue("SAVEFILE", out string s)) SAVEFILE = s;
            if (map.TryGetValue("review", out string r)) review = bool.Parse(r);
        }
    }

    public static class Cloud
    {
        public static event Action OnInitializeComplete;
        public static event Action<bool> OnCloudLoadComplete;
        public static bool CloudSaveEnabled;
        static bool loadPending;

        internal static string deviceFile { get { return Path.Combine(Application.persistentDataPath, "cloudonce-device.json"); } }
        internal static string cloudFile { get { return Path.Combine(Application.persistentDataPath, "cloudonce-cloud.json"); } }

        internal static void reset()
        {
            OnInitializeComplete = null;
            OnCloudLoadComplete = null;
            CloudSaveEnabled = false;
            loadPending = false;
            CloudVariables.SAVEFILE = "";
            CloudVariables.review = false;
        }

        internal static Dictionary<string, string> read(string file)
        {
            return File.Exists(file) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(file)) : null;
        }

        // Reads the device's variables at once; completes on the next frame, then loads if asked.
        public static void Initialize(bool cloudSaveEnabled = true, bool autoSignIn = true, bool autoCloudLoad = true)
        {
            CloudSaveEnabled = cloudSaveEnabled;
            Dictionary<string, string> device = read(deviceFile);
            if (device != null) CloudVariables.fromMap(device);
            Engine.later(1, () =>
            {
                OnInitializeComplete?.Invoke();
                if (autoCloudLoad) Storage.Load();
            });
        }

        public static class Storage
        {
            // Takes the cloud's copy where there is one and reports on the next frame.
            public static void Load()
            {
                if (loadPending) return;
                loadPending = true;
                Engine.later(1, () =>
                {
                    loadPending = false;
                    Dictionary<string, string> cloud = read(cloudFile);
                    if (cloud != null) CloudVariables.fromMap(cloud);
                    OnCloudLoadComplete?.Invoke(true);
                });
            }

            public static void Save()
            {
                string json = JsonSerializer.Serialize(CloudVariables.toMap());
                File.WriteAllText(deviceFile, json);
                if (CloudSaveEnabled) File.WriteAllText(cloudFile, json);
            }
        }
    }
}
