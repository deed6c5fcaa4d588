// Stands in for the product's backend, which can't be had: the reply shapes the app's AService
// reads, errors as {"ErrorMessages":[{"Code","AssociatedValueList","IsError","Messages"}]}.
using System.Collections.Generic;
using System.Text.Json;
using Microsoft.AspNetCore.Http;

namespace Stubs.Server
{
    internal static class Replies
    {
        /// <summary>
        /// Property names as written (PascalCase), as the app's Newtonsoft DTOs expect them.
        /// </summary>
        public static readonly JsonSerializerOptions Options = new JsonSerializerOptions
        {
            PropertyNamingPolicy = null,
            PropertyNameCaseInsensitive = true
        };

        public static IResult Json(object value, int status = StatusCodes.Status200OK)
        {
            return Results.Json(value, Options, statusCode: status);
        }

        public static object Message(string code, bool isError, string text, params string[] values)
        {
            return new { Code = code, AssociatedValueList = values, IsError = isError, Messages = new[] { text } };
        }

        public static IResult Error(int status, string code, string text, params string[] values)
        {
            return Json(new { ErrorMessages = new[] { Message(code, true, text, values) } }, status);
        }

        /// <summary>
        /// Sign-in endpoint errors carry the OAuth fields too, for clients that read those.
        /// </summary>
        public static IResult OAuthError(string error, string text)
        {
            return Json(new Dictionary<string, object>
            {
                ["error"] = error,
                ["error_description"] = text,
                ["ErrorMessages"] = new[] { Message(error, true, text) }
            }, StatusCodes.Status400BadRequest);
        }
    }
}
