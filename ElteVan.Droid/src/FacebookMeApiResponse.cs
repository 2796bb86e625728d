/*
 * Holds a user's ID, email and names from a profile call; success means a non-empty ID was filled
 * in, and completion means an HTTP status was recorded.
 */
using System.Net;
using ElteVan.Domain.DTO.Core.Response.V2;

namespace ElteVan.Droid
{
    public class FacebookMeApiResponse : IAPIResponse
    {
        public bool IsSuccessful => !string.IsNullOrEmpty(ID);

        /// <summary>
        /// For example, 401 or 404 gives true and 500 gives false. With no status at all, the
        /// response also reads as unauthorized.
        /// </summary>
        public bool IsUnauthorized
        {
            get
            {
                if (HttpCode.HasValue)
                {
                    var code = (int)HttpCode.Value;
                    return code >= 400 && code < 500;
                }
                return true;
            }
        }

        public bool ResponseCompleted => HttpCode.HasValue;

        public string Status { get; set; }
        public IError Errors { get; set; }
        public HttpStatusCode? HttpCode { get; set; }

        public string ID { get; set; }
        public string Email { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
    }
}
