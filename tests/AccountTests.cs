/*
 * Integration tests that drive the account endpoints through an in-memory host after seeding a
 * fresh user straight into the database. Each seed returns an HTTP client that identifies itself
 * by the X-User-Id header, the account URL, and a TOTP generator built from the user's secret. The
 * tests check that codes gate password changes, updates and locks, that a patch goes through
 * without one, and that another user gets an empty body or 404 for this account.
 */
using System.Net.Http.Json;
using Microsoft.AspNetCore.Identity;
using Microsoft.AspNetCore.Mvc.Testing;
using Microsoft.Extensions.DependencyInjection;
using OtpNet;
using Xunit;
using GALREVAN.Authentication.AccountInfo.Apis;
using GALREVAN.Identity.DB;
using GALREVAN.Identity.DB.Entities;
using GALREVAN.Identity.Models;

namespace GALREVAN.Security.Tests
{
    public class AccountTests : IClassFixture<WebApplicationFactory<Program>>
    {
        readonly WebApplicationFactory<Program> _factory;
        public AccountTests(WebApplicationFactory<Program> factory)
        {
            _factory = factory;
        }

        (HttpClient, string, Totp) Seed()
        {
            // The same 20 random bytes become the Base32 secret on the user and the key of the
            // returned Totp, so test codes match what OtpHelper checks.
            var key = KeyGeneration.GenerateRandomKey(20);
            var user = new IdmUser { Id = Guid.NewGuid(), ApplicationId = Guid.NewGuid(), IsActive = true, TwoFactorEnabled = true, TwoFactorSecret = Base32Encoding.ToString(key) };
            // PasswordHasher needs the user instance, so the hash is set after construction; "old"
            // is what the tests send as OldPassword.
            user.PasswordHash = new PasswordHasher<IdmUser>().HashPassword(user, "old");
            // The context comes from a new service scope, so the user is saved before any request
            // runs.
            using var db = _factory.Services.CreateScope().ServiceProvider.GetRequiredService<IdentityDbContext>();
            db.Users.Add(user);
            db.SaveChanges();
            var client = _factory.CreateClient();
            // Every request from this client carries the seeded user's id as the caller.
            client.DefaultRequestHeaders.Add("X-User-Id", user.Id.ToString());
            return (client, $"api/applications/{user.ApplicationId}/accounts/{user.Id}", new Totp(key));
        }

        [Fact]
        public async Task ChangePassword()
        {
            var (client, url, totp) = Seed();
            Task<HttpResponseMessage> Change(string otp) => client.PutAsJsonAsync(url + "/password", new { Otp = otp, OldPassword = "old", NewPassword = "new" });
            // A wrong code gives 400 and leaves the password as "old", since the next call with
            // "old" succeeds.
            Assert.Equal(400, (int)(await Change("wrong")).StatusCode);
            (await Change(totp.ComputeTotp())).EnsureSuccessStatusCode();
            // The same request, still sending "old" as OldPassword, must now give 400.
            Assert.Equal(400, (int)(await Change(totp.ComputeTotp())).StatusCode);
        }

        [Fact]
        public async Task UpdatePatchLockAndFind()
        {
            var (client, url, totp) = Seed();
            (await client.PutAsJsonAsync(url, new { Otp = totp.ComputeTotp(), FullName = "Bob" })).EnsureSuccessStatusCode();
            // Sent with no OTP; the FullName assertion below confirms it took effect.
            await client.PatchAsJsonAsync(url, new { FullName = "Cy" });
            (await client.PutAsJsonAsync(url + "/lock", new { Otp = totp.ComputeTotp() })).EnsureSuccessStatusCode();
            // Read back after the lock: the patch replaced "Bob" with "Cy" and the lock cleared
            // IsActive.
            var account = await client.GetFromJsonAsync<LoginResponseModel>(url);
            Assert.Equal("Cy", account.FullName);
            Assert.False(account.IsActive);
            // A second seeded user under its own application, used to probe the first user's URL.
            var other = Seed().Item1;
            // Reading the foreign account returns an empty body instead of its data.
            Assert.Empty(await other.GetStringAsync(url));
            // An empty patch against the foreign account gives 404.
            Assert.Equal(404, (int)(await other.PatchAsJsonAsync(url, new { })).StatusCode);
        }
    }
}
