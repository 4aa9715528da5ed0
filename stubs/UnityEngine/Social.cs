// Stand-in for the Unity engine's social API (UnityEngine.Social, UnityEngine.SocialPlatforms):
// Unity's default local platform, signed in at once, keeping reported achievements in memory.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        void Authenticate(Action<bool> callback);
    }

    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        void ReportProgress(string achievementID, double progress, Action<bool> callback);
        void ShowAchievementsUI();
    }

    public class Local : ISocialPlatform, ILocalUser
    {
        readonly Dictionary<string, double> m_achievements = new Dictionary<string, double>();
        public ILocalUser localUser => this;
        public void Authenticate(Action<bool> callback) => callback(true);

        public void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            m_achievements[achievementID] = progress;
            Debug.Log("Achievement reported: " + achievementID + " " + progress);
            callback(true);
        }

        public void ShowAchievementsUI() => Debug.Log("Achievements: " + (m_achievements.Count == 0 ? "none"
            : string.Join(", ", m_achievements.Select(a => a.Key + " " + a.Value))));
    }
}

namespace UnityEngine
{
    public static class Social
    {
        public static ISocialPlatform Active { get; set; } = new Local();
        public static ILocalUser localUser => Active.localUser;
        public static void ReportProgress(string achievementID, double progress, Action<bool> callback) =>
            Active.ReportProgress(achievementID, progress, callback);
        public static void ShowAchievementsUI() => Active.ShowAchievementsUI();
    }
}
