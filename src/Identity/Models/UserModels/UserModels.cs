/*
 * Request bodies for account endpoints; the password-change and full-update models inherit the OTP
 * fields, but the patch model has none.
 */
namespace GALREVAN.Identity.Models.UserModels
{
    public class OtpBaseRequestModel
    {
        public string Otp { get; set; }
        public string TwoFactorProvider { get; set; }
    }

    public class UserChangePasswordRequestModel : OtpBaseRequestModel
    {
        public string OldPassword { get; set; }
        public string NewPassword { get; set; }
    }

    public class UserUpdateRequestModel : OtpBaseRequestModel
    {
        public string FullName { get; set; }
    }

    /// <summary>
    /// FullName may be null, and PatchUpdateAsync then keeps the stored name.
    /// </summary>
    public class UserPatchUpdateRequestModel
    {
        public string FullName { get; set; }
    }
}
