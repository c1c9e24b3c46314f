/*
 * Exposes HTTP endpoints that let a signed-in user change their password, lock, update, patch and
 * read their own account within an application. Each handler passes the work to the injected
 * IUserService and wraps the outcome with ResponseUtils, while reads are shaped by
 * IUserModelFactory. The password, lock and full update handlers first run an OTP check. When that
 * check returns a non-null result, the handler sends it back unchanged and makes no change. Every
 * service call uses actor.UserId as the account to act on.
 */
using System;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Mvc;
using GALREVAN.Authentication.AccountInfo.Models;
using GALREVAN.Framework.ApiUtils.Responses;
using GALREVAN.Framework.ApiUtils.Utils;
using GALREVAN.Framework.Business;
using GALREVAN.Identity.Business;
using GALREVAN.Identity.Business.Helpers;
using GALREVAN.Identity.Business.Services.Results;
using GALREVAN.Identity.DB.Entities;
using GALREVAN.Identity.Models;
using GALREVAN.Identity.Models.ModelFactories;
using GALREVAN.Identity.Models.UserModels;

namespace GALREVAN.Authentication.AccountInfo.Apis
{
    [ApiController]
    [Route("api/applications/{applicationId}/accounts/{userId}")]
    public class CurrentAccountManagerService : ICurrentAccountManagerService
    {
        readonly IUserService _userService;
        readonly IUserModelFactory _userModelFactory;
        public CurrentAccountManagerService(IUserService userService, IUserModelFactory userModelFactory)
        {
            _userService = userService;
            _userModelFactory = userModelFactory;
        }

        [HttpPut("password")]
        public async Task<ActionResult> ChangePasswordAsync(Guid applicationId, Guid userId, UserChangePasswordRequestModel requestModel, RequestUser actor)
        {
            // The OTP is checked before the old password, so a wrong code fails without any
            // password check. A non-null result is itself the error response.
            var validationResult = await OtpHelper.ValidateOtp(applicationId, _userService, actor.UserId, requestModel);
            if (validationResult != null)
            {
                return ResponseUtils.TransformData(validationResult);
            }
            
            var verifyResult = await _userService.VerifyPasswordAsync(applicationId, actor.UserId, requestModel.OldPassword);

            // A missing user and any status other than OK both give the same 400 response.
            if (verifyResult.IdmUser == null || verifyResult.Status != VerifyPasswordStatusEnum.OK)
            {
                return ResponseUtils.TransformData(new ResponseModel { StatusCode = 400, Message = "IncorrectOldPassword" });
            }
            
            // This line runs only after both the OTP and the old password have passed, and the
            // actor is passed along with the change.
            var idmUser = await _userService.ChangePasswordAsync(applicationId, actor.UserId, requestModel.NewPassword, actor);
            return ResponseUtils.TransformData(ResponseUtils.CreateResponseUpdate(idmUser));
        }
        
        [HttpPut("lock")]
        public async Task<ActionResult> LockUserAsync(Guid applicationId, Guid userId, OtpBaseRequestModel model, RequestUser actor)
        {
            var validationResult =
                await OtpHelper.ValidateOtp(applicationId, _userService, actor.UserId, model);
            if (validationResult != null)
            {
                return ResponseUtils.TransformData(validationResult);
            }

            // Passing false sets the account to inactive.
            var idmUser = await _userService.UpdateUserActiveAsync(applicationId, actor.UserId, false, actor);

            return ResponseUtils.TransformData(ResponseUtils.CreateResponseUpdate(idmUser));
        }
       
        [HttpPut]
        public virtual async Task<ActionResult> UpdateAsync(Guid applicationId, Guid userId, UserUpdateRequestModel model, RequestUser actor)
        {
            // This overload takes the code and provider from separate model fields rather than the
            // whole request model.
            var validationResult =
                await OtpHelper.ValidateOtp(applicationId, _userService, actor.UserId, model.Otp, model.TwoFactorProvider);
            if (validationResult != null)
            {
                return ResponseUtils.TransformData(validationResult);
            }

            var idmUser = await _userService.UpdateAsync(applicationId, actor.UserId, model, actor);
            
            return ResponseUtils.TransformData(ResponseUtils.CreateResponseUpdate(idmUser));
        }
        
        [HttpPatch]
        public async Task<ActionResult> PatchUpdateAsync(Guid applicationId, Guid userId, UserPatchUpdateRequestModel model, RequestUser actor)
        {
            // The result goes through the same CreateResponseUpdate wrapping as the full update.
            var idmUser = await _userService.PatchUpdateAsync(applicationId, actor.UserId, model, actor);
            return ResponseUtils.TransformData(ResponseUtils.CreateResponseUpdate(idmUser));
        }

        [HttpGet]
        public async Task<LoginResponseModel> FindAsync(Guid applicationId, Guid userId, RequestUser actor)
        {
            // The account is returned as a model built by the factory rather than wrapped by
            // ResponseUtils.
            var idmUser = await _userService.FindAsync(applicationId, actor.UserId);
            return _userModelFactory.CreateAccountResponseModel(idmUser);
        }
    }
}
