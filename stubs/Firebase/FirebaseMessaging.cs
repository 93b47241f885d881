// Stands in for Firebase Cloud Messaging (Firebase.Messaging): no server, no token; it keeps the setting it is given.
namespace Firebase.Messaging
{
    public static class FirebaseMessaging
    {
        public static bool TokenRegistrationOnInitEnabled { get; set; }
    }
}
