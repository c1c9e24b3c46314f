/*
 * Reads and edits user records scoped to one application through the EF Core context. Every write
 * goes through SaveAsync, which loads the user by id and application, applies one change, saves,
 * and returns the tracked entity or null. Password hashing and checking share one PasswordHasher.
 */
using Microsoft.AspNetCore.Identity;
using Microsoft.EntityFrameworkCore;
using GALREVAN.Framework.Business;
using GALREVAN.Identity.Business.Services.Results;
using GALREVAN.Identity.DB;
using GALREVAN.Identity.DB.Entities;
using GALREVAN.Identity.Models.UserModels;

namespace GALREVAN.Identity.Business
{
    public interface IUserService
    {
        Task<IdmUser> FindAsync(Guid applicationId, Guid userId);
        Task<VerifyPasswordResult> VerifyPasswordAsync(Guid applicationId, Guid userId, string password);
        Task<IdmUser> ChangePasswordAsync(Guid applicationId, Guid userId, string newPassword, RequestUser actor);
        Task<IdmUser> UpdateUserActiveAsync(Guid applicationId, Guid userId, bool isActive, RequestUser actor);
        Task<IdmUser> UpdateAsync(Guid applicationId, Guid userId, UserUpdateRequestModel model, RequestUser actor);
        Task<IdmUser> PatchUpdateAsync(Guid applicationId, Guid userId, UserPatchUpdateRequestModel model, RequestUser actor);
    }

    public class UserService : IUserService
    {
        readonly IdentityDbContext _db;
        /// <summary>
        /// The same default-configured hasher creates hashes in ChangePasswordAsync and checks them
        /// in VerifyPasswordAsync.
        /// </summary>
        readonly PasswordHasher<IdmUser> _hasher = new();
        public UserService(IdentityDbContext db)
        {
            _db = db;
        }

        /// <summary>
        /// Both ids must match, so a user id looked up under another application gives null.
        /// </summary>
        public Task<IdmUser> FindAsync(Guid applicationId, Guid userId) =>
            _db.Users.FirstOrDefaultAsync(u => u.Id == userId && u.ApplicationId == applicationId);

        public async Task<VerifyPasswordResult> VerifyPasswordAsync(Guid applicationId, Guid userId, string password)
        {
            var user = await FindAsync(applicationId, userId);
            // A missing user counts as Failed, and SuccessRehashNeeded counts as OK because only
            // Failed is rejected.
            var ok = user != null && _hasher.VerifyHashedPassword(user, user.PasswordHash, password) != PasswordVerificationResult.Failed;
            return new VerifyPasswordResult { IdmUser = user, Status = ok ? VerifyPasswordStatusEnum.OK : VerifyPasswordStatusEnum.Failed };
        }

        /// <summary>
        /// Stores a fresh salted hash of the new password; this method does not check the old
        /// password.
        /// </summary>
        public Task<IdmUser> ChangePasswordAsync(Guid applicationId, Guid userId, string newPassword, RequestUser actor) =>
            SaveAsync(applicationId, userId, u => u.PasswordHash = _hasher.HashPassword(u, newPassword));

        public Task<IdmUser> UpdateUserActiveAsync(Guid applicationId, Guid userId, bool isActive, RequestUser actor) =>
            SaveAsync(applicationId, userId, u => u.IsActive = isActive);

        /// <summary>
        /// A null FullName in the model is written through as null.
        /// </summary>
        public Task<IdmUser> UpdateAsync(Guid applicationId, Guid userId, UserUpdateRequestModel model, RequestUser actor) =>
            SaveAsync(applicationId, userId, u => u.FullName = model.FullName);

        /// <summary>
        /// A null FullName keeps the stored name, so an empty patch changes nothing but still
        /// saves.
        /// </summary>
        public Task<IdmUser> PatchUpdateAsync(Guid applicationId, Guid userId, UserPatchUpdateRequestModel model, RequestUser actor) =>
            SaveAsync(applicationId, userId, u => u.FullName = model.FullName ?? u.FullName);

        /// <summary>
        /// Mutates the tracked entity, so SaveChangesAsync picks up the change without an explicit
        /// Update call.
        /// </summary>
        async Task<IdmUser> SaveAsync(Guid applicationId, Guid userId, Action<IdmUser> change)
        {
            var user = await FindAsync(applicationId, userId);
            // Returns before any change or save; passed to ResponseUtils.CreateResponseUpdate,
            // this null becomes a 404.
            if (user == null) return null;
            change(user);
            await _db.SaveChangesAsync();
            return user;
        }
    }
}
