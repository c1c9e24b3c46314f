/*
 * Maps an IdmUser to LoginResponseModel, copying only FullName and IsActive so ids, hash and
 * secret stay out.
 */
using GALREVAN.Identity.DB.Entities;

namespace GALREVAN.Identity.Models.ModelFactories
{
    public interface IUserModelFactory
    {
        LoginResponseModel CreateAccountResponseModel(IdmUser idmUser);
    }

    public class UserModelFactory : IUserModelFactory
    {
        /// <summary>
        /// A null user gives a null model instead of throwing.
        /// </summary>
        public LoginResponseModel CreateAccountResponseModel(IdmUser idmUser) =>
            idmUser == null ? null : new LoginResponseModel { FullName = idmUser.FullName, IsActive = idmUser.IsActive };
    }
}
