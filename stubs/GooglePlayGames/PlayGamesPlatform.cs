// Stand-in for Google Play Games (sign-in service and leaderboards): plain, it signs in unless set
// to refuse, keeps the best score per leaderboard id and the steps of each achievement, and prints a
// board where the real one would show it.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform, ILocalUser
    {
        public static bool DebugLogEnabled;
        public static PlayGamesPlatform Instance { get; private set; } = new PlayGamesPlatform();
        internal static void Reinicia() => Instance = new PlayGamesPlatform();

        /// <summary>Makes a sign-in fail, as a player who cancels it; only a test sets it.</summary>
        public bool RechazaIdentificacion;
        public Dictionary<string, long> Marcadores { get; } = new Dictionary<string, long>();
        public Dictionary<string, int> Logros { get; } = new Dictionary<string, int>();
        public bool authenticated { get; private set; }
        public ILocalUser localUser => this;

        public static PlayGamesPlatform Activate()
        {
            UnityEngine.Social.Active = Instance;
            return Instance;
        }

        public void Authenticate(Action<bool> callback)
        {
            authenticated = !RechazaIdentificacion;
            callback(authenticated);
        }

        public void SignOut() => authenticated = false;

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            if (authenticated && (!Marcadores.TryGetValue(board, out long antes) || score > antes)) Marcadores[board] = score;
            callback(authenticated);
        }

        public void IncrementAchievement(string id, int pasos, Action<bool> callback)
        {
            if (authenticated) Logros[id] = Logros.GetValueOrDefault(id) + pasos;
            callback(authenticated);
        }

        public void ShowLeaderboardUI()
        {
            foreach (var m in Marcadores.OrderBy(m => m.Key)) ShowLeaderboardUI(m.Key);
            if (Marcadores.Count == 0) Console.WriteLine("Marcadores: ninguno");
        }

        public void ShowLeaderboardUI(string board) =>
            Console.WriteLine("Marcador " + board + ": " + (Marcadores.TryGetValue(board, out long s) ? s.ToString() : "sin puntuación"));
    }
}
