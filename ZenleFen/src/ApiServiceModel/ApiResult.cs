/*
 * Lists the outcome codes an API call can report: Success, then login, account, network and
 * HTTP-style failures.
 */
namespace ZenleFen.ApiServiceModel
{
    public enum ApiResult
    {
        Success, IncorrectLogin, InvalidEmail, ExistingAccount, IncorrectOldPassword, 
        InvalidNewPassword, Unauthorized, FailedAccountCreation, ServerError, NoInternet, 
        BadRequest, NotFound, Disabled, Used, Conflict
    }
}
