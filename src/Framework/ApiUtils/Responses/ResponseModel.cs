/*
 * Carries an HTTP status code, an optional message and a payload object as an API result.
 */
namespace GALREVAN.Framework.ApiUtils.Responses
{
    public class ResponseModel
    {
        public int StatusCode { get; set; }
        public string Message { get; set; }
        public object Data { get; set; }
    }
}
