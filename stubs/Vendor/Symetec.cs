// Stand-in for the Symetec push SDK's cross-platform part: prints the keys, users and events it is given.
using System;
using System.Collections.Generic;
using System.Linq;
using Com.Symetec.Abstractions;

namespace Com.Symetec.Abstractions
{
    public enum InAppConsentStrategy { AutoEnroll }
}

namespace Com.Symetec
{
    public class SymetecConfig
    {
        internal string ApiKey { get; private set; }
        internal InAppConsentStrategy? InAppMessaging { get; private set; }

        /// <summary>
        /// The secret key is dropped in this stub; only the API key is kept and printed.
        /// </summary>
        public SymetecConfig AddKeys(string apiKey, string secretKey)
        {
            ApiKey = apiKey;
            return this;
        }

        public SymetecConfig EnableInAppMessaging(InAppConsentStrategy strategy)
        {
            InAppMessaging = strategy;
            return this;
        }
    }

    public class Symetec
    {
        public static SymetecConfig CurrentConfig { get; } = new SymetecConfig();
        public static Symetec Current { get; } = new Symetec();

        public void Initialize(SymetecConfig config) =>
            Console.WriteLine($"[symetec] initialized, key '{config.ApiKey}', in-app messaging {config.InAppMessaging?.ToString() ?? "off"}");

        public void RegisterForRemoteNotifications() => Console.WriteLine("[symetec] registered for remote notifications");

        public void AssociateUserWithInstall(string userIdentifier) => Console.WriteLine($"[symetec] user '{userIdentifier}'");

        public void TrackEvent(string eventType, Dictionary<string, object> properties = null) =>
            Console.WriteLine($"[symetec] event {eventType} {string.Join(", ", properties?.Select(p => $"{p.Key}={p.Value}") ?? Enumerable.Empty<string>())}");
    }
}
