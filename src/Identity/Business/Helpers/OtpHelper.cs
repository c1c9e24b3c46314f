/*
 * Checks a one-time code against a user's stored TOTP secret. It returns null when the check
 * passes and a 400 InvalidOtp response otherwise, so callers go on only when the result is null.
 */
using OtpNet;
using GALREVAN.Framework.ApiUtils.Responses;
using GALREVAN.Identity.Models.UserModels;

namespace GALREVAN.Identity.Business.Helpers
{
    public static class OtpHelper
    {
        /// <summary>
        /// Unpacks Otp and TwoFactorProvider from the request model and hands them to the string
        /// overload.
        /// </summary>
        public static Task<ResponseModel> ValidateOtp(Guid applicationId, IUserService userService, Guid userId, OtpBaseRequestModel model) =>
            ValidateOtp(applicationId, userService, userId, model.Otp, model.TwoFactorProvider);

        public static async Task<ResponseModel> ValidateOtp(Guid applicationId, IUserService userService, Guid userId, string otp, string twoFactorProvider)
        {
            var user = await userService.FindAsync(applicationId, userId);
            // && binds tighter than ||, so there are three outcomes: a missing user fails, a user
            // with two-factor disabled passes with no code, and otherwise a non-null code must
            // verify against the Base32-decoded secret.
            if (user != null && (!user.TwoFactorEnabled || otp != null && new Totp(Base32Encoding.ToBytes(user.TwoFactorSecret)).VerifyTotp(otp, out _)))
            {
                return null;
            }

            return new ResponseModel { StatusCode = 400, Message = "InvalidOtp" };
        }
    }
}
