using System.ComponentModel.DataAnnotations;
using GALREVAN.Identity.Models.UserModels;

namespace GALREVAN.Authentication.AccountInfo.Models
{
    /// <summary>
    /// StringLength lets null through, so the provider may be left out. A value over 50 characters
    /// fails model validation.
    /// </summary>
    public class UserUpdate2FARequestModel
    {
        public bool? TwoFactorEnabled { get; set; }

        /// <summary>
        /// Reference to generate 2 Factor Code (i.e. Email, Google, Facebook, etc)
        /// </summary>
        [StringLength(50)]
        public virtual string TwoFactorRefProvider { get; set; }
    }
}
