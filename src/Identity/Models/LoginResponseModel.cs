/*
 * Outward view of an account holding only the display name and active flag.
 */
namespace GALREVAN.Identity.Models
{
    public class LoginResponseModel
    {
        public string FullName { get; set; }
        public bool IsActive { get; set; }
    }
}
