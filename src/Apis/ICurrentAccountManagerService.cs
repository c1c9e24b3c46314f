/*
 * Declares an interface with no members in the account-info API namespace.
 */
namespace GALREVAN.Authentication.AccountInfo.Apis
{
    public interface ICurrentAccountManagerService
    {
    }
}
