/*
 * Builds ResponseModel results and turns them into MVC results whose HTTP status matches the
 * model.
 */
using Microsoft.AspNetCore.Mvc;
using GALREVAN.Framework.ApiUtils.Responses;

namespace GALREVAN.Framework.ApiUtils.Utils
{
    public static class ResponseUtils
    {
        /// <summary>
        /// A null payload gives 404 and any other payload gives 200; Message is left null either
        /// way.
        /// </summary>
        public static ResponseModel CreateResponseUpdate(object data) => new ResponseModel { StatusCode = data == null ? 404 : 200, Data = data };

        /// <summary>
        /// The ObjectResult status is copied from the model, so the HTTP status and body status
        /// agree.
        /// </summary>
        public static ObjectResult TransformData(ResponseModel model) => new ObjectResult(model) { StatusCode = model.StatusCode };
    }
}
