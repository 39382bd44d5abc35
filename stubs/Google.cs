// Stand-in for Google sign-in (a sign-in service): the signed-in account comes from a setting,
// GOOGLE_SIGNIN_EMAIL.
using System;
using System.Threading.Tasks;

namespace Google
{
    public class GoogleSignInUser
    {
        public string Email { get; internal set; }
        public string IdToken { get; internal set; }
    }

    public class GoogleSignIn
    {
        public static GoogleSignIn DefaultInstance { get; } = new GoogleSignIn();
        public GoogleSignInUser CurrentUser { get; private set; }

        public Task<GoogleSignInUser> SignIn()
        {
            // Completes at once, with a random GUID as the ID token, where Google returns a signed
            // JWT.
            CurrentUser = new GoogleSignInUser
            {
                Email = Environment.GetEnvironmentVariable("GOOGLE_SIGNIN_EMAIL") ?? "google.player@example.com",
                IdToken = Guid.NewGuid().ToString("N"),
            };
            return Task.FromResult(CurrentUser);
        }

        public void SignOut() => CurrentUser = null;
    }
}

namespace Firebase { internal static class Namespace { } }
namespace Firebase.Auth { internal static class Namespace { } }
