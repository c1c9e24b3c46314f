namespace GALREVAN.Identity.Models
{
    public class LoginResponseModel
    {
        public Guid Id { get; set; }
        public string FullName { get; set; }
        public bool IsActive { get; set; }
    }
}
