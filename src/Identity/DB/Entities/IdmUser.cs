/*
 * Stores a user account under an application with name, active and two-factor fields;
 * System.Text.Json omits the secret and hash.
 */
using System.Text.Json.Serialization;

namespace GALREVAN.Identity.DB.Entities
{
    public class IdmUser
    {
        public Guid Id { get; set; }
        public Guid ApplicationId { get; set; }
        public string FullName { get; set; }
        public bool IsActive { get; set; }
        public bool TwoFactorEnabled { get; set; }
        /// <summary>
        /// Base32 text, which OtpHelper decodes to bytes before building a Totp.
        /// </summary>
        [JsonIgnore]
        public string TwoFactorSecret { get; set; }
        [JsonIgnore]
        public string PasswordHash { get; set; }
    }
}
