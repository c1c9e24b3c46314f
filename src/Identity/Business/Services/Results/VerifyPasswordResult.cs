/*
 * Reports the outcome of a password check together with the user that was looked up, which is null
 * when no user matched.
 */
using GALREVAN.Identity.DB.Entities;

namespace GALREVAN.Identity.Business.Services.Results
{
    public enum VerifyPasswordStatusEnum { OK, Failed }

    public class VerifyPasswordResult
    {
        public IdmUser IdmUser { get; set; }
        public VerifyPasswordStatusEnum Status { get; set; }
    }
}
